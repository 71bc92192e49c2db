/*
 * A message and a CSS class name, serialized as "message" and "css".
 */
using Newtonsoft.Json;

namespace SEOChecker.DataTypes.Model
{
    public class ValidationModel 
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("css")]
        public string Css { get; set; }
    }
}
