/*
 * Finds Umbraco data editors in Current.DataEditors by alias. Matching ignores case and culture,
 * and the first match wins.
 */
using System;
using System.Linq;
using SEOChecker.Core;
using Umbraco.Core.PropertyEditors;
using Umbraco.Web;
using Umbraco.Web.Composing;

namespace SEOChecker.UI.Helpers
{
    public class PropertyEditorResolver : SingleTon<PropertyEditorResolver>
    {
        public IDataValueEditor GetByAlias(string alias)
        {
            // Gives the value editor of the matched editor. Because of FirstOrDefault and "?.", an
            // unknown alias returns null instead of throwing.
            return Current
                .DataEditors
                .FirstOrDefault(
                    d => d.Alias.Equals(alias, StringComparison.InvariantCultureIgnoreCase))?.GetValueEditor();
        }

        public IDataEditor GetDataEditorByAlias(string alias)
        {
            return Current
                .DataEditors
                .FirstOrDefault(
                    d => d.Alias.Equals(alias, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
