/*
 * Turns a bare editor view name into a path under the Umbraco folder, e.g. "textbox" becomes
 * {UmbracoFolder}/Views/propertyeditors/textbox/textbox.html; values ending in html come back
 * unchanged.
 */
namespace SEOChecker.UI.TypeExtensions
{
    using SEOChecker.Core.Config;
    using SEOChecker.Core.Extensions;

    internal static class ViewExtensions
    {
        public static string EnsureViewPluginsPath(this string view)
        {
            if (view.AsString().EndsWith("html"))
            {
                return view;
            }

            return $"{Configuration.UmbracoFolder}/Views/propertyeditors/{view}/{view}.html";
        }
    }
}
