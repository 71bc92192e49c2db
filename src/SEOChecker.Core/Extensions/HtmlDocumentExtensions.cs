/*
 * Treats a parsed HtmlAgilityPack document as HTML only when it has an html element anywhere.
 */
using HtmlAgilityPack;

namespace SEOChecker.Core.Extensions
{
    public static class HtmlDocumentExtensions
    {
        public static bool IsHTMLDocument(this HtmlDocument doc)
        {
            return doc.DocumentNode.SelectSingleNode("//html") != null;
        }
    }
}
