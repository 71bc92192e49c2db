/*
 * A form tab holding a list of FormProperty items, serialized with camel-case keys. IsActive is
 * written as "active". The property list is created empty, so a new tab serializes with [] instead
 * of null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SEOChecker.UI.Definition.Form
{
    public class FormTab
    {
        public FormTab()
        {
            Properties = new List<FormProperty>();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("active")]
        public bool IsActive { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("properties")]
        public List<FormProperty> Properties { get; set; }
    }
}
