/*
 * Carries the state of a property selector field as JSON: a raw value, a filter type, the
 * available and selected property definitions, and two lists named for items to select and to
 * deselect. The constructor creates all four lists, so none starts out null.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Repository.Definition;
using System.Collections.Generic;

namespace SEOChecker.Model.Fields
{
    public class PropertySelectorModel
    {
        public PropertySelectorModel()
        {
            AvailableProperties = new List<PropertyDefinition>();
            SelectedProperties = new List<PropertyDefinition>();
            SelectItems = new List<PropertyDefinition>();
            DeSelectItems = new List<PropertyDefinition>();
        }

        [JsonProperty("value")]
        public string Value { get; set; }
        [JsonProperty("filterType")]
        public string FilterType { get; set; }
        [JsonProperty("availableProperties")]
        public List<PropertyDefinition> AvailableProperties { get; set; }
        [JsonProperty("selectedProperties")]
        public List<PropertyDefinition> SelectedProperties { get; set; }
        [JsonProperty("selectItems")]
        public List<PropertyDefinition> SelectItems { get; set; }
        [JsonProperty("deselectItems")]
        public List<PropertyDefinition> DeSelectItems { get; set; }
    }
}
