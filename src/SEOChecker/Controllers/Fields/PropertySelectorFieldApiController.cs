/*
 * Drives a picker for choosing and ordering properties of one definition, stored as a list of
 * aliases. Initialize loads the candidates, and InitializeValue filters them and rebuilds the
 * selection from the stored value. Every other action works on the model the client posts back,
 * moving entries between the available and selected lists or reordering the selected list. Each
 * ends with SetValue, so the value keeps the selected order.
 */
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.RepositoryExtensions;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Model.Fields;
using System;
using System.Linq;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Fields
{
    /// <summary>
    /// Can be used for the picking properties.
    /// </summary>
    [PluginController("SEOChecker")]
    public class PropertySelectorFieldApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public PropertySelectorModel Initialize(string alias)
        {
            var def = SingleTon<DefinitionFactory>.Instance.Single(alias);
            var model = new PropertySelectorModel
            {
                AvailableProperties = def.Properties.FilterSEOCheckerProperties().OrderBy(p => p.PropertyAlias != "@nodeName").ThenBy(p => p.PropertyAlias).ToList()
            };
            return model;
        }

        [HttpPost]
        public PropertySelectorModel InitializeValue(PropertySelectorModel model)
        {
            ApplyPropertyFilter(model);

            // The selection is rebuilt from the value alone, so anything the client left in
            // SelectItems is discarded first.
            model.SelectItems.Clear();

            foreach (var item in model.Value.ToList())
            {
                // Aliases match without regard to case and the selected order follows the stored
                // order; an alias with no available property, including one the filter removed, is
                // dropped.
                var prop = model.AvailableProperties.FirstOrDefault(p => p.PropertyAlias.Equals(item, StringComparison.InvariantCultureIgnoreCase));
                if (prop != null)
                {
                    model.SelectItems.Add(prop);
                }
            }

            SelectItems(model);

            return model;
        }

        [HttpPost]
        public PropertySelectorModel SelectItems(PropertySelectorModel model)
        {

            foreach (var item in model.SelectItems)
            {
                // Matching is by PropertyId, and entries are appended to the selected list in the
                // order the client sent them.
                model.AvailableProperties.RemoveAll(p => p.PropertyId == item.PropertyId);
                model.SelectedProperties.Add(item);
            }

            SetValue(model);

            model.SelectItems = new System.Collections.Generic.List<PropertyDefinition>();

            return model;
        }

        [HttpPost]
        public PropertySelectorModel DeSelectItems(PropertySelectorModel model)
        {

            foreach (var item in model.DeSelectItems)
            {
                model.SelectedProperties.RemoveAll(p => p.PropertyId == item.PropertyId);
                // A deselected property goes to the end of the available list, not back to its
                // sorted place.
                model.AvailableProperties.Add(item);
            }

            SetValue(model);

            model.DeSelectItems = new System.Collections.Generic.List<PropertyDefinition>();

            return model;
        }

        [HttpPost]
        public PropertySelectorModel MoveUp(PropertySelectorModel model)
        {
            // The entries to move are read from DeSelectItems, the same list the deselect action
            // uses. Each is swapped with its predecessor, so in [A, B, C] moving C gives [A, C,
            // B]. The first entry (index 0) or one not found (index -1) stays put.
            foreach (var item in model.DeSelectItems)
            {
                var index = model.SelectedProperties.FindIndex(i => i.PropertyId.Equals(item.PropertyId));

                if (index > 0)
                {
                    SwapItem(model.SelectedProperties, index - 1, index);
                }
            }

            SetValue(model);

            model.DeSelectItems = new System.Collections.Generic.List<PropertyDefinition>();

            return model;
        }

        [HttpPost]
        public PropertySelectorModel MoveDown(PropertySelectorModel model)
        {
            foreach (var item in model.DeSelectItems)
            {
                var index = model.SelectedProperties.FindIndex(i => i.PropertyId.Equals(item.PropertyId));

                // The last item cannot move down, and an item not found gives -1 and is skipped.
                if (index >= 0 && index < model.SelectedProperties.Count - 1)
                {
                    // In [A, B, C] moving A finds index 0 and swaps it with index 1, giving [B, A,
                    // C].
                    SwapItem(model.SelectedProperties, index + 1, index);
                }
            }

            SetValue(model);

            model.DeSelectItems = new System.Collections.Generic.List<PropertyDefinition>();

            return model;
        }

        private void SwapItem(System.Collections.Generic.List<PropertyDefinition> lst, int index1, int index2)
        {
            var item = lst[index1];
            lst[index1] = lst[index2];
            lst[index2] = item;
        }

        private void SetValue(PropertySelectorModel model)
        {
            model.Value = model.SelectedProperties.Select(s => s.PropertyAlias).ToList().ToCsv();
        }
        private void ApplyPropertyFilter(PropertySelectorModel model)
        {
            if (!string.IsNullOrWhiteSpace(model.FilterType))
            {
                // Only the "media" filter type changes anything; a blank or any other filter type
                // leaves every property available.
                if (model.FilterType == "media")
                {
                    var list = new System.Collections.Generic.List<string>
                    {
                        "Umbraco.MultipleMediaPicker",
                        "Umbraco.MediaPicker2",
                        "Umbraco.MediaPicker",
                        "Umbraco.MultipleMediaPicker2"
                    };
                    // Keeps only properties whose editor alias is one of the four media pickers
                    // listed, compared without regard to case.
                    model.AvailableProperties.RemoveAll(p => !list.Contains(p.PropertyEditorAlias, StringComparer.InvariantCultureIgnoreCase));
                }
            }
        }
    }
}
