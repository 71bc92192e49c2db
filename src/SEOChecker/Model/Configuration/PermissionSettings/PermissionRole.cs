/*
 * One JSON entry stating whether a role has access for a given permission type.
 */
using Newtonsoft.Json;

namespace SEOChecker.Model.Configuration.PermissionSettings
{
    public class PermissionRole
    {
        [JsonProperty("permissionType")]
        public string PermissionType { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("hasAccess")]
        public bool HasAccess { get; set; }
    }
}
