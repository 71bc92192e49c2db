/*
 * Supplies a property selector's field configuration as a one-entry dictionary that sets
 * propertyTypeFilter to media. A new dictionary is built on each GetConfig call.
 */
using SEOChecker.UI.Definition;
using System.Collections.Generic;

namespace SEOChecker.Model.FieldConfiguration.DefinitionSettings.Propertyselector
{
    public class MediaFilterConfiguration : IFieldConfiguration
    {
        public object GetConfig()
        {
            return new Dictionary<string, object>
            {
                { "propertyTypeFilter", "media" }
            };
        }
    }
}
