/*
 * Helpers for the weekday checkbox list and the CSV form it is stored in. AddDays appends seven
 * items whose Name is the day number as text, from 1 for Sunday to 7 for Saturday, and whose Value
 * is the localized day label. SetSelected marks the items whose Name appears in a comma-separated
 * string. GetSelectedCsv turns the selected items back into such a string, so together they store
 * and restore the selection.
 */
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Model.Fields;
using Umbraco.Core;

namespace SEOChecker.TypeExtensions
{
    public static class ListItemModelExtensions
    {
        /// <summary>
        /// Items are appended, not replaced, so calling this twice on the same list yields
        /// duplicate days.
        /// </summary>
        public static void AddDays(this ListItems listItems)
        {
            listItems.Items.Add(new ListItem
            {
                Name = "1",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/sundayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "2",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/mondayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "3",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/tuesdayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "4",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/wednesdayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "5",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/thursdayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "6",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/fridayOption")
            });
            listItems.Items.Add(new ListItem
            {
                Name = "7",
                Value = TranslationHelper.Localize("seoCheckernotificationOptions/saturdayOption")
            });
        }

        public static void SetSelected(this ListItems listItems, string selectedCsv)
        {
            // Entries must equal a Name exactly, and unknown entries are skipped. Nothing is ever
            // cleared, so items already selected stay selected. For example, "2,6" selects Monday
            // and Friday.
            foreach (var item in selectedCsv.ToDelimitedList(","))
            {
                // If Names repeat, for example after AddDays ran twice, only the first match is
                // selected.
                var listItem = listItems.Items.FirstOrDefault(i => i.Name.Equals(item));
                if (listItem != null)
                    listItem.Selected = true;
            }
        }

        public static string GetSelectedCsv(this ListItems listItems)
        {
            // Only Names are written. For example, Monday and Friday selected give 2 and 6 joined
            // by ToCsv.
            return listItems.SelectedItems.Select(i => i.Name).ToList().ToCsv();
        }
    }
}
