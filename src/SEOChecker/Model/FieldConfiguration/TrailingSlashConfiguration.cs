/*
 * Returns the three options for the trailing-slash rewrite setting as FieldConfigurationItems,
 * each with a string id and a localized label. Ids 0, 1 and 2 pair with the false, true and ignore
 * label keys. The labels are localized on every call.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Definition;

namespace SEOChecker.Model.FieldConfiguration
{
    public class TrailingSlashConfiguration : IFieldConfiguration
    {
        public object GetConfig()
        {
            // Items is filled through a nested collection initializer, which calls Add on the list
            // the object already holds instead of assigning a new list.
            return new FieldConfigurationItems
            {
                Items =
                {
                    new FieldConfigurationItem
                    {
                        Id = "0",
                        Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteTrailingSlashOptionFalse")
                    },
                    new FieldConfigurationItem
                    {
                        Id = "1",
                        Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteTrailingSlashOptionTrue")
                    },
                    new FieldConfigurationItem
                    {
                        Id = "2",
                        Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteTrailingSlashOptionIgnore")
                    }
                }
            };
        }
    }
}
