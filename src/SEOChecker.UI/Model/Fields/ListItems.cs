/*
 * A list of ListItem entries, serialized under "items".
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace SEOChecker.UI.Model.Fields
{
    public class ListItems
    {
        public ListItems()
        {
            Items = new List<ListItem>();
        }

        /// <summary>
        /// Rebuilt as a new list on every read, so adding to it never changes Items.
        /// </summary>
        public List<ListItem> SelectedItems => Items.Where(l => l.Selected).ToList();
        
        [JsonProperty("items")]
        public List<ListItem> Items { get; set; }
    }
}
