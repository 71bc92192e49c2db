/*
 * Builds the data sent to the SEO checker editor for one document value and turns the edited
 * fields back into SEOCheckerValues. The constructor derives a SEOCheckerConfig from the data type
 * settings and copies the stored title, keywords, description and focus keyword. It then fills
 * preview data: fixed texts for a document not yet saved, or otherwise the document's own default
 * title, description, canonical URL and parsed title template. GetValue returns only the editable
 * fields plus Culture.
 */
using Newtonsoft.Json;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Document;
using System;

namespace SEOChecker.DataTypes.Model
{
    public class SEOCheckerModel
    {
        /// <summary>
        /// Backing fields start as empty strings, so properties the constructor skips, such as
        /// SnippetTitleTemplate for a new document, serialize as "" rather than null.
        /// </summary>
        private string _requestId = string.Empty;
        private string _snippetTitleTemplate = string.Empty;
        private string _defaultTitlePropertyValue = string.Empty;
        private string _defaultDescriptionValue = string.Empty;
        private string _snippetUrl = string.Empty;
        private string _focusKeyword = string.Empty;
        private string _seoTitle = string.Empty;
        private string _seoKeywords = string.Empty;
        private string _seoDescription = string.Empty;

        public SEOCheckerModel()
        {
        }

        public SEOCheckerModel(SEOCheckerValues value, IUmbracoDocument document, SEOCheckerDataTypeConfig datatypeConfig, string culture = null, string segment = null)
        {
            // A field is shown only when no mapping alias points it at another property; e.g.
            // TitleMappingAlias "pageTitle" gives ShowTitle false, and keywords also need
            // ShowKeywordOption set.
            Config = new SEOCheckerConfig
            {
                ShowTitle = string.IsNullOrWhiteSpace(datatypeConfig.TitleMappingAlias),
                SHowKeywords = datatypeConfig.ShowKeywordOption && string.IsNullOrWhiteSpace(datatypeConfig.KeywordsMetaAlias),
                ShowDescription = string.IsNullOrWhiteSpace(datatypeConfig.DescriptionMetaAlias),
                ValidationMode = datatypeConfig.ValidationMode.AsLowerString(),
                KeywordSelectionTool = datatypeConfig.KeywordSelectionTool
            };

            // FocusKeyword is copied as is, while the three SEO text fields pass through AsString.
            FocusKeyword = value.FocusKeyword;
            IsBluePrint = value.IsBluePrint;
            Culture = culture;
            SEOTitle = value.SEOTitle.AsString();
            SEOKeywords = value.SEOKeywords.AsString();
            SEODescription = value.SEODescription.AsString();
            // A new GUID on each construction, so two models built for the same document carry
            // different RequestId values.
            RequestId = Guid.NewGuid().ToString();
            IsNew = document == null;

            // A null document means one not yet saved; the early return leaves
            // SnippetTitleTemplate empty.
            if (IsNew)
            {
                SnippetUrl = "/new-document";
                DefaultTitlePropertyValue = TranslationHelper.Localize("seoCheckerDataType/newDocumentTitle");
                DefaultDescriptionValue = TranslationHelper.Localize("seoCheckerDataType/newDocumentDescription");
                return;
            }

            var seoDefaultTitle = document.GetDefaultTitlePropertyValue(culture, segment);
            var seoDefaultDescription = document.GetDefaultDescriptionPropertyValue(culture, segment);
            SnippetUrl = document.GetCanonicalUrl(document.Url);
            // A blank default from the document, for the given culture and segment, is replaced
            // with a localized fallback text.
            DefaultTitlePropertyValue = string.IsNullOrWhiteSpace(seoDefaultTitle) ? TranslationHelper.Localize("seoCheckerDataType/defaultTitle") : seoDefaultTitle;
            DefaultDescriptionValue = string.IsNullOrWhiteSpace(seoDefaultDescription) ? TranslationHelper.Localize("seoCheckerDataType/defaultDescription") : seoDefaultDescription;
            // The document title template is parsed against the document, with "@@seotitle@@"
            // passed as the token for the SEO title.
            SnippetTitleTemplate = document.ParseTitleTemplate("@@seotitle@@", document.SEOConfiguration.DocumentTitleTemplate);
        }

        /// <summary>
        /// Only FocusKeyword, the three SEO fields and Culture go back; RequestId, IsBluePrint, the
        /// preview values and Config are not returned.
        /// </summary>
        internal SEOCheckerValues GetValue()
        {
            return new SEOCheckerValues
            {
                FocusKeyword = FocusKeyword,
                SEODescription = SEODescription,
                SEOKeywords = SEOKeywords,
                SEOTitle = SEOTitle,
                Culture = Culture
            };
        }

        [JsonProperty("requestId")]
        public string RequestId
        {
            get { return _requestId; }
            private set { _requestId = value; }
        }

        [JsonProperty("isBluePrint")]
        public bool IsBluePrint { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("snippetTitleTemplate")]
        public string SnippetTitleTemplate
        {
            get { return _snippetTitleTemplate; }
            set { _snippetTitleTemplate = value; }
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
        
        [JsonProperty("snippetUrl")]
        public string SnippetUrl
        {
            get { return _snippetUrl; }
            set { _snippetUrl = value; }
        }

        [JsonProperty("focusKeyword")]
        public string FocusKeyword
        {
            get { return _focusKeyword; }
            set { _focusKeyword = value; }
        }

        [JsonProperty("seoTitle")]
        public string SEOTitle
        {
            get { return _seoTitle; }
            set { _seoTitle = value; }
        }

        [JsonProperty("seoKeywords")]
        public string SEOKeywords
        {
            get { return _seoKeywords; }
            set { _seoKeywords = value; }
        }

        [JsonProperty("seoDescription")]
        public string SEODescription
        {
            get { return _seoDescription; }
            set { _seoDescription = value; }
        }

        [JsonProperty("isNew")]
        public bool IsNew { get; private set; }

        [JsonProperty("config")]
        public SEOCheckerConfig Config { get; set; }
    }
}
