/*
 * Helpers that fill a PageModel's notification and validation messages and manage its form tabs.
 * The tab helpers work on the tabs PropertyEditorService builds. LocalizeLabels replaces
 * translation keys with text in place, so a second pass would hand already translated text to
 * Localize as keys.
 */
namespace SEOChecker.UI.TypeExtensions
{
    using System.Collections.Generic;
    using System.Linq;

    using SEOChecker.Core.Helpers;
    using SEOChecker.Licensing;
    using SEOChecker.UI.Definition.Form;
    using SEOChecker.UI.Model;

    public static class PageModelExtensions
    {
        public static void SetNotification(this PageModel model, string header, string description, bool error = false)
        {
            model.NotificationStatus.Header = header;
            model.NotificationStatus.Description = description;
            model.NotificationStatus.IsError = error;
        }

        public static void ShowSavedNotification(this PageModel model)
        {
            model.ShowSavedNotification(model.PageName);
        }

        public static void ShowSavedNotification(this PageModel model, string header)
        {
            // Unlike SetNotification, this leaves IsError unchanged.
            model.NotificationStatus.Header = header;
            model.NotificationStatus.Description = TranslationHelper.Localize("seoCheckerGeneral/notificationSaved");
        }

        public static void ValidateLicense(this PageModel model)
        {
            // A failed license check only adds a validation message, which makes IsInValid true;
            // it doesn't throw.
            if (!ProductLicense.Instance.IsValid())
            {
                model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerGeneral/crudLicenseError"));
            }
        }

        public static void AddExceptionMessage(this PageModel model, System.Exception ex)
        {
            model.ValidationMessages.Add($"Error during submit: {ex.Message}");
        }
        
        internal static FormTab EnsureTab(this PageModel model, string tabAlias, string tabNameKey)
        {
            // A blank alias maps to the default tab and its translation key, overriding any key
            // passed in.
            if (string.IsNullOrWhiteSpace(tabAlias))
            {
                tabAlias = "defaultTab";
                tabNameKey = "seoCheckerGeneral/defaultTab";
            }

            var tab = model.Tabs.FirstOrDefault(t => t.Alias.Equals(tabAlias));
            if (tab != null)
            {
                return tab;
            }

            // Ids count up from zero in creation order: the first tab gets 0, the second 1.
            tab = new FormTab
                      {
                          Alias = tabAlias,
                          Label = tabNameKey,
                          Id = model.Tabs.Count
                      };
            model.Tabs.Add(tab);

            return tab;
        }

        internal static IEnumerable<FormProperty> GetAllProperties(this PageModel model)
        {
            // Flattens every tab's properties in tab order, so aliases are looked up across all
            // tabs.
            return model.Tabs.SelectMany(p => p.Properties);
        }
        
        internal static void SetFirstTabActive(this PageModel model)
        {
            if (model.Tabs != null && model.Tabs.Count > 0)
            {
                // An already active tab is kept; otherwise the first tab becomes active.
                if (!model.Tabs.Any(t => t.IsActive))
                {
                    model.Tabs.First().IsActive = true;
                }
            }
        }
        
        internal static void LocalizeLabels(this PageModel model)
        {
            foreach (var tab in model.Tabs)
            {
                // Name must be set before Label is overwritten, since both are translated from the
                // original key in Label.
                tab.Name = TranslationHelper.Localize(tab.Label);
                tab.Label = TranslationHelper.Localize(tab.Label);

                foreach (var formProperty in tab.Properties)
                {
                    formProperty.Label = TranslationHelper.Localize(formProperty.Label);
                    
                    // Blank descriptions are left as they are rather than sent for translation.
                    if (!string.IsNullOrWhiteSpace(formProperty.Description))
                    {
                        formProperty.Description = TranslationHelper.Localize(formProperty.Description);
                    }

                }
            }
        }
    }
}
