/*
 * Describes a redirect target as an id, a name and a content type, with the enum written through
 * CamelCaseEnumConverter.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Entities;
using SEOChecker.UI.JSONConverters;

namespace SEOChecker.Model.Fields
{
    public class RedirectInfoModel
    {
        /// <summary>
        /// Id is nullable, so a target with no node chosen can be represented without a sentinel
        /// value.
        /// </summary>
        [JsonProperty("id")]
        public int? Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("contentType")]
        [JsonConverter(typeof(CamelCaseEnumConverter))]
        public ContentTypeEnum ContentType { get; set; }
    }
}
