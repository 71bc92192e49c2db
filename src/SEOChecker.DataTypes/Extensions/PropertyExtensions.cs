/*
 * Finds the node owning a property value with a SQL join from that property data row, by its id,
 * to its content version, then converts the returned nodeId to int.
 */
using Umbraco.Core.Models;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;

namespace SEOChecker.DataTypes.Extensions
{
    public static class PropertyExtensions
    {
        public static int GetNodeId(this Property property)
        {
            return ContextHelper.DataBase.ExecuteScalar<object>("SELECT umbracoContentVersion.nodeId FROM umbracoPropertyData Inner Join umbracoContentVersion on umbracoPropertyData.versionId = umbracoContentVersion.id where umbracoPropertyData.id = @0 ", property.Id).ToInt();
        }
    }
}
