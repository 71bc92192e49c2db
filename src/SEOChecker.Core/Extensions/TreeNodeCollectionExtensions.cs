/*
 * Adds the node only when the SecurityRepository singleton grants access for at least one given
 * permission type. With no types given, the node is never added.
 */
using System.Linq;
using SEOChecker.Core.Repository.SecurityRepository;
using Umbraco.Web.Models.Trees;

namespace SEOChecker.Core.Extensions
{
    public static class TreeNodeCollectionExtensions
    {
        public static void AddWhenUserHasPermission(this TreeNodeCollection collection, TreeNode node,
            params string[] permissionType)
        {
            if(permissionType.Any(pt => SingleTon<SecurityRepository>.Instance.HasAccess(pt)))
            {
                collection.Add(node);
            }
        }
    }
}
