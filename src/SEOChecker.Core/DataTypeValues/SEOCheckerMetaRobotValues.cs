/*
 * Stores the meta robots index and follow values and converts them to and from a small XML
 * document. ToXmlString writes a SEOCheckerMetaRobotValues root with index and follow children,
 * and the string constructor reads those same children back. Any exception while parsing or
 * reading is swallowed, so a bad or empty string leaves unread values null.
 */
using SEOChecker.Core.Extensions;
using System;
using System.Xml.Linq;

namespace SEOChecker.Core.DataTypeValues
{
    public class SEOCheckerMetaRobotValues
    {
        public SEOCheckerMetaRobotValues()
        {
        }

        public SEOCheckerMetaRobotValues(string xmlString)
        {
            Initialize(xmlString);
        }

        public string ToXmlString()
        {
            var root = new XElement("SEOCheckerMetaRobotValues");
            root.Add(new XElement("index", Index));
            root.Add(new XElement("follow", Follow));
            return new XDocument(root).ToString();
        }

        private void Initialize(string xmlString)
        {
            try
            {
                if (!String.IsNullOrEmpty(xmlString))
                {
                    XDocument doc = XDocument.Parse(xmlString);
                    Index = doc.SelectSingleValue("index").Trim();
                    Follow = doc.SelectSingleValue("follow").Trim();
                }
            }
            catch
            {
                // ignored
            }
        }

        public string Index { get; set; }
        public string Follow { get; set; }
    }
}
