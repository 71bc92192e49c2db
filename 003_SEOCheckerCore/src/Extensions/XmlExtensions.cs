using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SEOChecker.Core.Extensions
{
    public static class XmlExtensions
    {
        public static string GetNodeValue(this XmlNode node)
        {
            // Null-safe: a missing node reads as string.Empty. Attribute reads below behave the
            // same.
            return node == null ? string.Empty : node.InnerText;
        }

        public static string GetAttributeValue(this XmlNode node, string attributeName)
        {
            if (node != null)
            {
                XmlAttribute attribute = node.Attributes[attributeName];
                if (attribute != null)
                {
                    return attribute.InnerText;
                }
            }
            return string.Empty;
        }

        public static void SetNodeValue(this XmlNode node, string value)
        {
            if (node != null)
            {
                // Setting InnerText replaces any child nodes and escapes the value as text.
                node.InnerText = value;
            }
        }
        /// <summary>
        /// Creates an element on the root element
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementName"></param>
        /// <param name="value"></param>
        public static void CreateNode(this XmlDocument doc, string elementName, string value)
        {
            // The document must already have a root element to append to.
            XmlElement node = doc.CreateElement(elementName);
            node.SetNodeValue(value);
            doc.DocumentElement.AppendChild(node);
        }

        public static void EnsureAttribute(this XmlNode node, string attributeName)
        {
            if (node.Attributes[attributeName] == null)
            {
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }
        }

        public static void EnsureAttribute(this XElement node, string attributeName)
        {
            if (node.Attribute(attributeName) == null)
            {
                node.Add(new XAttribute(attributeName, string.Empty));
            }
        }

        public static void SetAttribute(this XElement node, string attributeName, string value)
        {
            node.EnsureAttribute(attributeName);

            // EnsureAttribute guarantees the attribute exists, so FirstOrDefault is never null
            // here.
            node.Attributes(attributeName).FirstOrDefault().Value = value;
        }
    }
}
