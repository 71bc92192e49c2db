/*
 * Registers a dashboard in the "seochecker" section that loads an HTML view from the plugin folder
 * and sets no access rules.
 */
using System;
using Umbraco.Core.Composing;
using Umbraco.Core.Dashboards;

namespace SEOChecker.Core.Trees
{
    [Weight(10)]
    public class RedirectUrlDashboard : IDashboard
    {
        public string Alias => "seoCheckerDashboard";

        public string[] Sections => new[] { "seochecker" };

        public string View => "/app_plugins/seochecker/dashboard/seocheckerdashboard.html";

        public IAccessRule[] AccessRules => Array.Empty<IAccessRule>();
    }
}
