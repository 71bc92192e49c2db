using System.Collections.Generic;
using System.Xml.Serialization;

namespace SEOChecker.Core.Config
{
    /// <summary>
    /// Holds the permission names granted to one role alias.
    /// </summary>
    public class PermissionRoleConfig
    {
        private List<string> _permissions;
        /// <summary>
        /// Gets or sets the role alias 
        /// </summary>
        public string Role { get; set; }
        /// <summary>
        /// Gets or sets the permissions set on the role alias 
        /// </summary>
        public List<string> Permissions { get => _permissions ?? (_permissions = new List<string>()); internal set => _permissions = value; }

    }
}
