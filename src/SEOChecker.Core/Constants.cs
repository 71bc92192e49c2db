/*
 * Central string and number constants shared across the package: HTTP item keys, icon names, bulk
 * action identifiers, property aliases, status codes, bot user agents, validation limits and more.
 * Nearly every member is a const or static field with no behaviour. The exceptions are
 * ValidationErrorCategories, whose values are localized through TranslationHelper once, no later
 * than their first use, and ObjectTypeIds, which parses two Guids. Several groups use static
 * string fields instead of const, so they can be assigned at runtime and cannot be used in switch
 * labels or attributes.
 */
using System;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Core
{
    public static class Constants
    {
        /// <summary>
        /// This is a public compile-time constant, so assemblies that reference it embed its value
        /// when they are built.
        /// </summary>
        public const string CurrentVersion = "2.0";

        /// <summary>
        /// These are plain static fields rather than const: they are read at runtime, can be
        /// reassigned, and cannot appear in case labels.
        /// </summary>
        public static class HttpItems
        {
            public static string SEONotFoundPageId = "SEONotFoundPageId";
            public static string UmbracoFoundPageId = "pageID";
        }
        /// <summary>
        /// Unlike its siblings, this nested class is not static, so it can be instantiated even
        /// though it holds only constants.
        /// </summary>
        public class Icons
        {
            public const string FolderIcon = "icon-folder";
            public const string CalendarIcon = "icon-calendar";
            public const string Magnifier = "icon-search";
            public const string ValidationQueueIcon = "icon-documents";
            public const string LinkManagementIcon = "icon-link";
            public const string SettingsIcon = "icon-settings";
            public const string EmailIcon = "icon-message";
            public const string ValidationErrorIcon = "icon-document-dashed-line";
            public const string SiteConfigurationErrorIcon = "icon-application-error";
            public const string BrokenLinkErrorIcon = "icon-link";
            public const string IgnoreListIcon = "icon-inbox";
            public const string DomainIcon = "icon-home";
            public const string DocumentTypeSettingsIcon = "icon-item-arrangement";
            public const string Edit = "icon-edit";                        
            public const string Lock = "icon-lock";
            /// <summary>
            /// From here on, the values lack the icon- prefix that every entry above carries.
            /// </summary>
            public const string ScheduleActionIcon = "calendar";
            public const string RobotsActionIcon = "wand";
            public const string ImportActionIcon = "arrow-up";
            public const string ExportActionIcon = "arrow-down";
        }

        /// <summary>
        /// Each value is a display string looked up by key through TranslationHelper.Localize.
        /// Because the fields are static readonly, the text is computed once for the application
        /// and is not looked up again per request or per user.
        /// </summary>
        public static class ValidationErrorCategories
        {
            public static readonly string HeadingIssues = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryHeadings");
            public static readonly string BrokenLinks = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryBrokenLinks");
            public static readonly string MediaIssues = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryBrokenMedia");
            public static readonly string MetaData = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryMetadata");
            public static readonly string Content = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryContent");
            public static readonly string Google = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryGoogle");
            public static readonly string Markup = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryMarkup");
            public static readonly string General = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryGeneral");
            public static readonly string SEOCheckerConfiguration = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategorySEOCheckerConfiguration");
            public static readonly string RewriteConfiguration = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryRewriteConfiguration");
            public static readonly string KeywordIssues =  TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryKeyword");
            public static readonly string LicenseIssues =  TranslationHelper.Localize("seoCheckerValidationCategories/validationCategoryLicense");
            public static readonly string Social = TranslationHelper.Localize("seoCheckerValidationCategories/validationCategorySocial");
        }

        public static class ObjectTypeIds
        {
            /// <summary>
            /// These Guids are parsed when the class is initialised; a malformed literal would
            /// throw TypeInitializationException on the first use of the class.
            /// </summary>
            public static readonly Guid Content = new Guid("c66ba18e-eaf3-4cff-8a22-41b16d66a972");
            public static readonly Guid Media = new Guid("b796f64c-1f99-4ffb-b886-4bf4bc011a9c");
        }
        
        /// <summary>
        /// HTTP method names passed to Request.ParseUrl, as ValidationqueueComponent does with Get.
        /// </summary>
        public static class HTTPRequest
        {
            public static string Head = "HEAD";
            public static string Get = "GET";
        }

        public static class UmbracoDataProviders
        {
            public static string MySql = "MySql";
            public static string SqlServer = "SqlServer";
        }

        public static class Overviews
        {
            public static class LinkOverview
            {
                /// <summary>
                /// Column names for the link overview data. DocumentId maps to DocumentID, so the
                /// case of the member name and its value differ.
                /// </summary>
                public static class DataColumns
                {
                    public static string DocumentId = "DocumentID";
                    public static string NotFoundId = "NotFoundId";
                    public static string ContentType = "ContentType";
                    public static string Url = "Url";
                    public static string RedirectUrl = "RedirectUrl";
                    public static string LastReferer = "LastReferer";
                    public static string TimesAccessed = "TimesAccessed";
                    public static string LastTimeAccessed = "LastTimeAccessed";
                }
            }
        }

        public static class ASPNet
        {
            /// <summary>
            /// __EVENTTARGET is the ASP.NET WebForms postback form field that names the control
            /// which raised the postback.
            /// </summary>
            public const string EventTarget = "__EVENTTARGET";
                                    
            public const string BulkActionControl = "seochecker-bulkactioncontrol";
            
        }
        public static class BulkActionIcons
        {
            public const string IgnoreIcon = "icon-delete-key";
            public const string DeleteIcon = "icon-delete";
            public const string RevalidateIcon = "icon-refresh";
            public const string LinkIcon = "icon-link";
        }

        /// <summary>
        /// Each value is spelled exactly like its member name.
        /// </summary>
        public static class BulkActions
        {
            public const string DeleteValidationIssuesAction = "DeleteValidationIssuesAction";
            public const string IgnoreValidationIssuesAction = "IgnoreValidationIssuesAction";
            public const string RevalidateValidationIssuesAction = "RevalidateValidationIssuesAction";

            public const string DeleteInboundLinkIssuesAction = "DeleteInboundLinkIssuesAction";
            public const string IgnoreInboundLinkIssuesAction = "IgnoreInboundLinkIssuesAction";
            public const string RedirectInboundLinkIssuesAction = "RedirectInboundLinkIssuesAction";

            public const string IgnoreConfigurationsIssuesAction = "IgnoreConfigurationsIssuesAction";

            public const string RemoveIgnoredConfigurationsIssuesAction = "RemoveIgnoredConfigurationsIssuesAction";
            public const string RemoveIgnoredInboundLinkIssuesAction = "RemoveIgnoredInboundLinkIssuesAction";
            public const string RemoveIgnoredValidationIssuesAction = "RemoveIgnoredValidationIssuesAction";
            
            public static class Dialogs
            {
                public const string DeleteActionDialog = "bulkdelete.aspx";
            }
        }

        public static class CSSFile
        {
            public const string SEOChecker = "seochecker.css";
        }
        public static class Emails
        {
            public const string ScheduledTask = "scheduledtask"; 
            public const string Notifcation = "notification"; 
        }
        public static class FileExtensions
        {
            public const string ASPXExtension = ".aspx";
            public const string XLSXExtension = ".xlsx";
            public const string XLSExtension = ".xls";
            public const string CSVExtension = ".csv";
            public const string TXTExtension = ".txt";
        }

        public static class FileLocations
        {
            /// <summary>
            /// These are app-relative paths starting with ~/, so they must be resolved, for example
            /// with Server.MapPath, before use as file system paths.
            /// </summary>
            public const string SeoCheckerTempFolder = "~/app_data/temp/seoChecker/";
            public const string SeoCheckerEmailViewsFolder = "~/app_plugins/seochecker/mailtemplates/";
            
        }

        public static class FixedPropertyNames
        {
            public const string UmbracoNodeName = "@nodeName";
            public const string UmbracoUrlName = "umbracoUrlName";
            public const string UmbracoNaviHide = "umbracoNavihide";
            public const string UmbracoFileName = "umbracoFile";
            public const string SEOCanonicalUrl = "seoCanonicalUrl";
            public const string SEOXmlSiteMapHide = "seoXmlSiteMapHide";
            public const string SEOExcludeValidation = "seoExcludeValidation";
            public const string SEOForceHTTPS = "seoForceHTTPS";            
        }
        /// <summary>
        /// These match System.Net.HttpStatusCode values: 200 OK, 404 Not Found, 410 Gone, 301 Moved
        /// Permanently and 302 Found. Comparing against them is the same as the (int) casts used in
        /// UrlRedirectComponent.
        /// </summary>
        public static class HTTPStatusCodes
        {
            public const int Ok = 200;
            public const int NotFound = 404;
            public const int Deleted = 410;
            public const int PermanentRedirect = 301;
            public const int TempRedirect = 302;
        }

        /// <summary>
        /// The values do not always match the member names; for example, BodyTextKeywordValidator
        /// holds BodyTextFocusKeywordNotFound. Refer to these by constant, not by spelling out the
        /// name.
        /// </summary>
        public static class KeywordValidationAlias
        {
            public const string BodyTextKeywordValidator = "BodyTextFocusKeywordNotFound";
            public const string FocusKeywordExistsValidator = "FocusKeywordNotSpecified";
            public const string H1KeywordValidator = "H1KeywordFocusKeywordNotFound";
            public const string MetaDescriptionKeywordValidator = "MetaDescriptionKeywordValidator";
            public const string SEOTitleFocusKeywordValidator = "SEOTitleFocusKeywordValidator";
            public const string UrlKeywordValidator = "UrlKeywordValidator";
            
            public const string EmptyH1ValidatorAlias = "H1Empty";
            public const string MissingH1ValidatorAlias = "MissingH1TagValidator";            
            public const string EmptyTitleValidatorAlias = "EmptyTitle";
            public const string MissingTitleValidatorAlias = "MissingPageTitleTag";
            public const string EmptyDescriptionTagAlias = "EmptyDescriptionTag";
            public const string MissingDescriptionTagAlias = "MissingDescriptionTag";
        }

        public static class LanguageFileAreas 
        {
            public const string Sections = "sections";
            public const string Actions = "actions";
        }

        /// <summary>
        /// Using any member produces an obsolete warning at build time, not an error, because the
        /// attribute's error flag is not set.
        /// </summary>
        [Obsolete("Delete when aspx files are gone")]
        public static class LegacyIcons
        {
            public const string QuickwinIcon = "light-bulb.png";
            public const string ValidationErrorIcon = "blue-document-text.png";
            public const string SiteConfigurationErrorIcon = "server-pencil.png";
            public const string BrokenLinkErrorIcon = "chain-exclamation.png";
            public const string LinkManagementIcon = "chain-pencil.png";
            
            public const string ConfigurationIcon = "table-pencil.png";
            
            public const string GlobalIgnoreListIcon = "table_multiple.png";

            public const string ValidationQueueIcon = "documents-stack.png";
            public const string SettingsIcon = "application-pencil.png";

            public const string Magnifier = "magnifier-zoom.png";

            public const string IgnoreListIcon = "inbox-arrow.png";

            public const string DocumentTypeSettingsIcon = @"../umbraco/settingDatatype.gif";
            public const string CalendarIcon = "calendar.png";
            public const string CalendarEditIcon = "calendar-pencil.png";
            public const string MultipleEmailIcon = "mails.png";

            public const string EmailIcon = "mail.png";
            public const string EmailEditIcon = "mail-pencil.png";
            
            public const string DomainIcon = "home.png";
            public const string DomainEditIcon = "home-edit.png";
            /// <summary>
            /// From here on, the values are root-relative paths under /images, whereas the entries
            /// above are bare file names or a relative path.
            /// </summary>
            public const string ArrowUp = "/images/content/arrow-up.png";
            public const string ArrowDown = "/images/content/arrow-down.png";
            public const string EditLinkIcon = "/images/actions/chain-edit.png";
            public const string SaveIcon = "/images/editor/save.gif";
            public const string SeparatorIcon = "/images/editor/separator.gif";

            public const string ScheduleActionIcon = "/images/tree/calendar.png";
            public const string RobotsActionIcon = "/images/tree/robot.png";
            public const string ImportActionIcon = "/images/tree/chain-arrow.png";
            public const string ExportActionIcon = "/images/tree/document-excel.png";
        }

        public static class Messages
        {
            /// <summary>
            /// The message contains anchor markup, so it must be written out unencoded to appear as
            /// links; encoding it would show the tags as text.
            /// </summary>
            public const string TrialModeMessage = "Thank you for trying SEO Checker! You are currently running in trial mode which means SEO Checker will only work on localhost and automatic, or bulk checking of pages is disabled. <a href=\"/umbraco#/seochecker\">Install a license</a>, or <a href=\"http://vendor.example/seo-checker\" target=\"_blank\">buy a license</a> today to unlock all the features.";
        }

        public static class Paging
        {
            /// <summary>
            /// A fixed page size: 120 records fill three pages, and the last page holds 20.
            /// </summary>
            public const int RecordsPerPage = 50;
        }

        /// <summary>
        /// PermissionsConfig.SetDefaults grants Issues to writer, and RedirectManagement,
        /// Validation and Ignorelist to editor, along with the literal notifications, which has no
        /// constant here. Settings and PermissionSettings are in neither default.
        /// </summary>
        public static class PermissionTypes
        {
            public const string Validation = "validation";
            public const string Ignorelist = "ignorelist";
            public const string Settings = "settings";
            public const string RedirectManagement = "redirectmanagement";
            public const string Issues = "issues";

            public const string PermissionSettings = "permissionSettings";
        }

        /// <summary>
        /// The main SEOChecker alias has no prefix, while the other package aliases begin with
        /// SEOChecker.; Umbraco.Textbox is Umbraco's built-in text box alias.
        /// </summary>
        public static class PropertyEditorAliasses
        {
            public const string SEOCheckerPropertyEditorAlias = "SEOChecker";
            public const string SEOCheckerSocialPropertyEditorAlias = "SEOChecker.SEOCheckerSocialPropertyEditor";
            public const string SEOCheckerRobotsPropertyEditorAlias = "SEOChecker.RobotsTxt";
            public const string SEOCheckerXmlSitemapPropertyEditorAlias = "SEOChecker.XMLSitemap";
            public const string UmbracoTextPropertyEditorAlias = "Umbraco.Textbox";
        }

        public static class Scheduler
        {
            public static class ExecuteEvery
            {
                public const string Week = "week";
                public const string Day = "day";
            }
        }

        /// <summary>
        /// * stands for every agent, as in robots.txt. The three values ending in /1.0 are the
        /// package's own user-agent strings.
        /// </summary>
        public static class SearchEngineBots
        {
            public const string All = "*";
            public const string GoogleBot = "Googlebot";
            public const string SeoCheckerBot = "SEO-Checker-bot/1.0";
            public const string SeoCheckerDocumentValidatorBot = "SEO-Checker-DocumentValidator/1.0";
            public const string SeoCheckerUrlValidatorBot = "SEO-Checker-UrlValidator/1.0";

        }

        
        public static class UrlScheme
        {
            public const string HTTP = "http";
            public const string HTTPS = "https";
        }

        public static class ValidationParameters
        {
            /// <summary>
            /// A meta title longer than 65 characters or a description shorter than 50 falls
            /// outside these limits. The description maximum lives in
            /// ValidationConfig.MetaDescriptionMaxLength, default 160, rather than here.
            /// </summary>
            public const int MaxMetaTitleLength = 65;
            public const int MinMetaDescriptionLength = 50;
        }

        public static class ValidationPatterns
        {
            public const string Email = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
        }

        public static class ValidationPrio
        {
            /// <summary>
            /// A lower number means a higher priority: sorting 1, 10 and 100 in ascending order
            /// puts High first.
            /// </summary>
            public const int High = 1;
            public const int Normal = 10;
            public const int Low = 100;
        }

        public static class XmlSiteMap
        {
            public const int MaxSitemapUrls = 10000; //Google limit
        }
    }
}
