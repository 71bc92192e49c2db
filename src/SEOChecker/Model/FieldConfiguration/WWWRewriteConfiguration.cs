/*
 * Builds the www rewrite options for the current request, offering only the choices that the
 * request URL allows. Id 0 is added when UrlHelper reports the URL can be redirected to a non-www
 * form, and id 1 when it can go to a www form. Id 2, ignore, is always added last, so the list
 * holds one to three items.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Definition;
using System.Web;

namespace SEOChecker.Model.FieldConfiguration
{
    public class WWWRewriteConfiguration : IFieldConfiguration
    {
        public object GetConfig()
        {
            // This reads HttpContext.Current, so it needs an active web request; outside one,
            // Current is null and the call throws. OriginalString keeps the URL as it was
            // received.
            var requestUri = HttpContext.Current.Request.Url.OriginalString;

            var items = new FieldConfigurationItems();

            if (UrlHelper.CanRedirectToNonWWWUrl(requestUri))
            {
                items.Items.Add(new FieldConfigurationItem
                {
                    Id = "0",
                    Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteWWWOptionFalse")
                });
            }

            if (UrlHelper.CanRedirectToWWWUrl(requestUri))
            {
                items.Items.Add(new FieldConfigurationItem
                {
                    Id = "1",
                    Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteWWWOptionTrue")
                });
            }

            items.Items.Add(new FieldConfigurationItem
            {
                Id = "2",
                Value = TranslationHelper.Localize("seoCheckerConfigSettings/rewriteWWWOptionIgnore")
            });

            return items;
        }
    }
}
