/*
 * Works out the SEO values a document renders: title, description, keywords, Open Graph and
 * Twitter titles, social image URL and robots options. Text values are resolved in layers. The
 * caller's value comes first, a non-blank mapped property alias replaces it, and the configured
 * default properties or a caller default are used when the result is blank. Titles can then be
 * passed through a template from doc.SEOConfiguration. In a template, [#alias] reads a document
 * property, [$alias] reads it with the recursive flag, and [#@seotitle] inserts the resolved
 * title. Image values resolve through MediaInfoHelper to crop URLs from the media cache.
 */
namespace SEOChecker.Core.Extensions
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using SEOChecker.Core.DataTypeValues;
    using SEOChecker.Core.Helpers;
    using SEOChecker.Core.Model;
    using SEOChecker.Extensions.Umbraco.Document;
    using HttpUtility = System.Web.HttpUtility;
    using global::Umbraco.Web;
    using global::Umbraco.Web.Models;
    using global::Umbraco.Core.Models.PublishedContent;
    using global::Umbraco.Core.Models.Entities;
    using global::Umbraco.Web.PublishedCache;
    using Constants = SEOChecker.Core.Constants;
    using SEOChecker.Core.Extensions.UmbracoExtensions;

    public static class UmbracoDocumentExtensions
    {
        public static string GetSeoTitle(this IUmbracoDocument doc, string title, string mappedTitlePropertyAlias)
        {
            title = doc.GetSeoTitleWithoutTemlateParsing(title, mappedTitlePropertyAlias);

            // The template gets the already-resolved title, which fills any @seotitle token.
            if (!string.IsNullOrWhiteSpace(doc.SEOConfiguration.DocumentTitleTemplate))
            {
                return doc.ParseTitleTemplate(title, doc.SEOConfiguration.DocumentTitleTemplate);
            }
            return title.AsString();
        }

        public static string GetSeoTitleWithoutTemlateParsing(this IUmbracoDocument doc, string title, string mappedTitlePropertyAlias)
        {
            // A non-blank alias replaces the passed title even when that property is empty. The
            // default properties then fill the gap.
            if (!string.IsNullOrWhiteSpace(mappedTitlePropertyAlias))
            {
                title = doc.GetPropertyValue<string>(mappedTitlePropertyAlias);
            }

            if (title.IsNullOrWhiteSpace())
            {
                title = doc.GetDefaultTitlePropertyValue();
            }
            return title;
        }

        public static string GetSeoDescription(this IUmbracoDocument doc, string description, string mappedDescriptionPropertyAlias)
        {
            if (!string.IsNullOrWhiteSpace(mappedDescriptionPropertyAlias))
            {
                description = doc.GetPropertyValue<string>(mappedDescriptionPropertyAlias);
            }

            if (description.IsNullOrWhiteSpace())
            {
                description = doc.GetDefaultDescriptionPropertyValue();
            }

            // AsString is applied before HTML is stripped.
            return HtmlHelper.Instance.StripHtml(description.AsString());
        }

        /// <summary>
        /// Unlike GetSeoDescription, the fallback is the caller's defaultDescription and not the
        /// document's default description properties.
        /// </summary>
        public static string GetSocialDescription(this IUmbracoDocument doc, string description, string defaultDescription, string mappedDescriptionPropertyAlias)
        {
            if (!string.IsNullOrWhiteSpace(mappedDescriptionPropertyAlias))
            {
                description = doc.GetPropertyValue<string>(mappedDescriptionPropertyAlias);
            }

            // The fallback is HTML-decoded before stripping, so entities in the default text do
            // not survive as literal "&amp;" sequences.
            if (description.IsNullOrWhiteSpace())
            {
                description = HttpUtility.HtmlDecode(defaultDescription);
            }

            return HtmlHelper.Instance.StripHtml(description.AsString());
        }

        public static string GetOgTitle(this IUmbracoDocument doc, string title, string defaultTitle, string mappedTitlePropertyAlias)
        {
            if (!string.IsNullOrWhiteSpace(mappedTitlePropertyAlias))
            {
                title = doc.GetPropertyValue<string>(mappedTitlePropertyAlias);
            }

            if (title.IsNullOrWhiteSpace())
            {
                title = defaultTitle;
            }

            // The Open Graph template falls back to the document title template. With neither set,
            // the plain title is returned.
            var  titleTemplate = doc.SEOConfiguration.DocumentOpenGraphTemplate;

            if (string.IsNullOrWhiteSpace(titleTemplate))
            {
                titleTemplate = doc.SEOConfiguration.DocumentTitleTemplate;
            }

            if (!string.IsNullOrWhiteSpace(titleTemplate))
            {
                return doc.ParseTitleTemplate(title, titleTemplate);
            }
            return title.AsString();
        }

        public static string GetTwitterTitle(this IUmbracoDocument doc, string title, string defaultTitle, string mappedTitlePropertyAlias)
        {
            if (!string.IsNullOrWhiteSpace(mappedTitlePropertyAlias))
            {
                title = doc.GetPropertyValue<string>(mappedTitlePropertyAlias);
            }

            if (title.IsNullOrWhiteSpace())
            {
                title = defaultTitle;
            }

            // The same fallback as GetOgTitle, using the Twitter card template first.
            var titleTemplate = doc.SEOConfiguration.DefaultTwitterCardTemplate;

            if (string.IsNullOrWhiteSpace(titleTemplate))
            {
                titleTemplate = doc.SEOConfiguration.DocumentTitleTemplate;
            }

            if (!string.IsNullOrWhiteSpace(titleTemplate))
            {
                return doc.ParseTitleTemplate(title, titleTemplate);
            }
            return title.AsString();
        }

        public static string GetSocialImage(this IUmbracoDocument doc, MediaInfo imageInfo, string mappedSocialImagePropertyAlias, string socialNetwork)
        {
            string urlToUse = string.Empty;

            if (imageInfo == null)
            {
                // This never returns null, because it falls back to an empty MediaInfo. So the
                // branch below is always entered after this call.
                imageInfo = doc.GetDefaultImagePropertyValue();
            }

            if (imageInfo != null)
            {
                var context = ContextHelper.EnsuredContext();
                var mediaItem = context.MediaCache.GetById(imageInfo.Id);
                if (mediaItem != null)
                {
                    // "twitter" in any case selects the Twitter dimensions. Every other network
                    // name uses the Facebook dimensions.
                    if (socialNetwork.Equals("twitter", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        // "&amp;" is turned back into "&" so the URL carries plain query
                        // separators.
                        urlToUse = mediaItem.GetCropUrl(imageInfo.TwitterWidth, imageInfo.TwitterHeight, "umbracoFile", null, null, ImageCropMode.Crop, null, false, false, true, null, null, true)
                                            .ToString().Replace("&amp;", "&");
                    }
                    else
                    {
                        urlToUse = mediaItem.GetCropUrl(imageInfo.FacebookWidth, imageInfo.FacebookHeight, "umbracoFile", null, null, ImageCropMode.Crop, null, false, false, true, null, null, true)
                                            .ToString().Replace("&amp;", "&");
                    }
                }
            }

            return urlToUse;
        }

        public static string GetTwitterCardType(this IUmbracoDocument doc)
        {
            return doc.SEOConfiguration.DefaultTwitterCardType;
        }

        /// <summary>
        /// Keywords get no default-property fallback and no HTML stripping.
        /// </summary>
        public static string GetSeoKeywords(this IUmbracoDocument doc, string keywords, string mappedKeywordsPropertyAlias)
        {
            if (!string.IsNullOrWhiteSpace(mappedKeywordsPropertyAlias))
            {
                keywords = doc.GetPropertyValue<string>(mappedKeywordsPropertyAlias);
            }

            return keywords;
        }

        public static string GetDefaultTitlePropertyValue(this IUmbracoDocument doc, string culture = null, string segment = null)
        {
            var value = string.Empty;

            // Aliases are tried in configured order and blank aliases are skipped. The first
            // non-blank value wins. Otherwise the last lookup's result is returned, which may be
            // null or blank.
            var properties = doc.SEOConfiguration.DefaultDocumentTitleProperties
                                .Where(propertyAlias => !string.IsNullOrWhiteSpace(propertyAlias));

            foreach (string propertyAlias in properties)
            {
                value = doc.GetPropertyValue<string>(propertyAlias, culture, segment);

                if (!string.IsNullOrWhiteSpace(value))
                {
                    break;
                };
            }

            return value;
        }

        public static MediaInfo GetDefaultImagePropertyValue(this IUmbracoDocument doc, string culture = null, string segment = null)
        {
            var properties = doc.SEOConfiguration.DefaultSocialImageProperties
                                .Where(propertyAlias => !string.IsNullOrWhiteSpace(propertyAlias));

            foreach (string propertyAlias in properties)
            {
                var imageValue = doc.GetPropertyValue<string>(propertyAlias, culture, segment).AsString();

                // JSON values come back as null, so the loop moves on to the next alias.
                var imageInfo = GetMediaFileInfoFromProperty(imageValue);

                if (imageInfo != null)
                {
                    return imageInfo;
                };
            }

            // An empty MediaInfo is returned rather than null when no alias yields an image.
            return new MediaInfo();
        }

        private static MediaInfo GetMediaFileInfoFromProperty(string mediaItem)
        {
            // A positive integer is read as a media id. Any other non-JSON text is treated as a
            // UDI. JSON-looking values are not handled and give null.
            if (!mediaItem.IsJSON())
            {
                //This is the local id
                var mediaTypeId = mediaItem.ToInt();
                if (mediaTypeId > 0)
                {
                    return MediaInfoHelper.GetById(mediaTypeId);
                }
                return MediaInfoHelper.GetByUdi(mediaItem);
                
            }
            return null;
        }

        public static string GetDefaultDescriptionPropertyValue(this IUmbracoDocument doc, string culture = null, string segment = null)
        {
            var value = string.Empty;

            // Unlike the title lookup, blank aliases are not filtered out here.
            foreach (string propertyAlias in doc.SEOConfiguration.DefaultDocumentDescriptionProperties)
            {
                value = doc.GetPropertyValue<string>(propertyAlias, culture, segment);

                if (!value.IsNullOrWhiteSpace())
                {
                    HtmlAgilityPack.HtmlDocument htmldoc = new HtmlAgilityPack.HtmlDocument();
                    htmldoc.LoadHtml(value);
                    // Only the first <p> is used. When there is none, the raw value is kept and
                    // tested for JSON below.
                    var node = htmldoc.DocumentNode.SelectSingleNode("//p");
                    if (node != null)
                    {
                        value = HtmlHelper.Instance.StripHtml(node.InnerText).RemoveCRLF();
                        // Validation requests skip truncation, so length checks see the full
                        // description.
                        if (!doc.ContextInfo.IsSEOCheckerValidationRequest())
                        {
                            // Cuts to MetaDescriptionMaxLength at a word boundary and appends "
                            // ..." when the text was cut.
                            value = value.WordBreakAfterChars(Config.Configuration.ValidationConfig.MetaDescriptionMaxLength, " ...").Trim();
                        }
                    }

                    // The first non-blank value that doesn't look like JSON ends the search. JSON
                    // values move on to the next alias.
                    if (!value.IsJSON())
                    {
                        break;
                    };
                };
            }

            // If every candidate looked like JSON, the last one is cleared so raw JSON is never
            // rendered.
            if (value.IsJSON())
            {
                value = string.Empty;
            }

            return value;
        }

        public static string ParseTitleTemplate(this IUmbracoDocument doc, string title, string titleTemplate)
        {
            // The [#...] tokens are replaced first, then the [$...] tokens, which are looked up
            // with recursive set.
            titleTemplate = ParseTitleTemplate(titleTemplate.AsString(), title, doc, @"[#", false);
            titleTemplate = ParseTitleTemplate(titleTemplate.AsString(), title, doc, @"[\$", true);
            return titleTemplate;
        }

        private static string ParseTitleTemplate(string titleValue, string title, IUmbracoDocument doc, string bracket, bool recursive)
        {
            // The lazy .*? keeps the tokens separate. In "[#@seotitle] | [#siteName]" it gives two
            // matches rather than one spanning both.
            string pattern = string.Format(@"\{0}.*?[\]]", bracket);
            var matches = Regex.Matches(titleValue, pattern, RegexOptions.IgnoreCase);
            foreach (Match match in matches)
            {
                var propName = removeBrackets(match.Value, bracket);
                // The @seotitle name matches in any case and inserts the resolved title instead of
                // a property value.
                if (propName.Equals("@seotitle", StringComparison.CurrentCultureIgnoreCase))
                {
                    titleValue = titleValue.Replace(match.Value, title);
                }
                else
                {
                    // Replace swaps every occurrence of the token text, so repeated tokens all get
                    // the same value.
                    titleValue = titleValue.Replace(match.Value, doc.GetPropertyValue<string>(propName, recursive));
                }
            }

            return titleValue;
        }

        private static string removeBrackets(string tag, string bracket)
        {
            // Removes the regex escape, so "[\$" becomes "[$" before the token is stripped down to
            // the alias.
            bracket = bracket.Replace(@"\", string.Empty);
            return tag.Replace(bracket, string.Empty).Replace(@"]", string.Empty);
        }

        public static string RobotsIndexOption(this IUmbracoDocument doc, SEOCheckerMetaRobotValues robotDataTypeValues)
        {
            // A non-blank per-document robots value overrides the configured default.
            if (!robotDataTypeValues.Index.IsNullOrWhiteSpace())
            {
                return robotDataTypeValues.Index;
            }
            return doc.SEOConfiguration.RobotsTxtIndexOption;
        }

        public static string RobotsFollowOption(this IUmbracoDocument doc, SEOCheckerMetaRobotValues robotDataTypeValues)
        {
            if (!robotDataTypeValues.Follow.IsNullOrWhiteSpace())
            {
                return robotDataTypeValues.Follow;
            }
            return doc.SEOConfiguration.RobotsTxtFollowOption;
        }

        public static bool HasPublishedVersion(this IUmbracoDocument doc)
        {
            // A document counts as published when the publish state of its path gives a non-zero
            // first published id.
            var publishState = UmbracoUrlHelper.GetPublishStateOfPath(doc.Path);
            return UmbracoUrlHelper.GetFirstPublishedDocumentId(publishState) != 0;
        }

        public static bool IsExcludedForValidation(this IUmbracoDocument document)
        {
            // Only the stored text "1" marks a document as excluded.
            return document.GetPropertyValue<object>("seoExcludeValidation").AsString() == "1";
        }

        public static bool IsBluePrintDocument(this IUmbracoDocument document)
        {
            return BluePrintHelper.Instance.IsBluePrint(document);
        }

    }
}
