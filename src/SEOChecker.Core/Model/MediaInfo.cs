/*
 * Data holder for one media item, with its id, udi, type, URL, orientation and the Facebook and
 * Twitter image sizes, serialized by Json.NET under the camel-case names set on each property.
 */
using Newtonsoft.Json;

namespace SEOChecker.Core.Model
{
    public class MediaInfo
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("udi")]
        public string Udi { get; set; }

        [JsonProperty("mediaType")]
        public string MediaType { get; set; }

        [JsonProperty("mediaUrl")]
        public string MediaUrl { get; set; }

        [JsonProperty("imageOrientation")]
        public string ImageOrientation { get; set; }

        /// <summary>
        /// The JSON names spell "faceBook" with a capital B.
        /// </summary>
        [JsonProperty("faceBookWidth")]
        public int FacebookWidth { get; set; }

        [JsonProperty("faceBookHeight")]
        public int FacebookHeight { get; set; }

        [JsonProperty("twitterWidth")]
        public int TwitterWidth { get; set; }

        [JsonProperty("twitterHeight")]
        public int TwitterHeight { get; set; }
    }
}
