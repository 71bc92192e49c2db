/*
 * Holds the in-memory description of one content type or folder for the definition tree: its
 * properties, compositions and display flags.
 */
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Repository.Definition.Umbraco
{
    public class UmbracoContentDefinition : IContentDefinition
    {
        public UmbracoContentDefinition(string alias)
        {
            Alias = alias;
            // Every definition starts with this icon and with empty Properties and Compositions,
            // so those can be read without null checks until a caller replaces them.
            Icon = "icon-item-arrangement";
            Properties = new List<PropertyDefinition>();
            Compositions = new List<string>();
        }

        public string DefinitionProviderAlias { get; set; }
        public string ParentAlias { get; set; }
        public bool IsFolder { get; set; }
        public bool HasTemplate { get; set; }
        public string Alias { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public bool HasChildren { get; set; }
        public IEnumerable<string> Compositions { get; set; }
        public List<PropertyDefinition> Properties { get; set; }
        /// <summary>
        /// True when any property uses the "SEOChecker" editor, compared case-sensitively; a
        /// property whose PropertyEditorAlias is null makes this getter throw.
        /// </summary>
        public bool ContainsSEOCheckerDatatype { get { return Properties.Any(p => p.PropertyEditorAlias.Equals("SEOChecker")); } }
    }
}
