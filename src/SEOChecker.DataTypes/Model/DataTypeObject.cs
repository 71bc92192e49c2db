/*
 * Plain JSON-bound models pairing a caption with a description, plus a generic variant that also
 * carries a selected value of any type.
 */
using Newtonsoft.Json;

namespace SEOChecker.DataTypes.Model
{
    public class CaptionModel
    {

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class CaptionValueModel<T>
    {

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Serialized under selectedValue, so its JSON shape follows whatever T is.
        /// </summary>
        [JsonProperty("selectedValue")]
        public T SelectedValue { get; set; }
    }
}
