/*
 * Read and write helpers for both XmlDocument/XmlNode and XDocument/XElement. Reads of a missing
 * node, element or attribute give string.Empty rather than null. Lookups on XElement and XDocument
 * use Element, so they search only the direct children of the root or given element. Attribute
 * writes on an XElement create the attribute first when it is missing.
 */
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
            // A null node reads as an empty string.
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
            // Reached for a null node or a missing attribute.
            return string.Empty;
        }

        public static void SetNodeValue(this XmlNode node, string value)
        {
            if (node != null)
            {
                // A null node is silently ignored. Setting InnerText escapes the value as text
                // instead of parsing it as markup.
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
            XmlElement node = doc.CreateElement(elementName);
            node.SetNodeValue(value);
            // Requires the document to have a root element.
            doc.DocumentElement.AppendChild(node);
        }

        public static void EnsureAttribute(this XmlNode node, string attributeName)
        {
            if (node.Attributes[attributeName] == null)
            {
                // The attribute is created by the node's own document so it can be appended to the
                // node.
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }
        }

        public static void EnsureAttribute(this XElement node, string attributeName)
        {
            if (node.Attribute(attributeName) == null)
            {
                // A missing attribute is added with an empty value.
                node.Add(new XAttribute(attributeName, string.Empty));
            }
        }

        public static void SetAttribute(this XElement node, string attributeName, string value)
        {
            node.EnsureAttribute(attributeName);

            // EnsureAttribute runs first, so FirstOrDefault always finds the attribute here.
            node.Attributes(attributeName).FirstOrDefault().Value = value;
        }

        /// <summary>
        /// The child element of the document's root with this name, or null.
        /// </summary>
        public static XElement SelectSingleNode(this XDocument doc, string elementName)
        {
            // A document without a root gives null.
            return doc.Root?.Element(elementName);
        }

        public static XElement SelectSingleNode(this XElement node, string elementName)
        {
            return node?.Element(elementName);
        }

        /// <summary>
        /// Creates an element on the root element and returns it.
        /// </summary>
        public static XElement CreateNode(this XDocument doc, string elementName)
        {
            var node = new XElement(elementName);
            // Requires the document to have a root.
            doc.Root.Add(node);
            return node;
        }

        public static string GetAttributeValue(this XElement node, string attributeName)
        {
            // A null node or a missing attribute gives string.Empty.
            return node?.Attribute(attributeName)?.Value ?? string.Empty;
        }

        public static bool GetBooleanAttributeValue(this XElement node, string attributeName, bool defaultValue = false)
        {
            // "true" in any case or "1" gives true. Blank or missing gives defaultValue. Any other
            // text gives false.
            return node.GetAttributeValue(attributeName).ToBoolean(defaultValue);
        }

        /// <summary>
        /// The value of the child element with this name; string.Empty when there is none.
        /// </summary>
        public static string SelectSingleValue(this XDocument doc, string elementName)
        {
            return doc.SelectSingleNode(elementName)?.Value ?? string.Empty;
        }

        public static string SelectSingleValue(this XElement node, string elementName)
        {
            // A null node is tolerated, because SelectSingleNode then returns null and the result
            // is string.Empty.
            return node.SelectSingleNode(elementName)?.Value ?? string.Empty;
        }
    }
}
