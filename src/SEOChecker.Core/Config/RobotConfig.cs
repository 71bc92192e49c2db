/*
 * Pairs a user-agent string with a name.
 */
using System.Xml.Serialization;

namespace SEOChecker.Core.Config
{
    public class RobotConfig
    {
        public string UserAgent { get; set; }

        public string Name { get; set; }
    }
}
