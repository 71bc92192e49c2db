using SEOChecker.Core.Extensions;
using System;
using System.Xml.Linq;

namespace SEOChecker.Core.DataTypeValues
{
    /// <summary>
    /// Stored value of the XML Sitemap property editor: the page's own priority and change
    /// frequency. Empty values leave the document type's defaults in force.
    /// </summary>
    public class SEOCheckerXMLSitemapValues
    {
        public SEOCheckerXMLSitemapValues()
        {
        }

        /// <summary>
        /// Null, empty or malformed input leaves the values unset.
        /// </summary>
        public SEOCheckerXMLSitemapValues(string xmlString)
        {
            try
            {
                if (!String.IsNullOrEmpty(xmlString))
                {
                    XDocument doc = XDocument.Parse(xmlString);
                    XmlSitemapPrio = doc.SelectSingleValue("priority").Trim();
                    XmlSitemapChangeFrequency = doc.SelectSingleValue("changeFrequency").Trim();
                }
            }
            catch
            {
                // ignored
            }
        }

        public string ToXmlString()
        {
            var root = new XElement("SEOCheckerXMLSitemapValues");
            root.Add(new XElement("priority", XmlSitemapPrio));
            root.Add(new XElement("changeFrequency", XmlSitemapChangeFrequency));
            return new XDocument(root).ToString();
        }

        public string XmlSitemapPrio { get; set; }
        public string XmlSitemapChangeFrequency { get; set; }
    }
}
