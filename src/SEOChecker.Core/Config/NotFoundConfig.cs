/*
 * Pairs a culture code with a node id; RootNodeConfig keeps a list of these.
 */
namespace SEOChecker.Core.Config
{
    public class NotFoundConfig
    {
        public string CultureCode { get; set; }
        public int NodeId { get; set; }
    }
}
