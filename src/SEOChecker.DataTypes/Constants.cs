/*
 * Compile-time string constants for the SEO Checker plugin. They cover the property group and
 * plugin names, a shared stylesheet path, and, for each editor (SEO, social, redirects, XML
 * sitemap, meta robots), its alias, icon, display name, value type and App_Plugins view and
 * controller paths. Nested static classes group the values by editor. PreValueEditor holds the
 * views for the configuration fields and the keys their settings are stored under. Because these
 * are const, their values are compiled into any assembly that uses them, so changing one means
 * rebuilding those assemblies too.
 */
using Umbraco.Core;

namespace SEOChecker.DataTypes
{
    public static class Constants
    {
        public const string PropertyGroupName = "SEO";
        public const string PluginName = "SEOChecker";
        /// <summary>
        /// Root-relative path starting with "/", unlike the "~/" app-relative paths used for the
        /// configuration field views below.
        /// </summary>
        public const string PropertyEditorCss = "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css";
        
        public static class Directives
        {
            //Directives
            public const string ValShowError = "/App_Plugins/SEOChecker/directives/valShowError.js";
        }

        public static class SEOCheckerDataType
        {
            public const string Alias = "SEOChecker";
            public const string Icon = "icon-layout";
            public const string Name = "SEO Checker";
            public const string ValueType = "TEXT";
            public const string EditorView = "/App_Plugins/SEOChecker/datatypes/SEOChecker/seoCheckerPropertyEditor.html";
            public const string Controller = "/App_Plugins/SEOChecker/datatypes/SEOChecker/seoCheckerPropertyEditorController.js";

            /// <summary>
            /// The three view paths start with "~/" and so are app-relative; the constants after
            /// them are keys, not paths.
            /// </summary>
            public static class PreValueEditor
            {
                //View
                public const string PropertySelectorView = "~/App_Plugins/SEOChecker/fields/propertydropdown.html";
                public const string ImagePropertySelectorView = "~/App_Plugins/SEOChecker/fields/imagepropertydropdown.html";
                public const string AutovalidationView = "~/App_Plugins/SEOChecker/fields/autovalidationoptions.html";

                //Settings
                public const string SEOCheckerPreValuePropertyKey = "SEOCheckerPreValueProperty";

                public const string SEOCheckerReadOnlyKey = "SEOCheckerReadOnly";

                /// <summary>
                /// These setting keys are camelCase, while the two keys above use the "SEOChecker"
                /// prefix in PascalCase.
                /// </summary>
                public const string SEOCheckerShowTitle = "showTitle";
                public const string SEOCheckerShowKeywords = "showKeywords";
                public const string SEOCheckerShowDescription = "showDescription";

                public const string SEOCheckerMaxTitleLength = "maxTitleLength";
                public const string SEOCheckerMaxDescriptionLength = "maxDescriptionLength";
                public const string SEOCheckerMinDescriptionLength = "minDescriptionLength";

                public const string SEOCheckerKeywordSelectionTool = "keywordSelectionTool";

                public const string SEOCheckerTitleCharCountSuffix = "titleCharCountSuffix";
                public const string SEOCheckerDescriptionCharCountSuffix = "descriptionCharCountSuffix";
            }
        }

        public static class SEOCheckerSocialPropertyEditor
        {
            public const string Alias = "SEOChecker.SEOCheckerSocialPropertyEditor";
            public const string Icon = "icon-thumb-up";
            public const string Name = "SEO Checker Social";
            public const string ValueType = "TEXT";
            public const string EditorView = "/App_Plugins/SEOChecker/datatypes/social/seocheckersocialpropertyeditor.html";
            public const string Controller = "/App_Plugins/SEOChecker/datatypes/social/seocheckersocialpropertyeditor.controller.js";
        }

        /// <summary>
        /// Redirects declares no ValueType constant, unlike the other editor groups.
        /// </summary>
        public static class Redirects
        {
            public const string Alias = "SEOChecker.Redirects";
            public const string Icon = "icon-trafic";
            public const string Name = "SEO Checker Redirects";
            public const string EditorView = "/App_Plugins/SEOChecker/datatypes/Redirects/redirectseditor.html";
            public const string Controller = "/App_Plugins/SEOChecker/datatypes/Redirects/redirectsController.js";
        }

        /// <summary>
        /// XMLSitemap and RobotsTxt declare only a view and no Controller script.
        /// </summary>
        public static class XMLSitemap
        {
            public const string Alias = "SEOChecker.XMLSitemap";
            public const string Icon = "icon-filter-arrows";
            public const string Name = "SEO Checker XMLSitemap";
            public const string ValueType = "TEXT";
            public const string EditorView = "/App_Plugins/SEOChecker/datatypes/XMLSitemapEditor/xmlsitemapeditor.html";
        }

        public static class RobotsTxt
        {
            public const string Alias = "SEOChecker.RobotsTxt";
            public const string Icon = "icon-equalizer";
            public const string Name = "SEO Checker Meta Robots";
            public const string ValueType = "TEXT";
            public const string EditorView = "/App_Plugins/SEOChecker/datatypes/RobotsTxtEditor/robotstxteditor.html";
        }
    }
}
