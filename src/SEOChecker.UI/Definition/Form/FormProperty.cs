/*
 * One property of a backoffice editor form, serialized with camel-case keys. Value and Config are
 * typed as object, so they can hold any shape the editor view expects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SEOChecker.UI.Definition.Form
{
    public class FormProperty
    {
        public FormProperty()
        {
            // Config starts as an empty dictionary and Validation as not mandatory with no
            // pattern. Unset properties therefore serialize as {} and an object rather than null.
            Config = new Dictionary<string, object>();
            Validation = new PropertyValidation();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("value")]
        public object Value { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }
        
        [JsonProperty("editor")]
        public string Editor { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("view")]
        public string View { get; set; }

        [JsonProperty("config")]
        public object Config { get; set; }

        [JsonProperty("hideLabel")]
        public bool HideLabel { get; set; }
       
        [JsonProperty("validation")]
        public PropertyValidation Validation { get; set; }
    }
}
