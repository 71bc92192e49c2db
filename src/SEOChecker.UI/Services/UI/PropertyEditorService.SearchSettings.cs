/*
 * Picks out the public properties of a search settings model that carry the SEOCheckerEditorField
 * attribute, yielding them lazily one at a time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Settings;
using SEOChecker.UI.Attributes;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Umbraco.Core;
using System.Reflection;
using System.Dynamic;
using Umbraco.Core.IO;

namespace SEOChecker.UI.Services.UI
{
    public partial class PropertyEditorService : SingleTon<PropertyEditorService>
    {
        private IEnumerable<PropertyInfo> GetProperties(SearchSettingsModel item)
        {
            // Uses the runtime type of item, so properties declared on a subclass count as well.
            foreach (var pi in item.GetType().GetPublicProperties())
            {
                // Only the attribute's presence is tested. GetCustomAttribute throws if it appears
                // more than once.
                if (pi.GetCustomAttribute(typeof(SEOCheckerEditorField)) != null)
                {
                    yield return pi;
                }
            }
        }
    }
}
