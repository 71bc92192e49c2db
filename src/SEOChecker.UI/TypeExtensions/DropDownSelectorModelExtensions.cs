/*
 * Fills a dropdown field's option list and picks its selected item. Each AddOptions call clears
 * the existing options first; string items become options with equal name and value, and
 * dictionary entries map key to name and value to value. Selection stores the chosen option's
 * Name.
 */
namespace SEOChecker.UI.TypeExtensions
{
    using System.Collections.Generic;

    using SEOChecker.UI.Model;
    using SEOChecker.UI.Model.Fields;

    public static class DropDownSelectorModelExtensions
    {
        public static void AddOptionsAndSelectFirst(this DropDownSelectorModel field, IEnumerable<string> items)
        {
            AddOptions(field, items);
            SelectFirst(field);
        }

        public static void AddOptions(this DropDownSelectorModel field, IEnumerable<string> items)
        {
            field.DropDownItems.Clear();
            foreach (var item in items)
            {
                field.DropDownItems.Add(new NameValue { Name = item, Value = item });
            }
        }

        public static void AddOptionsAndSelectFirst(this DropDownSelectorModel field, Dictionary<string, string> items)
        {
            AddOptions(field, items);
            SelectFirst(field);
        }

        public static void AddOptions(this DropDownSelectorModel field, Dictionary<string, string> items)
        {
            field.DropDownItems.Clear();
            foreach (var item in items)
            {
                field.DropDownItems.Add(new NameValue { Name = item.Key, Value = item.Value });
            }
        }

        public static void SelectFirst(this DropDownSelectorModel field)
        {
            SelectItem(field, 0);
        }

        public static void SelectItem(this DropDownSelectorModel field, int nr)
        {
            // An empty list leaves SelectedItem untouched; an index past the end is clamped to the
            // last option, so with three options SelectItem(5) picks index 2.
            if (field.DropDownItems.Count > 0)
            {
                if (field.DropDownItems.Count <= nr)
                {
                    nr = field.DropDownItems.Count - 1;
                }
                

                // Name, not Value, is stored as the selection.
                field.SelectedItem = field.DropDownItems[nr].Name;
            }
        }
    }
}
