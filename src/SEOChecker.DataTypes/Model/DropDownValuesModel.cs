/*
 * JSON-bound models for a drop-down: a list of name/value pairs together with the currently
 * selected value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SEOChecker.DataTypes.Model
{
    public class DropDownValuesModel
    {
        /// <summary>
        /// Starts with an empty list and an empty selection, so a fresh instance serializes as []
        /// and "" rather than null.
        /// </summary>
        public DropDownValuesModel()
        {
            Values = new List<NameValueModel>();
            SelectedValue = string.Empty;
        }

        [JsonProperty("selectedValue")]
        public string SelectedValue { get; set; }

        [JsonProperty("values")]
        public List<NameValueModel> Values { get; private set; }
    }

    public class NameValueModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
