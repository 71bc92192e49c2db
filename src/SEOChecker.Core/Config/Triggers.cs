using System.Xml.Serialization;

namespace SEOChecker.Core.Config
{
    /// <summary>
    /// Settings that decide when validation runs by itself.
    /// </summary>
    public class Triggers
    {
        /// <summary>
        /// Execute Validation on Publish
        /// </summary>
        public bool TriggerOnPublish { get; set; }
    }
}
