/*
 * Holds a page's focus keyword, SEO title, keywords, description, culture and blueprint flag. It
 * converts them to and from a small XML document. ToXmlString writes one element per property. The
 * string constructor reads the same element names back, which are title, keywords and description
 * rather than the property names.
 */
using SEOChecker.Core.Extensions;
using System;
using System.Xml.Linq;

namespace SEOChecker.Core.DataTypeValues
{
    /// <summary>
    /// Stored value of the SEO Checker property editor.
    /// </summary>
    public class SEOCheckerValues
    {
        public SEOCheckerValues()
        {
        }

        /// <summary>
        /// Null, empty or malformed input leaves the values unset.
        /// </summary>
        public SEOCheckerValues(string xmlString)
        {
            // Any failure is swallowed. Values assigned before it stay set, and the rest keep
            // their defaults: null strings and false.
            try
            {
                if (!String.IsNullOrEmpty(xmlString))
                {
                    XDocument doc = XDocument.Parse(xmlString);
                    FocusKeyword = doc.SelectSingleValue("focusKeyword");
                    SEOTitle = doc.SelectSingleValue("title");
                    SEOKeywords = doc.SelectSingleValue("keywords");
                    SEODescription = doc.SelectSingleValue("description");
                    Culture = doc.SelectSingleValue("culture");
                    IsBluePrint = doc.SelectSingleValue("isBluePrint").ToBoolean();
                }
            }
            catch
            {
                // ignored
            }
        }

        public string ToXmlString()
        {
            var root = new XElement("SEOCheckerValues");
            root.Add(new XElement("focusKeyword", FocusKeyword));
            root.Add(new XElement("title", SEOTitle));
            root.Add(new XElement("keywords", SEOKeywords));
            root.Add(new XElement("description", SEODescription));
            root.Add(new XElement("culture", Culture));
            // XElement writes a bool as "true" or "false", and the constructor reads it back
            // through ToBoolean.
            root.Add(new XElement("isBluePrint", IsBluePrint));
            return new XDocument(root).ToString();
        }

        public string FocusKeyword { get; set; }
        public string SEOTitle { get; set; }
        public string SEOKeywords { get; set; }
        public string SEODescription { get; set; }
        public string Culture { get; set; }
        public bool IsBluePrint { get; set; }
    }
}
