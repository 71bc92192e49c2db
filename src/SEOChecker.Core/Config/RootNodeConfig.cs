/*
 * Per-root-node settings: a canonical domain, a RobotsTxt string and a list of culture/node pairs.
 * The constructor creates an empty list, so NotFoundConfig is not null unless a caller assigns
 * null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SEOChecker.Core.Config
{

    public class RootNodeConfig
    {
        public RootNodeConfig()
        {
            NotFoundConfig = new List<NotFoundConfig>();
        }
        public int RootNodeId { get; set; }
        public string CanonicalDomain { get; set; }
        public string RobotsTxt { get; set; }
        
        public List<NotFoundConfig> NotFoundConfig { get; set; }

        
       
    }
}
