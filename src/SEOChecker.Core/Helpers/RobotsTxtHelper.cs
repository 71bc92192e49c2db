/*
 * Builds the default robots.txt text and fills in its scheme and host tokens when it is served.
 * GetDefaultBody adds a Sitemap line with the token template only when the XML sitemap is enabled.
 * RenderRobotsFile replaces those tokens with the request's values.
 */
using SEOChecker.Core.Config;
using System.Text;


namespace SEOChecker.Core.Helpers
{
    public class RobotsTxtHelper
    {
        public static string GetDefaultBody()
        {
            var defaultSb = new StringBuilder();
            defaultSb.AppendLine("# SEO Checker for Umbraco ");

            if (Configuration.XmlSiteMap.Enabled) {
                defaultSb.Append("Sitemap: ");
                defaultSb.AppendLine(GetDefaultSitemapEntry());
            }

            defaultSb.AppendLine("User-Agent: *");
            defaultSb.AppendLine("Allow: /DependencyHandler.axd");
            defaultSb.AppendLine("Disallow: /aspnet_client/");
            defaultSb.AppendLine("Disallow: /bin/");
            defaultSb.AppendLine("Disallow: /config/");
            defaultSb.AppendLine("Disallow: /umbraco/");
            defaultSb.AppendLine("Disallow: /umbraco_client/");
            defaultSb.AppendLine("Disallow: /usercontrols/");
            
            // Append is used rather than AppendLine, so the body ends without a trailing line
            // break.
            defaultSb.Append("Disallow: /*.axd");
             

            return defaultSb.ToString();
        }

        public static string GetDefaultSitemapEntry()
        {
            // The tokens are left in place here; RenderRobotsFile substitutes them for each
            // request.
            return "{HTTP_SCHEME}://{HTTP_HOST}/sitemap.xml";
        }

        public static string RenderRobotsFile(string robotsContent, string host, string scheme)
        {
            robotsContent = robotsContent.Replace("{HTTP_SCHEME}", scheme);
            robotsContent = robotsContent.Replace("{HTTP_HOST}", host);
            
            return robotsContent;
        }

     
    }
}
