/*
 * Resolves the meta data of one page as it is constructed and renders it as HTML head tags. The
 * public constructors look the page up in the published cache by id or key. The private
 * constructor wraps it in an UmbracoDocument. For an id missing from the cache, it uses the
 * content service instead, if the service has that document. Resolve then fills the properties and
 * the private Social object, and the render methods only read that state. If no document is found,
 * every string stays empty. RenderSearchEngineTags then gives only an empty title tag, and
 * RenderSocialTags gives nothing.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Core.Umbraco.DocumentWrappers;
using SEOChecker.DataTypes.Helpers;
using SEOChecker.Extensions.Umbraco.Document;
using Umbraco.Core.Models.PublishedContent;

namespace SEOChecker.Library
{
    /// <summary>
    /// The meta data of a page: title (with the document type's title template), description,
    /// keywords, robots, canonical URL and the Open Graph and Twitter tags, from the page's SEO
    /// Checker, Social and Meta Robots values, their mapped properties and the document type
    /// settings. A published page is read from the published cache, any other from the content
    /// service.
    /// </summary>
    public class MetaData
    {
        private readonly IUmbracoDocument _document;
        /// <summary>
        /// Filled by Resolve and read only by RenderSocialTags.
        /// </summary>
        private readonly MVC.Social _social = new MVC.Social();

        /// <summary>
        /// No culture or segment is passed on, so UmbracoDocument gets null for both.
        /// </summary>
        public MetaData(int nodeId) : this(nodeId, null, null)
        {
        }

        public MetaData(int documentId, string culture, string segment)
            : this(ContextHelper.EnsuredContext().ContentCache.GetById(documentId), documentId, culture, segment)
        {
        }

        /// <summary>
        /// The id passed on is 0, so a key that is not in the published cache gives no document at
        /// all, with no content service fallback.
        /// </summary>
        public MetaData(Guid key, string culture, string segment)
            : this(ContextHelper.EnsuredContext().ContentCache.GetById(key), 0, culture, segment)
        {
        }

        private MetaData(IPublishedContent node, int documentId, string culture, string segment)
        {
            // The request context supplies the site URL that AbsoluteUrl resolves image paths
            // against.
            var context = new ContextInfo(HttpContext.Current);
            if (node != null)
                _document = new UmbracoDocument(node, context, culture, segment);
            else if (documentId > 0 && ContextHelper.Services.ContentService.GetById(documentId) != null)
                _document = new UmbracoDocument(documentId, context, culture, segment);

            // Without a document the properties keep their string.Empty initial values, and
            // _social keeps whatever its own constructor sets.
            if (_document != null)
                Resolve();
        }

        public string Title { get; private set; } = string.Empty;
        public string RawTitle { get; private set; } = string.Empty;
        public string Keywords { get; private set; } = string.Empty;
        public string Description { get; private set; } = string.Empty;
        public string Robots { get; private set; } = string.Empty;
        public string CanonicalUrl { get; private set; } = string.Empty;

        /// <summary>
        /// The resolved meta data of the page.
        /// </summary>
        public MetaData Current => this;

        private void Resolve()
        {
            var doc = _document;
            var seoValues = new SEOCheckerValues(doc.GetPropertyValue<string>(doc.SEOCheckerPropertyAlias));
            var seoDataTypeId = DataTypeIdOf(doc.SEOCheckerPropertyAlias);
            // A data type id of 0 means the document type has no property with that alias. The
            // default configuration is then used, with no mapping aliases from a data type.
            var seoConfig = seoDataTypeId > 0 ? ConfigurationHelper.GetSeoCheckerConfiguration(seoDataTypeId) : new SEOCheckerDataTypeConfig();

            // RawTitle skips the document type's title template and serves as the fallback for the
            // Open Graph and Twitter titles below. Title is the templated one used in the title
            // tag.
            RawTitle = doc.GetSeoTitleWithoutTemlateParsing(seoValues.SEOTitle, seoConfig.TitleMappingAlias).AsString();
            Title = doc.GetSeoTitle(seoValues.SEOTitle, seoConfig.TitleMappingAlias);
            Description = doc.GetSeoDescription(seoValues.SEODescription, seoConfig.DescriptionMetaAlias);
            // With the keyword option off, Keywords stays empty and AppendMeta writes no keywords
            // tag.
            Keywords = seoConfig.ShowKeywordOption ? doc.GetSeoKeywords(seoValues.SEOKeywords, seoConfig.KeywordsMetaAlias).AsString() : string.Empty;
            var robotValues = new SEOCheckerMetaRobotValues(doc.GetPropertyValue<string>(doc.SEOCheckerRobotsDataTypeAlias));
            // Blank options are dropped before joining, so "noindex" and "nofollow" give "noindex,
            // nofollow". A single option gives no comma, and two blanks give an empty string and
            // no robots tag.
            Robots = string.Join(", ", new[] { doc.RobotsIndexOption(robotValues), doc.RobotsFollowOption(robotValues) }.Where(o => !string.IsNullOrWhiteSpace(o)));
            CanonicalUrl = doc.GetCanonicalUrl(doc.RelativeUrl);

            // The social values are resolved after the search engine values because they fall back
            // on RawTitle and Description and reuse CanonicalUrl. Moving them earlier would hand
            // the fallbacks empty strings.
            var socialValues = new SEOCheckerSocialValues(doc.GetPropertyValue<string>(doc.SEOCheckerSocialPropertyAlias));
            var socialDataTypeId = DataTypeIdOf(doc.SEOCheckerSocialPropertyAlias);
            var socialConfig = socialDataTypeId > 0 ? ConfigurationHelper.GetSEOCheckerSocialConfiguration(socialDataTypeId) : new SEOCheckerSocialDataTypeConfig();
            _social.FaceBookAppId = Configuration.SocialSettings.FBAppId;
            _social.OGTitle = doc.GetOgTitle(socialValues.OGTitle, RawTitle, socialConfig.TitleMappingAlias);
            _social.OGDescription = new HtmlString(doc.GetSocialDescription(socialValues.OGDescription, Description, socialConfig.DescriptionMetaAlias));
            // The same stored image is asked for per network ("facebook", "twitter"), and the
            // result is made absolute because share tags need full URLs.
            _social.FacebookImage = AbsoluteUrl(doc.GetSocialImage(socialValues.SocialImage, socialConfig.ImageMappingAlias, "facebook"));
            _social.FacebookUrl = CanonicalUrl;
            _social.TwitterSite = Configuration.SocialSettings.TwitterAccount;
            _social.TwitterCardType = doc.GetTwitterCardType();
            _social.TwitterTitle = doc.GetTwitterTitle(socialValues.TwitterTitle, RawTitle, socialConfig.TitleMappingAlias);
            _social.TwitterDescription = new HtmlString(doc.GetSocialDescription(socialValues.TwitterDescription, Description, socialConfig.DescriptionMetaAlias));
            _social.TwitterImage = AbsoluteUrl(doc.GetSocialImage(socialValues.SocialImage, socialConfig.ImageMappingAlias, "twitter"));
        }

        /// <summary>
        /// Finds the data type of a property on this document's type. The alias match is exact and
        /// case-sensitive. It gives 0 for a blank alias, an unknown document type or a missing
        /// property.
        /// </summary>
        private int DataTypeIdOf(string propertyAlias)
        {
            if (string.IsNullOrWhiteSpace(propertyAlias))
                return 0;
            var contentType = ContextHelper.Services.ContentTypeService.Get(_document.DocumentTypeAlias);
            return contentType?.GetAllPropertyTypes().FirstOrDefault(p => p.Alias == propertyAlias)?.DataTypeId ?? 0;
        }

        /// <summary>
        /// A blank URL stays empty, so AppendMeta leaves out the image tag instead of writing the
        /// bare site URL.
        /// </summary>
        private string AbsoluteUrl(string url)
            => string.IsNullOrWhiteSpace(url) ? string.Empty : UrlHelper.RelativeToFullUrl(url, _document.ContextInfo.Url);

        /// <summary>
        /// The title, description, keywords (when the keyword tag is used), robots and canonical tags.
        /// </summary>
        public string RenderSearchEngineTags()
        {
            var tags = new StringBuilder();
            // The title tag is written even when Title is empty. Every other tag below is skipped
            // when its value is blank.
            tags.AppendLine($"<title>{Encode(Title)}</title>");
            AppendMeta(tags, "name", "description", Description);
            AppendMeta(tags, "name", "keywords", Keywords);
            AppendMeta(tags, "name", "robots", Robots);
            if (!string.IsNullOrWhiteSpace(CanonicalUrl))
                tags.AppendLine($"<link rel=\"canonical\" href=\"{Encode(CanonicalUrl)}\" />");
            return tags.ToString();
        }

        /// <summary>
        /// The Open Graph tags when Facebook is enabled and the Twitter card tags when Twitter is.
        /// </summary>
        public string RenderSocialTags()
        {
            var tags = new StringBuilder();
            // Guards the no-document case, where _social was never filled by Resolve.
            if (_document == null)
                return string.Empty;
            if (Configuration.SocialSettings.FaceBookEnabled)
            {
                AppendMeta(tags, "property", "fb:app_id", _social.FaceBookAppId);
                AppendMeta(tags, "property", "og:type", "website");
                AppendMeta(tags, "property", "og:title", _social.OGTitle);
                // The description is taken out of its HtmlString and attribute-encoded again by
                // AppendMeta.
                AppendMeta(tags, "property", "og:description", _social.OGDescription.ToHtmlString());
                AppendMeta(tags, "property", "og:url", _social.FacebookUrl);
                AppendMeta(tags, "property", "og:image", _social.FacebookImage);
            }
            if (Configuration.SocialSettings.TwitterEnabled)
            {
                AppendMeta(tags, "name", "twitter:card", _social.TwitterCardType);
                AppendMeta(tags, "name", "twitter:site", _social.TwitterSite);
                AppendMeta(tags, "name", "twitter:title", _social.TwitterTitle);
                AppendMeta(tags, "name", "twitter:description", _social.TwitterDescription.ToHtmlString());
                AppendMeta(tags, "name", "twitter:image", _social.TwitterImage);
            }
            return tags.ToString();
        }

        /// <summary>
        /// The search engine tags come first, then the social tags.
        /// </summary>
        public string RenderTags() => RenderSearchEngineTags() + RenderSocialTags();

        private static void AppendMeta(StringBuilder tags, string attribute, string name, string content)
        {
            if (!string.IsNullOrWhiteSpace(content))
                tags.AppendLine($"<meta {attribute}=\"{name}\" content=\"{Encode(content)}\" />");
        }

        /// <summary>
        /// Attribute encoding keeps quotes, ampersands and angle brackets in page values from
        /// ending or breaking the content attribute.
        /// </summary>
        private static string Encode(string value) => HttpUtility.HtmlAttributeEncode(value);
    }
}
