/*
 * Builds the index and follow drop-downs for a document's robots settings and maps the chosen
 * values back. The constructor creates both lists and fills each with an inherit entry labelled
 * with the document-type default plus two explicit options. It then selects the stored values, and
 * GetValue returns the current selections as SEOCheckerMetaRobotValues.
 */
using Newtonsoft.Json;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Document;

namespace SEOChecker.DataTypes.Model
{
    public class RobotsTxtModel 
    {
        public RobotsTxtModel()
        {
        }

        public RobotsTxtModel(DocumentTypeConfig seoConfiguration, SEOCheckerMetaRobotValues metaRobotValues)
        {
            Index = new DropDownValuesModel();
            Follow = new DropDownValuesModel();
            // SEOConfiguration must be assigned before InitializeDropDownData, whose inherit
            // labels read it, and both drop-downs must exist before either initializer runs.
            SEOConfiguration = seoConfiguration;
            InitializeDropDownData();
            InitializeMetaRobotsValues(metaRobotValues);
        }

        private DocumentTypeConfig SEOConfiguration { get; set; }

        private void InitializeDropDownData()
        {
            // The inherit entry has an empty Value, so a stored value that converts to an empty
            // string selects it; e.g. with RobotsTxtIndexOption "noindex" its label reads "inherit
            // (noindex)".
            Index.Values.Add(new NameValueModel { Name = $"inherit ({SEOConfiguration.RobotsTxtIndexOption})", Value = string.Empty });
            Index.Values.Add(new NameValueModel { Name = "index", Value = "index" });
            Index.Values.Add(new NameValueModel { Name = "noindex", Value = "noindex" });

            Follow.Values.Add(new NameValueModel { Name = $"inherit ({SEOConfiguration.RobotsTxtFollowOption})", Value = string.Empty });
            Follow.Values.Add(new NameValueModel { Name = "follow", Value = "follow" });
            Follow.Values.Add(new NameValueModel { Name = "nofollow", Value = "nofollow" });
        }

        private void InitializeMetaRobotsValues(SEOCheckerMetaRobotValues metaRobotValues)
        {
            Index.SelectedValue = metaRobotValues.Index.AsString();
            Follow.SelectedValue = metaRobotValues.Follow.AsString();
        }

        internal SEOCheckerMetaRobotValues GetValue()
        {
            return new SEOCheckerMetaRobotValues
            {
                Index = Index.SelectedValue,
                Follow = Follow.SelectedValue
            };
        }
        
        [JsonProperty("index")]
        public DropDownValuesModel Index { get; private set; }

        [JsonProperty("follow")]
        public DropDownValuesModel Follow { get; private set; }
    }
}
