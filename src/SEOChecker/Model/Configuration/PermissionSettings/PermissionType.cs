/*
 * A named permission and its per-role entries, serialized as name and roles. Roles starts as an
 * empty list, so it is not null on a new instance.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SEOChecker.Model.Configuration.PermissionSettings
{
    public class PermissionType
    {
        public PermissionType()
        {
            Roles = new List<PermissionRole>();
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("roles")]
        public List<PermissionRole> Roles { get; set; }
    }
}
