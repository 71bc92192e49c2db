/*
 * Finds the content type declaring a property type by loading every content type and returning the
 * first whose property types include that id, or null.
 */
using System.Linq;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using Umbraco.Core.Models;

namespace SEOChecker.DataTypes.Extensions
{
    public static class PropertyTypeExtensions
    {
        public static IContentType GetContentType(this PropertyType propertyType)
        {
           return ContextHelper.Services.ContentTypeService.GetAll().FirstOrDefault(contentType => contentType.GetAllPropertyTypes().Any(pt => pt.Id == propertyType.Id));
        }
    }
}
