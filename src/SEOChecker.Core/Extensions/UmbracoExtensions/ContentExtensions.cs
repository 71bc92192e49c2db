/*
 * Finds the template assigned to a content item through the file service, giving null, and so a
 * null alias, when the item has no template id.
 */
using System.Web;
using Umbraco.Core.Models;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class ContentExtensions
    {
        public static string GetTemplateAlias(this IContent content)
        {
            return content.GetTemplate()?.Alias;
        }

        public static ITemplate GetTemplate(this IContent content)
        {
            if (content.TemplateId.HasValue == false)
            {
                return null;
            }
            return ContextHelper.Services.FileService.GetTemplate(content.TemplateId.Value);
        }
    }
}
