/*
 * Holds SEO settings for one document type. It names the properties that supply the title,
 * description and social image, and holds the title, Open Graph and Twitter card templates, the
 * robots options and the sitemap options. The constructor fills in defaults so an unconfigured
 * type still returns usable values.
 */
namespace SEOChecker.Extensions.Umbraco.Document
{
    using System.Collections.Generic;

    public class DocumentTypeConfig
    {
        public DocumentTypeConfig()
        {
            RobotsTxtIndexOption = "index";
            RobotsTxtFollowOption = "follow";
            // The sitemap priority and change frequency are kept as text, "0.5" and "weekly".
            XmlSitemapPrio = "0.5";
            XmlSitemapChangeFrequency = "weekly";

            // The lists start empty rather than null, so callers can iterate or add to them
            // without a null check. The three template strings stay null.
            DefaultDocumentTitleProperties = new List<string>();
            DefaultDocumentDescriptionProperties = new List<string>();
            DefaultSocialImageProperties = new List<string>();
            DefaultTwitterCardType = "summary";
        }

        public string DocumentTypeAlias { get; set; }

        public List<string> DefaultDocumentTitleProperties { get; set; }

        public List<string> DefaultDocumentDescriptionProperties { get; set; }

        public string DocumentTitleTemplate { get; set; }

        public List<string> DefaultSocialImageProperties { get; set; }
        public string DocumentOpenGraphTemplate { get; set; }
        public string DefaultTwitterCardTemplate { get; set; }

        public string DefaultTwitterCardType { get; set; }
        public string RobotsTxtIndexOption { get; set; }
        public string RobotsTxtFollowOption { get; set; }

        public bool XmlSitemapDisabled { get; set; }
        public string XmlSitemapPrio { get; set; }
        public string XmlSitemapChangeFrequency { get; set; }
    }
}
