/*
 * Builds the priority and change-frequency drop-downs for a document's XML sitemap settings and
 * maps the chosen values back. The constructor creates both lists and fills each with an inherit
 * entry labelled with the document-type default, followed by fixed options. It then selects the
 * stored values, and GetValue returns the selections as SEOCheckerXMLSitemapValues.
 */
using Newtonsoft.Json;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Document;

namespace SEOChecker.DataTypes.Model
{
    public class XMLSitemapModel 
    {
        public XMLSitemapModel()
        {
        }

        public XMLSitemapModel(DocumentTypeConfig seoConfiguration, SEOCheckerXMLSitemapValues xmlSitemapValues)
        {
            Priority = new DropDownValuesModel();
            ChangeFrequency = new DropDownValuesModel();
            // SEOConfiguration must be set before InitializeDropDownData reads it for the inherit
            // labels, and both lists must exist before either initializer runs.
            SEOConfiguration = seoConfiguration;
            InitializeDropDownData();
            InitializeSitemapValues(xmlSitemapValues);
        }

        private DocumentTypeConfig SEOConfiguration { get; set; }

        private void InitializeDropDownData()
        {
            Priority.Values.Add(new NameValueModel { Name = $"inherit ({SEOConfiguration.XmlSitemapPrio})", Value = string.Empty });
            // Ten priorities from 1.0 down to 0.1, each used as both label and value, so Priority
            // ends up with eleven entries counting the inherit entry.
            var priorityValues = "1.0,0.9,0.8,0.7,0.6,0.5,0.4,0.3,0.2,0.1".Split(',');

            foreach (var value in priorityValues)
            {
                Priority.Values.Add(new NameValueModel { Name = value, Value = value });
            }

            // Change frequency gets the inherit entry and six options with localized labels but
            // fixed values, seven entries in all, so stored values stay the same whatever the
            // backend language.
            ChangeFrequency.Values.Add(new NameValueModel { Name = $"inherit ({SEOConfiguration.XmlSitemapChangeFrequency})", Value = string.Empty });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionHourly"), Value = "hourly" });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionDaily"), Value = "daily" });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionWeekly"), Value = "weekly" });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionMonthly"), Value = "monthly" });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionYearly"), Value = "yearly" });
            ChangeFrequency.Values.Add(new NameValueModel { Name = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionNever"), Value = "never" });
        }

        private void InitializeSitemapValues(SEOCheckerXMLSitemapValues sitemapValues)
        {
            // A stored priority of "0.5" selects the matching entry, and a value that converts to
            // an empty string selects the inherit entry, whose Value is empty.
            Priority.SelectedValue = sitemapValues.XmlSitemapPrio.AsString();
            ChangeFrequency.SelectedValue = sitemapValues.XmlSitemapChangeFrequency.AsString();
        }

        internal SEOCheckerXMLSitemapValues GetValue()
        {
            return new SEOCheckerXMLSitemapValues
            {
                XmlSitemapPrio = Priority.SelectedValue,
                XmlSitemapChangeFrequency = ChangeFrequency.SelectedValue
            };
        }

        [JsonProperty("priority")]
        public DropDownValuesModel Priority { get; private set; }

        [JsonProperty("changeFrequency")]
        public DropDownValuesModel ChangeFrequency { get; private set; }
    }
}
