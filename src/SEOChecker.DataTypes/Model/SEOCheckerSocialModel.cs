/*
 * Builds the data for the social sharing editor, with preview settings for each enabled network,
 * and turns the edited Open Graph and Twitter fields back into SEOCheckerSocialValues.
 * SEOCheckerSocialModel copies stored values and fills the default title, description, image,
 * domain and title templates from the document's metadata and SEO configuration, or fixed texts
 * for an unsaved document. It finally wraps the data-type show flags in a SEOCheckerSocialConfig
 * built from the document type config. That config lists network options from the global social
 * settings, built lazily on first read.
 */
using Newtonsoft.Json;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Model;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.DataTypes.Model
{
    /// <summary>
    /// Settings for the social editor; only the DocumentTypeConfig constructor reads the license
    /// for IsTrial and stores a document type config, while the parameterless one leaves IsTrial
    /// false and DocumentTypeConfig null.
    /// </summary>
    public class SEOCheckerSocialConfig
    {
        private IEnumerable<SeoCheckerSocialNetworkOptionsConfig> _socialNetworkOptionsConfig;

        public SEOCheckerSocialConfig()
        {
        }

        public SEOCheckerSocialConfig(DocumentTypeConfig doctypeConfig)
        {
            IsTrial = Licensing.ProductLicense.Instance.IsTrial();
            // A null document type config is replaced with an empty one, so the Twitter preview
            // type is read from an instance rather than falling to the empty-string branch.
            DocumentTypeConfig = doctypeConfig ?? new DocumentTypeConfig();
            ShowTitle = true;
            ShowDescription = true;
        }

        [JsonProperty("isTrial")]
        public bool IsTrial { get; private set; }

        [JsonProperty("validationMode")]
        public string ValidationMode { get; set; }

        [JsonProperty("showTitle")]
        public bool ShowTitle { get; set; }

        [JsonProperty("showImageUpload")]
        public bool ShowImageUpload { get; set; }

        [JsonProperty("showDescription")]
        public bool ShowDescription { get; set; }

        [JsonProperty("hasSocialNetWorks")]
        public bool HasSocialNetWorks
        {
            // Reading this builds the option list if it has not been built yet.
            get { return SocialNetworkOptionsConfig.Any(); }
        }

        [JsonProperty("socialNetworkOptionsConfig")]
        public IEnumerable<SeoCheckerSocialNetworkOptionsConfig> SocialNetworkOptionsConfig
        {
            // The list is built once per instance and cached, so changes to the global social
            // settings after the first read are not seen by this instance.
            get { return _socialNetworkOptionsConfig ?? (_socialNetworkOptionsConfig = GetSocialNetworkoptions()); }
        }

        private IEnumerable<SeoCheckerSocialNetworkOptionsConfig> GetSocialNetworkoptions()
        {
            // Networks appear in a fixed order, Facebook then Twitter; e.g. with both enabled the
            // list has two entries with Facebook selected, and with only Twitter enabled it has
            // one unselected entry.
            var models = new List<SeoCheckerSocialNetworkOptionsConfig>();

            if (Core.Config.Configuration.SocialSettings.FaceBookEnabled)
            {
                models.Add(new SeoCheckerSocialNetworkOptionsConfig
                {
                    Alias = "facebook",
                    Name = "Facebook",
                    CssClass = "social-facebook",
                    Selected = true,
                    PreviewType = "website",

                });
            }

            // The Twitter preview type comes from the document type's default card type, or is an
            // empty string when no document type config is stored, which happens only with the
            // parameterless constructor.
            if (Core.Config.Configuration.SocialSettings.TwitterEnabled)
            {
                models.Add(new SeoCheckerSocialNetworkOptionsConfig
                {
                    Alias = "twitter",
                    Name = "Twitter",
                    CssClass = "social-twitter",
                    PreviewType = DocumentTypeConfig == null ? "" : DocumentTypeConfig.DefaultTwitterCardType
                });
            }

            return models;
        }
 
        private DocumentTypeConfig DocumentTypeConfig { get; set; }
    }

    /// <summary>
    /// Editor model for one social value; string fields start empty so anything the constructor
    /// does not set, such as the snippet templates for a new document, serializes as "" rather than
    /// null, while the two MediaInfo fields start null.
    /// </summary>
    public class SEOCheckerSocialModel
    {
        private MediaInfo _defaultImageValue;
        private MediaInfo _socialImage;
        private string _requestId = string.Empty;
        private string _ogSnippetTitleTemplate = string.Empty;
        private string _twitterSnippetTitleTemplate = string.Empty;
        private string _defaultTitlePropertyValue = string.Empty;
        private string _defaultDescriptionValue = string.Empty;
        private string _domain = string.Empty;
        private string _ogTitle = string.Empty;
        private string _ogDescription = string.Empty;
        private string _twitterTitle = string.Empty;
        private string _twitterDescription = string.Empty;

        public SEOCheckerSocialModel()
        {
        }

        public SEOCheckerSocialModel(SEOCheckerSocialValues value, IUmbracoDocument document, SEOCheckerSocialDataTypeConfig datatypeConfig, string culture = null, string segment = null)
        {
            // An input is shown only when the data type sets no mapping alias for it; e.g. an
            // ImageMappingAlias hides the image upload.
            Config = new SEOCheckerSocialConfig
            {
                ShowTitle = string.IsNullOrWhiteSpace(datatypeConfig.TitleMappingAlias),
                ShowImageUpload = string.IsNullOrWhiteSpace(datatypeConfig.ImageMappingAlias),
                ShowDescription = string.IsNullOrWhiteSpace(datatypeConfig.DescriptionMetaAlias)
            };

            OGTitle = value.OGTitle.AsString();
            OGDescription = value.OGDescription.AsString();
            TwitterTitle = value.TwitterTitle.AsString();
            TwitterDescription = value.TwitterDescription.AsString();
            // A missing stored image becomes an empty MediaInfo, so SocialImage is not null after
            // construction and GetValue passes that empty object back.
            SocialImage = value.SocialImage ?? new MediaInfo();
            Culture = culture;
            RequestId = Guid.NewGuid().ToString();
            IsNew = document == null;
            // Unlike SEOCheckerModel, the blueprint flag comes from the document rather than the
            // stored value, and is false for a new document.
            IsBluePrint = document != null && document.IsBluePrintDocument();
            
            // For an unsaved document the domain and default texts are fixed values, while
            // DefaultImageValue stays null and both snippet templates stay empty.
            if (IsNew)
            {
                Domain = "test.com";
                DefaultTitlePropertyValue = TranslationHelper.Localize("seoCheckerDataType/newDocumentTitle");
                DefaultDescriptionValue = TranslationHelper.Localize("seoCheckerDataType/newDocumentDescription");
            }
            else
            {
                // MetaData resolves the title and description for this culture and segment, while
                // the default image lookup passes null for both.
                var metaData = new MetaData(document.DocumentId, culture, segment);
                var seoDefaultTitle = metaData.RawTitle;
                var seoDefaultDescription = metaData.Description;
                var seoDefaultImage = document.GetDefaultImagePropertyValue(null, null);
                // Only the host part of the canonical URL is kept for the preview.
                Domain = UrlHelper.GetHostFromUrl(document.GetCanonicalUrl(document.Url));
                DefaultTitlePropertyValue = string.IsNullOrWhiteSpace(seoDefaultTitle) ? TranslationHelper.Localize("seoCheckerDataType/defaultTitle") : seoDefaultTitle;
                DefaultDescriptionValue = string.IsNullOrWhiteSpace(seoDefaultDescription) ? TranslationHelper.Localize("seoCheckerDataType/defaultDescription") : seoDefaultDescription;
                DefaultImageValue = seoDefaultImage;
                // Each network's template falls back to the document title template when its own
                // is blank; e.g. an empty DocumentOpenGraphTemplate makes the Open Graph snippet
                // use DocumentTitleTemplate.
                var ogTemplate = string.IsNullOrWhiteSpace(document.SEOConfiguration.DocumentOpenGraphTemplate) ? document.SEOConfiguration.DocumentTitleTemplate : document.SEOConfiguration.DocumentOpenGraphTemplate;
                var twitterTemplate = string.IsNullOrWhiteSpace(document.SEOConfiguration.DefaultTwitterCardTemplate) ? document.SEOConfiguration.DocumentTitleTemplate : document.SEOConfiguration.DefaultTwitterCardTemplate;
                OGSnippetTitleTemplate = document.ParseTitleTemplate("@@seotitle@@", ogTemplate); 
                TwitterSnippetTitleTemplate = document.ParseTitleTemplate("@@seotitle@@", twitterTemplate); 
            }

            // This replaces the Config built at the top of the constructor with one that carries
            // the document type config, keeping the ShowTitle, ShowImageUpload and ShowDescription
            // values from the datatype.
            Config = new SEOCheckerSocialConfig(document?.SEOConfiguration)
            {
                ShowTitle = Config.ShowTitle,
                ShowImageUpload = Config.ShowImageUpload,
                ShowDescription = Config.ShowDescription
            };
        }
        /// <summary>
        /// Only the four texts and the image go back; Culture, the snippet templates, defaults,
        /// domain and Config are not part of the returned value.
        /// </summary>
        internal SEOCheckerSocialValues GetValue()
        {
            return new SEOCheckerSocialValues
            {
                TwitterTitle = TwitterTitle,
                TwitterDescription = TwitterDescription,
                OGDescription = OGDescription,
                OGTitle = OGTitle,
                SocialImage = SocialImage
            };
        }
       
        [JsonProperty("config")]
        public SEOCheckerSocialConfig Config { get; set; }

        /// <summary>
        /// RequestId is a new GUID per construction and has a private setter, so it cannot be
        /// changed from outside the class.
        /// </summary>
        [JsonProperty("requestId")]
        public string RequestId
        {
            get { return _requestId; }
            private set { _requestId = value; }
        }

        [JsonProperty("ogSnippetTitleTemplate")]
        public string OGSnippetTitleTemplate
        {
            get { return _ogSnippetTitleTemplate; }
            set { _ogSnippetTitleTemplate = value; }
        }

        [JsonProperty("twitterSnippetTitleTemplate")]
        public string TwitterSnippetTitleTemplate
        {
            get { return _twitterSnippetTitleTemplate; }
            set { _twitterSnippetTitleTemplate = value; }
        }

        [JsonProperty("defaultTitlePropertyValue")]
        public string DefaultTitlePropertyValue
        {
            get { return _defaultTitlePropertyValue; }
            set { _defaultTitlePropertyValue = value; }
        }

        [JsonProperty("defaultDescriptionValue")]
        public string DefaultDescriptionValue
        {
            get { return _defaultDescriptionValue; }
            set { _defaultDescriptionValue = value; }
        }

        [JsonProperty("defaultImageValue")]
        public MediaInfo DefaultImageValue
        {
            get { return _defaultImageValue; }
            set { _defaultImageValue = value; }
        }

        [JsonProperty("socialImage")]
        public MediaInfo SocialImage
        {
            get { return _socialImage; }
            set { _socialImage = value; }
        }
        [JsonProperty("domain")]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        [JsonProperty("ogTitle")]
        public string OGTitle
        {
            get { return _ogTitle; }
            set { _ogTitle = value; }
        }

        [JsonProperty("ogDescription")]
        public string OGDescription
        {
            get { return _ogDescription; }
            set { _ogDescription = value; }
        }

        [JsonProperty("twitterTitle")]
        public string TwitterTitle
        {
            get { return _twitterTitle; }
            set { _twitterTitle = value; }
        }

        [JsonProperty("twitterDescription")]
        public string TwitterDescription
        {
            get { return _twitterDescription; }
            set { _twitterDescription = value; }
        }

        [JsonProperty("isNew")]
        public bool IsNew { get; private set; }

        [JsonProperty("isBluePrint")]
        public bool IsBluePrint { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }
    }

    /// <summary>
    /// One entry per enabled network, serialized under camel-case keys; only the Facebook entry is
    /// built with Selected set.
    /// </summary>
    public class SeoCheckerSocialNetworkOptionsConfig
    {
        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("cssClass")]
        public string CssClass { get; set; }

        [JsonProperty("previewType")]
        public string PreviewType { get; set; }

        [JsonProperty("selected")]
        public bool Selected { get; set; }
    }
}
