/*
 * Holds a selected item string and its NameValue options. The options list is created empty in the
 * constructor, so it is not null unless it is reassigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SEOChecker.UI.Model.Fields
{
    public class DropDownSelectorModel
    {
        public DropDownSelectorModel()
        {
            DropDownItems = new List<NameValue>();
        }

        [JsonProperty("selectedItem")]
        public string SelectedItem { get; set; }

        [JsonProperty("dropDownItems")]
        public List<NameValue> DropDownItems { get; set; }

    }
}
