/*
 * A single switch saying whether the robots.txt feature is enabled.
 */
namespace SEOChecker.Core.Config
{
    public class RobotsTxt
    {
        public bool Enabled { get; set; }
    }
}
