/*
 * Returns a DTO type's NPoco TableName value, or the class name when the attribute is absent.
 */
using System;
using NPoco;
using Umbraco.Core;

namespace SEOChecker.Core.Helpers
{
    public static class DTOHelper
    {
        public static string GetTableName(Type dtoType)
        {
            var attr = dtoType.FirstAttribute<TableNameAttribute>();
            return attr == null ? dtoType.Name : attr.Value;
        }
    }
}
