/*
 * Small XML utilities. It loads an XDocument from a file opened read-only with shared read access,
 * and makes a quick test for whether a string looks like markup. It also reads typed attribute
 * values from an XmlNode, with a default as fallback.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SEOChecker.Core.Helpers
{
    public static class XmlHelper
    {
        public static XDocument LoadXmlDocument(string fileName)
        {
            XDocument xdoc = null;

            // FileShare.Read lets other readers open the file at the same time, and the stream is
            // closed once the document has been parsed.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                xdoc = XDocument.Load(fs);
            }

            return xdoc;
        }

        public static bool IsXmlString(string s)
        {
            // This only checks that the trimmed text starts with "<" and ends with ">", without
            // parsing, so "<a>" and "< not xml >" both pass.
            return !String.IsNullOrWhiteSpace(s) && s.Trim().StartsWith("<") && s.Trim().EndsWith(">");
        }

        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            return GetAttributeValueFromNode<string>(node, attributeName, string.Empty);
        }

        public static string GetAttributeValueFromNode(XmlNode node, string attributeName, string defaultValue)
        {
            return GetAttributeValueFromNode<string>(node, attributeName, defaultValue);
        }

        public static T GetAttributeValueFromNode<T>(XmlNode node, string attributeName, T defaultValue)
        {
            // A missing or empty attribute gives defaultValue. Otherwise Convert.ChangeType parses
            // the text using the current culture and throws when it cannot, for example "abc" read
            // as int.
            if (node.Attributes[attributeName] != null)
            {
                var attributeValue = node.Attributes[attributeName].InnerText;
                if (string.IsNullOrEmpty(attributeValue))
                {
                    return defaultValue;
                }
                return (T)Convert.ChangeType(attributeValue, typeof(T));
            }

            return defaultValue;
        }
    }
}
