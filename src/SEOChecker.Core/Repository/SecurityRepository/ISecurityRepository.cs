/*
 * Declares permission-type checks, optionally for a given Umbraco IUser or IUserGroup, plus a
 * user-group listing that can leave out admins.
 */
using System.Collections.Generic;
using Umbraco.Core.Models.Membership;

namespace SEOChecker.Core.Repository.SecurityRepository
{
    public interface ISecurityRepository
    {
        bool HasAccess(string permissionType);
        bool HasAccess(string permissionType, IUser user);
        bool HasAccess(string permissionType, IUserGroup userType);
        List<IUserGroup> GetAvailableRoles(bool excludeAdmin);
    }
}
