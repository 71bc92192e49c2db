/*
 * Page model for the permission settings screen. It holds the role names and the permission types
 * with their per-role entries, serialized under the JSON names roles and permissionTypes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using SEOChecker.UI.Model;

namespace SEOChecker.Model.Configuration.PermissionSettings
{
    public class PermissionSettingsModel : PageModel
    {
        /// <summary>
        /// Both lists start empty and have private setters, so code outside the class adds to them
        /// rather than replacing them.
        /// </summary>
        public PermissionSettingsModel()
        {

            PermissionTypes = new List<PermissionType>();
            Roles = new List<string>();
        }

        [JsonProperty("roles")]
        public List<string> Roles { get; private set; }

        [JsonProperty("permissionTypes")]
        public List<PermissionType> PermissionTypes { get; private set; }

    }
}
