/*
 * Id and name pair for a node, serialized as "id" and "name".
 */
using Newtonsoft.Json;

namespace SEOChecker.Core.Models
{
    public class UmbracoNode
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
