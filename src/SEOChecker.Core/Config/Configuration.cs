/*
 * Loads, caches, edits and writes back the SEOChecker XML configuration file, and also exposes a
 * few appSettings values and one Umbraco setting. Each public section property follows the same
 * path: it looks in Caching under its own key, and on a miss it calls a Get*FromConfig reader.
 * That reader loads the whole file through GetConfig, parses one element into a settings object
 * and stores the result. The Update methods edit the cached lists in place under _lock and put
 * them back into the cache, but nothing reaches disk until Save. Save rebuilds the entire document
 * from the properties through ToXml and the Append* builders. Each section is written by one
 * method and parsed by another, so element and attribute names must match on both sides.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Licensing;
using SEOChecker.Core.Repository.Definition;
using IOHelper = SEOChecker.Core.Helpers.IO;

namespace SEOChecker.Core.Config
{
    /// <summary>
    /// Static state shared by the whole application: callers receive the cached section objects
    /// themselves, so mutating a returned list or object changes what every later caller reads
    /// until that cache entry is replaced.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Evaluated once, when the class is first used, so a later change to the
        /// seoChecker.ConfigFile app setting is not picked up by this field.
        /// </summary>
        public static readonly string ConfigFileName = GetConfigFileLocation();
        /// <summary>
        /// Read only by IsMVCMode; it is a virtual path and is mapped to a physical file before
        /// loading.
        /// </summary>
        public static readonly string UmbracoSettingsFileName = "~/config/umbracosettings.config";
        /// <summary>
        /// Cache keys, one per configuration section; each property getter stores and looks up its
        /// parsed section under its own key.
        /// </summary>
        private const string RobotsTxtKey = "SEOChecker.RobotTxtConfig";
        private const string VersionConfig = "SEOChecker.Version";
        private const string TriggerKey = "SEOChecker.TriggerConfig";
        private const string SocialKey = "SEOChecker.TwitterAccountConfig";
        private const string UrlRewriteKey = "SEOChecker.UrlRewriteConfig";
        private const string ValidationConfigKey = "SEOChecker.ValidationConfig";
        private const string DocumentTypeConfigurationKey = "SEOChecker.DocumentTypeConfiguration";
        private const string EmailConfigKey = "SEOChecker.EmailConfig";
        private const string RootNodeConfigKey = "SEOChecker.RootNodeConfig";
        private const string XmlSitemapKey = "SEOChecker.XmlSiteMap";
        private const string RedirectConfigKey = "SEOChecker.RedirectConfig";
        private const string SecurityConfigKey = "SEOChecker.SecurityConfig";

        /// <summary>
        /// Null until MVCMode is first read, then holds the computed answer for the life of the
        /// process; it is kept outside Caching, so cache clears do not reset it.
        /// </summary>
        private static bool? _mvcMode;
        /// <summary>
        /// Guards the list loads in the list properties and the in-place list edits in the Update
        /// methods.
        /// </summary>
        private static readonly object _lock = new object();


        /// <summary>
        /// Returns the stored settings for a root node, or a fresh RootNodeConfig carrying only the
        /// id when none exists. That fresh object is not added to the list; pass it to
        /// UpdateRootNodeConfig to keep changes.
        /// </summary>
        public static RootNodeConfig GetRootNodeById(int id)
        {
            // SingleOrDefault throws if two entries share an id; UpdateRootNodeConfig removes
            // every entry with the same id before adding, which keeps ids unique.
            var result = RootNodeConfiguration.SingleOrDefault(c => c.RootNodeId == id) ?? new RootNodeConfig {RootNodeId = id};
            return result;
        }

        /// <summary>
        /// Never returns null: when neither the type nor any of its compositions has settings, the
        /// caller gets an empty DocumentTypeConfig.
        /// </summary>
        public static DocumentTypeConfig GetDocumentTypeByAlias(string alias)
        {
            return GetDocumentTypeByAlias(alias, alias) ?? new DocumentTypeConfig();
        }

        /// <summary>
        /// Resolves settings for a document type, falling back to the settings of the types it is
        /// composed of. It returns null only when no type in the composition tree has an entry.
        /// </summary>
        private static DocumentTypeConfig GetDocumentTypeByAlias(string alias, string doctypeAlias)
        {
            // The alias match ignores case, so "HomePage" in the file matches a request for
            // "homepage".
            var result = DocumentTypeConfiguration.SingleOrDefault(d => d.DocumentTypeAlias.Equals(doctypeAlias, StringComparison.CurrentCultureIgnoreCase));
            if (result != null)
            {
                return result;
            }
            // Only reached when the alias itself has no entry. For example, if "blogPost" has no
            // settings and its compositions are "seoBase" and "pageBase", then "seoBase" is
            // checked first, including its own compositions.
            var contentType = SingleTon<DefinitionFactory>.Instance.Single(doctypeAlias);
            if (contentType.Compositions != null && contentType.Compositions.Any())
            {
                // Depth-first and in list order: the first composition, or nested composition,
                // that has settings wins, and later compositions are not examined.
                foreach (var composition in contentType.Compositions)
                {
                    var doctypeResult = GetDocumentTypeByAlias(alias, composition);
                    if (doctypeResult != null)
                    {
                        return doctypeResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The setter must run before Save, because ToXml writes the version attribute by reading
        /// the Version property.
        /// </summary>
        internal static void SetPackageVersion(string version)
        {
            Version = version;
            Save();
        }

        /// <summary>
        /// Unlike UpdateEmailConfig, this lookup compares aliases with case-sensitive ==; it
        /// returns null when nothing matches.
        /// </summary>
        public static EmailConfiguration GetEmailConfigByAlias(string alias)
        {
            return EmailConfiguration.SingleOrDefault(e => e.Alias == alias);
        }

        /// <summary>
        /// Replaces or adds the settings for one document type in memory only; call Save to write
        /// the change to the file.
        /// </summary>
        public static void UpdateDocumentType(DocumentTypeConfig documentTypeConfig)
        {
            // The getter returns the cached list object itself, so the edits below change the list
            // that other readers see.
            var documentTypes = DocumentTypeConfiguration;
            lock (_lock)
            {
                // Every case-insensitive match is removed before the add, keeping at most one
                // entry per alias. For example, a new "HomePage" config replaces a stored
                // "homepage" one.
                documentTypes.RemoveAll(d => d.DocumentTypeAlias.Equals(documentTypeConfig.DocumentTypeAlias, StringComparison.CurrentCultureIgnoreCase));
                documentTypes.Add(documentTypeConfig);
            }

            // The edited list is put back after ClearCache, so the next DocumentTypeConfiguration
            // read returns it instead of reparsing the file.
            Caching.ClearCache();
            Caching.AddToCache(documentTypes, DocumentTypeConfigurationKey, ConfigFileName);
        }

        /// <summary>
        /// Same replace-then-add pattern as UpdateDocumentType, applied to email settings; the
        /// variable named documentTypes holds the email list. Removal ignores case, while
        /// GetEmailConfigByAlias does not.
        /// </summary>
        public static void UpdateEmailConfig(EmailConfiguration emailConfig)
        {
            var documentTypes = EmailConfiguration;
            lock (_lock)
            {
                documentTypes.RemoveAll(d => d.Alias.Equals(emailConfig.Alias, StringComparison.CurrentCultureIgnoreCase));
                documentTypes.Add(emailConfig);
            }

            Caching.ClearCache();
            Caching.AddToCache(documentTypes, EmailConfigKey, ConfigFileName);
        }

        /// <summary>
        /// Replaces any entry with the same RootNodeId and re-caches the list; the change stays in
        /// memory until Save.
        /// </summary>
        public static void UpdateRootNodeConfig(RootNodeConfig rootNodeConfig)
        {
            var rootNodeConfigurations = RootNodeConfiguration;
            lock (_lock)
            {
                rootNodeConfigurations.RemoveAll(r => r.RootNodeId == rootNodeConfig.RootNodeId);
                rootNodeConfigurations.Add(rootNodeConfig);
            }
            Caching.ClearCache();
            Caching.AddToCache(rootNodeConfigurations, RootNodeConfigKey, ConfigFileName);
        }

        /// <summary>
        /// Serializes every section from the current property values and then clears the cache, so
        /// later reads reparse the file that was just written.
        /// </summary>
        public static void Save()
        {
            var doc = ToXml();
            // Overwrites the whole file at the mapped physical path; any content ToXml does not
            // produce is not kept.
            doc.Save(IOHelper.MapPath(ConfigFileName));
            Caching.ClearCache();
        }

        /// <summary>
        /// Uses the seoChecker.ConfigFile app setting when it is non-blank; otherwise it uses
        /// SEOChecker.config inside IOHelper.ConfigFolder.
        /// </summary>
        public static string GetConfigFileLocation()
        {
            if (string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["seoChecker.ConfigFile"]))
            {
                // Concatenated with no separator added, so the result is only a valid path if
                // ConfigFolder ends with one.
                return string.Format("{0}SEOChecker.config", IOHelper.ConfigFolder);
            }
            return ConfigurationManager.AppSettings["seoChecker.ConfigFile"];
        }

        /// <summary>
        /// Loads the file afresh on every call. Each section reader calls it separately, so filling
        /// several cold cache entries parses the file several times.
        /// </summary>
        private static XDocument GetConfig()
        {

            return XDocument.Load(IOHelper.MapPath(ConfigFileName));
        }

        /// <summary>
        /// Rebuilds the document in a fixed order from the public properties. Any section not yet
        /// cached is first loaded from the existing file by its getter, so the file must be
        /// readable before it can be saved.
        /// </summary>
        private static XDocument ToXml()
        {
            return new XDocument(new XElement("SEOChecker", new XAttribute("version", Version),
                    new XElement("trigger", new XAttribute("triggerOnPublish", Triggers.TriggerOnPublish)),
                    new XElement("xmlSiteMap", new XAttribute("enabled", XmlSiteMap.Enabled), new XAttribute("excludeUmbracoNaviHide", XmlSiteMap.ExcludeUmbracoNaviHide)),
                    new XElement("robotsTxt", new XAttribute("enabled", RobotsTxt.Enabled)),
                    AppendUrlRewriting(),
                    AppendRedirectElement(),
                    AppendDocumentTypesElement(),
                    AppendPermissionsElement(),
                    AppendEmailsElement(),
                    AppendRootNodeSettingsElement(),
                    AppendValidationSettingsElement(),
                    AppendSocialSettings())
                );
        }

        /// <summary>
        /// The attribute names here must match those read back in GetRedirectFromConfig.
        /// </summary>
        private static XElement AppendRedirectElement()
        {
            var redirectElement = new XElement("redirectConfig");
            redirectElement.Add(new XAttribute("enabled", RedirectConfig.Enabled));
            redirectElement.Add(new XAttribute("storeDomain", RedirectConfig.StoreDomain));
            redirectElement.Add(new XAttribute("storeQueryString", RedirectConfig.StoreQueryString));
            redirectElement.Add(new XAttribute("forwardQuerystring", RedirectConfig.ForwardQuerystring));
            redirectElement.Add(new XAttribute("redirectWhenNodeExists", RedirectConfig.RedirectWhenNodeExists));
            // The property EnableUrlHistoryTracking is stored under the shorter name
            // "urlHistoryTracking".
            redirectElement.Add(new XAttribute("urlHistoryTracking", RedirectConfig.EnableUrlHistoryTracking));
            return redirectElement;
        }

        /// <summary>
        /// Writes one documentType element per cached entry, using the same child element names
        /// that GetDocumentTypesFromConfig reads.
        /// </summary>
        private static XElement AppendDocumentTypesElement()
        {
            var documentTypeElement = new XElement("documentTypeConfiguration");
            foreach (var documentTypeConfig in DocumentTypeConfiguration)
            {
                documentTypeElement.Add(new XElement("documentType",
                    new XElement("documentTypeAlias", documentTypeConfig.DocumentTypeAlias),
                    AppendDefaultProperties(documentTypeConfig.DefaultDocumentTitleProperties, "documentTitleProperties", "documentTitleProperty"),
                    AppendDefaultProperties(documentTypeConfig.DefaultDocumentDescriptionProperties, "documentDescriptionProperties", "documentDescriptionProperty"),
                    AppendDefaultProperties(documentTypeConfig.DefaultSocialImageProperties, "defaultSocialImageProperties", "defaultSocialImageProperty"),
                    new XElement("twittercardType", documentTypeConfig.DefaultTwitterCardType),
                    new XElement("openGraphTitleTemplate", documentTypeConfig.DocumentOpenGraphTemplate),
                    new XElement("twittercardTitleTemplate", documentTypeConfig.DefaultTwitterCardTemplate),
                    new XElement("documentTitleTemplate", documentTypeConfig.DocumentTitleTemplate),
                    new XElement("robotsTxtIndexOption", documentTypeConfig.RobotsTxtIndexOption),
                    new XElement("robotsTxtFollowOption", documentTypeConfig.RobotsTxtFollowOption),
                    new XElement("xmlSitemapDisabled", documentTypeConfig.XmlSitemapDisabled),
                    new XElement("xmlSitemapPrio", documentTypeConfig.XmlSitemapPrio),
                    new XElement("xmlSitemapChangeFrequency", documentTypeConfig.XmlSitemapChangeFrequency)));
            }

            return documentTypeElement;
        }

        /// <summary>
        /// Turns a list of property aliases into a wrapper element with one child per alias. For
        /// example, ["title","pageName"] with "documentTitleProperties"/"documentTitleProperty"
        /// gives two documentTitleProperty children. The list must be non-null, because foreach
        /// over null throws.
        /// </summary>
        private static XElement AppendDefaultProperties(List<string> configurationList, string rootnodeName, string collectionItemName)
        {
            var rootElement = new XElement(rootnodeName);
            foreach (var tolowercaseUrlProperty in configurationList)
            {
                rootElement.Add(new XElement(collectionItemName, tolowercaseUrlProperty));
            }
            return rootElement;
        }

        /// <summary>
        /// Writes one role element per configured role, with its permissions flattened into a
        /// single attribute.
        /// </summary>
        private static XElement AppendPermissionsElement()
        {
            var permissionsElement = new XElement("permissions");
            foreach (var v in PermissionsConfiguration.Permissions)
            {
                permissionsElement.Add(new XElement("role",
                    new XAttribute("name", v.Role),
                    new XAttribute("allowed", v.Permissions.ToCsv()))
                    );
            }
            return permissionsElement;
        }

        /// <summary>
        /// The Template property is stored under the element name "xslt", matching the reader.
        /// </summary>
        private static XElement AppendEmailsElement()
        {
            var emailConfigurationElement = new XElement("emailConfiguration");
            foreach (var v in EmailConfiguration)
            {
                emailConfigurationElement.Add(new XElement("email",
                    new XElement("alias", v.Alias),
                    new XElement("fromAddress", v.FromAddress),
                    new XElement("fromName", v.FromName),
                    new XElement("subject", v.Subject),
                    new XElement("xslt", v.Template)
                    ));
            }
            return emailConfigurationElement;
        }

        /// <summary>
        /// Writes each root node's id, canonical domain, robots.txt text and per-language not-found
        /// pages.
        /// </summary>
        private static XElement AppendRootNodeSettingsElement()
        {
            var redirectUrlSettingsElement = new XElement("rootNodeSettings");
            foreach (var source in RootNodeConfiguration)
            {
                var rootNodeElement = new XElement("rootNode",
                    new XElement("nodeId", source.RootNodeId),
                    new XElement("canonicalDomain", source.CanonicalDomain),
                    new XElement("robotsTxt", new XCData(source.RobotsTxt.AsString()))
                    );
                var notFoundConfigurationElement = new XElement("languages");
                // Entries with a NodeId of zero or below are dropped. For example, en-US → 1234
                // and nl-NL → 0 writes only the en-US language element, so unset languages
                // disappear from the file.
                foreach (var cfg in source.NotFoundConfig.Where(r => r.NodeId > 0))
                {
                    notFoundConfigurationElement.Add(new XElement("language",
                        new XAttribute("isoCode", cfg.CultureCode),
                        new XAttribute("nodeId", cfg.NodeId)));
                }

                rootNodeElement.Add(notFoundConfigurationElement);
                redirectUrlSettingsElement.Add(rootNodeElement);
            }

            return redirectUrlSettingsElement;
        }


        /// <summary>
        /// The two attribute names here are the ones GetValidationConfig reads.
        /// </summary>
        private static XElement AppendValidationSettingsElement()
        {
            return new XElement("validationConfig",
                        new XAttribute("validateAltAttributesOnTemplate", ValidationConfig.ValidateAltAttributesOnTemplate),
                        new XAttribute("metaDescriptionMaxLength", ValidationConfig.MetaDescriptionMaxLength));
        }

        /// <summary>
        /// The property UseTrailingslash is written under "useTrailingSlashProperty", which is the
        /// name GetUrlRewriteFromConfig reads.
        /// </summary>
        private static XElement AppendUrlRewriting()
        {
            return new XElement("urlRewrite",
                    new XAttribute("enableUrlRewriting", UrlRewrite.EnableUrlRewriting),
                    new XAttribute("forcewwwUrls", UrlRewrite.ForcewwwUrls),
                    new XAttribute("useTrailingSlashProperty", UrlRewrite.UseTrailingslash));
        }


        /// <summary>
        /// Stored as child elements rather than attributes, matching GetSocialSettingsFromConfig.
        /// </summary>
        private static XElement AppendSocialSettings()
        {
            var redirectUrlSettingsElement = new XElement("socialConfig");
            redirectUrlSettingsElement.Add(new XElement("enableFacebook", SocialSettings.FaceBookEnabled));
            redirectUrlSettingsElement.Add(new XElement("faceBookAppId", SocialSettings.FBAppId));
            redirectUrlSettingsElement.Add(new XElement("enableTwitter", SocialSettings.TwitterEnabled));
            redirectUrlSettingsElement.Add(new XElement("twitterAccount", SocialSettings.TwitterAccount));
            return redirectUrlSettingsElement;
        }

        /// <summary>
        /// Expects a trigger element to exist; the publish trigger can be on only for a non-trial
        /// license.
        /// </summary>
        private static Triggers GetTriggerFromConfig()
        {
            var triggerElement = GetConfig().SelectSingleNode("trigger");
            return new Triggers
            {
                TriggerOnPublish = !ProductLicense.Instance.IsTrial() && triggerElement.GetBooleanAttributeValue("triggerOnPublish")
            };
        }

        /// <summary>
        /// A missing socialConfig element yields a SocialConfig with its type defaults.
        /// </summary>
        private static SocialConfig GetSocialSettingsFromConfig()
        {
            var socialElement = GetConfig().SelectSingleNode("socialConfig");
            if (socialElement != null)
                return new SocialConfig()
                {
                    FaceBookEnabled = socialElement.SelectSingleValue("enableFacebook").ToBoolean(),
                    TwitterEnabled = socialElement.SelectSingleValue("enableTwitter").ToBoolean(),
                    FBAppId = socialElement.SelectSingleValue("faceBookAppId"),
                    TwitterAccount = socialElement.SelectSingleValue("twitterAccount")
                };
            return new SocialConfig();
        }

        /// <summary>
        /// Expects the urlRewrite element to exist. EnableUrlRewriting passes true to ToBoolean,
        /// while the other two values go through GetBooleanOption and so must hold valid
        /// BooleanEnum names.
        /// </summary>
        private static UrlRewriteConfig GetUrlRewriteFromConfig()
        {
            var urlRewriteElement = GetConfig().SelectSingleNode("urlRewrite");
            return new UrlRewriteConfig()
            {
                EnableUrlRewriting = urlRewriteElement.GetAttributeValue("enableUrlRewriting").ToBoolean(true),
                ForcewwwUrls = GetBooleanOption(urlRewriteElement.GetAttributeValue("forcewwwUrls")),
                UseTrailingslash = GetBooleanOption(urlRewriteElement.GetAttributeValue("useTrailingSlashProperty"))
            };
        }

        /// <summary>
        /// When the element exists, the maximum meta description length is read with 160 passed to
        /// ToInt. When the element is absent, only ValidateAltAttributesOnTemplate is set
        /// explicitly.
        /// </summary>
        private static ValidationConfig GetValidationConfig()
        {
            var validationConfigElement = GetConfig().SelectSingleNode("validationConfig");
            if (validationConfigElement != null)
                return new ValidationConfig()
                {
                    ValidateAltAttributesOnTemplate = validationConfigElement.GetBooleanAttributeValue("validateAltAttributesOnTemplate"),
                    MetaDescriptionMaxLength = validationConfigElement.GetAttributeValue("metaDescriptionMaxLength").ToInt(160)
                };
            return new ValidationConfig
            {
                ValidateAltAttributesOnTemplate = false
            };
        }

        /// <summary>
        /// Expects an xmlSiteMap element; both flags are read as boolean attributes.
        /// </summary>
        private static XmlSitemap GetXmlSitemapFromConfig()
        {
            var siteMapElement = GetConfig().SelectSingleNode("xmlSiteMap");
            return new XmlSitemap()
            {
                Enabled = siteMapElement.GetBooleanAttributeValue("enabled"),
                ExcludeUmbracoNaviHide = siteMapElement.GetBooleanAttributeValue("excludeUmbracoNaviHide")
            };
        }

        /// <summary>
        /// A missing robotsTxt element means the robots.txt feature is reported as disabled.
        /// </summary>
        private static RobotsTxt GetRobotsTxtFromConfig()
        {
            var robotsTextElement = GetConfig().SelectSingleNode("robotsTxt");
            if (robotsTextElement != null)
                return new RobotsTxt()
                {
                    Enabled = robotsTextElement.GetBooleanAttributeValue("enabled")
                };
            return new RobotsTxt()
            {
                Enabled = false
            };
        }

        /// <summary>
        /// When the element exists, only urlHistoryTracking and enabled are read with a true
        /// argument. When the element is missing, the fallback also turns ForwardQuerystring on
        /// while the two Store flags and RedirectWhenNodeExists stay off.
        /// </summary>
        private static RedirectConfig GetRedirectFromConfig()
        {
            var redirectElement = GetConfig().SelectSingleNode("redirectConfig");
            if (redirectElement != null)
                return new RedirectConfig()
                {
                    ForwardQuerystring = redirectElement.GetBooleanAttributeValue("forwardQuerystring"),
                    StoreDomain = redirectElement.GetBooleanAttributeValue("storeDomain"),
                    StoreQueryString = redirectElement.GetBooleanAttributeValue("storeQueryString"),
                    RedirectWhenNodeExists = redirectElement.GetBooleanAttributeValue("redirectWhenNodeExists"),
                    EnableUrlHistoryTracking = redirectElement.GetBooleanAttributeValue("urlHistoryTracking", true),
                    Enabled = redirectElement.GetBooleanAttributeValue("enabled", true)
                };
            return new RedirectConfig
            {
                ForwardQuerystring = true,
                StoreDomain = false,
                StoreQueryString = false,
                RedirectWhenNodeExists = false,
                EnableUrlHistoryTracking = true,
                Enabled = true
            };
        }

        /// <summary>
        /// Expects the documentTypeConfiguration element to exist. Descendants also finds
        /// documentType elements nested deeper than direct children.
        /// </summary>
        private static List<DocumentTypeConfig> GetDocumentTypesFromConfig()
        {
            return GetConfig()
                .SelectSingleNode("documentTypeConfiguration")
                .Descendants("documentType")
                .Select(element => new DocumentTypeConfig()
                {
                    DocumentTypeAlias = element.SelectSingleValue("documentTypeAlias"),
                    DefaultDocumentTitleProperties = GetDefaultProperties(element, "documentTitleProperties"),
                    DefaultDocumentDescriptionProperties = GetDefaultProperties(element, "documentDescriptionProperties"),
                    DefaultSocialImageProperties = GetDefaultProperties(element, "defaultSocialImageProperties"),
                    DefaultTwitterCardType = element.SelectSingleValue("twittercardType"),
                    DocumentTitleTemplate = element.SelectSingleValue("documentTitleTemplate"),
                    DocumentOpenGraphTemplate = element.SelectSingleValue("openGraphTitleTemplate"),
                    DefaultTwitterCardTemplate = element.SelectSingleValue("twittercardTitleTemplate"),
                    RobotsTxtIndexOption = element.SelectSingleValue("robotsTxtIndexOption"),
                    RobotsTxtFollowOption = element.SelectSingleValue("robotsTxtFollowOption"),
                    XmlSitemapDisabled = element.SelectSingleValue("xmlSitemapDisabled").ToBoolean(),
                    XmlSitemapPrio = element.SelectSingleValue("xmlSitemapPrio"),
                    XmlSitemapChangeFrequency = element.SelectSingleValue("xmlSitemapChangeFrequency")
                }).ToList();
        }
        /// <summary>
        /// The ?? swaps in a node from CreateNode when the section is missing, so Descendants is
        /// never called on null.
        /// </summary>
        private static List<EmailConfiguration> GetEmailConfigurationFromConfig()
        {
            var document = GetConfig();
            return (document.SelectSingleNode("emailConfiguration") ?? document.CreateNode("emailConfiguration"))
                .Descendants("email")
                .Select(element => new EmailConfiguration()
                {
                    Alias = element.SelectSingleValue("alias"),
                    FromAddress = element.SelectSingleValue("fromAddress"),
                    FromName = element.SelectSingleValue("fromName"),
                    Subject = element.SelectSingleValue("subject"),
                    Template = element.SelectSingleValue("xslt")
                }).ToList();
        }

        /// <summary>
        /// A missing permissions element gives the defaults from SetDefaults. A present but empty
        /// element gives no roles at all.
        /// </summary>
        private static PermissionsConfig GetPermissionsConfigurationFromConfig()
        {
            var document = GetConfig();
            var result = new PermissionsConfig();
            var element = document.SelectSingleNode("permissions");
            if (element == null)
            {
                result.SetDefaults();
                return result;
            }

            foreach (var childElement in element.Descendants("role"))
            {
                result.Permissions.Add(new PermissionRoleConfig()
                {
                    Role = childElement.GetAttributeValue("name"),
                    Permissions = childElement.GetAttributeValue("allowed").ToList()
                });
            }
            return result;
        }

        /// <summary>
        /// Collects the text of every direct child of the named wrapper, whatever the child element
        /// is called; AddWhenNotNullOrEmpty leaves out blank entries. A missing wrapper yields an
        /// empty list.
        /// </summary>
        private static List<string> GetDefaultProperties(XElement element, string rootElementName)
        {
            var result = new List<string>();
            var propertyAliasesElement = element.SelectSingleNode(rootElementName);

            if (propertyAliasesElement != null)
            {
                foreach (var propertyElement in propertyAliasesElement.Elements())
                {
                    result.AddWhenNotNullOrEmpty(propertyElement.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one RootNodeConfig per rootNode element, using the same ?? fallback as the email
        /// reader for a missing section.
        /// </summary>
        private static List<RootNodeConfig> GetRootNodeConfigurationFromConfig()
        {
            var result = new List<RootNodeConfig>();
            var document = GetConfig();
            foreach (var element in (document.SelectSingleNode("rootNodeSettings") ?? document.CreateNode("rootNodeSettings"))
                .Descendants("rootNode"))
            {
                var config = new RootNodeConfig()
                {
                    RootNodeId = element.SelectSingleValue("nodeId").ToInt(),
                    CanonicalDomain = element.SelectSingleValue("canonicalDomain"),
                    RobotsTxt = element.SelectSingleValue("robotsTxt")
                };
                // Descendants also reaches language elements below the languages wrapper that
                // AppendRootNodeSettingsElement writes.
                foreach (var cfgNode in element.Descendants("language"))
                {
                    config.NotFoundConfig.Add(new NotFoundConfig()
                    {
                        CultureCode = cfgNode.GetAttributeValue("isoCode"),
                        NodeId = cfgNode.GetAttributeValue("nodeId").ToInt()
                    });
                }
                result.Add(config);
            }
            return result;
        }

        /// <summary>
        /// Decides the rendering mode from Umbraco's settings file. There are three outcomes: no
        /// templates element gives true; templates without defaultRenderingEngine gives false;
        /// otherwise the result is true only if the value equals "Mvc" ignoring case, so "WebForms"
        /// gives false.
        /// </summary>
        private static bool IsMVCMode()
        {
            var result = false;
            var umbracoSettings = XDocument.Load(IOHelper.MapPath(UmbracoSettingsFileName));
            var templates = umbracoSettings.SelectSingleNode("templates");
            if (templates != null)
            {
                var renderingEngine = templates.SelectSingleNode("defaultRenderingEngine");
                if (renderingEngine != null)
                {
                    result = renderingEngine.Value.Equals("Mvc", StringComparison.CurrentCultureIgnoreCase);
                }
            }
            else
            {
                // The absence of the templates element counts as MVC mode, unlike a missing
                // defaultRenderingEngine.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the version attribute from the root element that ToXml writes.
        /// </summary>
        private static string GetVersion()
        {
            return GetConfig().Root.GetAttributeValue("version");
        }


        /// <summary>
        /// Enum.Parse ignores case here and also accepts a numeric string. A null value throws
        /// ArgumentNullException, and an empty or unknown value throws ArgumentException.
        /// </summary>
        public static BooleanEnum GetBooleanOption(string value)
        {
            return (BooleanEnum)Enum.Parse(typeof(BooleanEnum), value, true);
        }

        /// <summary>
        /// Cache-aside pattern shared by the section properties below: return the cached object, or
        /// parse the section from the file and cache it. The object returned is the shared
        /// instance.
        /// </summary>
        public static Triggers Triggers
        {
            get
            {
                var triggers = Caching.GetFromCache<Triggers>(TriggerKey);
                if (triggers == null)
                {
                    triggers = GetTriggerFromConfig();
                    Caching.AddToCache(triggers, TriggerKey, ConfigFileName);
                }

                return triggers;
            }
        }
        /// <summary>
        /// Parses socialConfig on a cache miss; the local named permissions holds the SocialConfig.
        /// </summary>
        public static SocialConfig SocialSettings
        {
            get
            {
                var permissions = Caching.GetFromCache<SocialConfig>(SocialKey);
                if (permissions == null)
                {
                    permissions = GetSocialSettingsFromConfig();
                    Caching.AddToCache(permissions, SocialKey, ConfigFileName);
                }

                return permissions;
            }
        }

        public static UrlRewriteConfig UrlRewrite
        {
            get
            {
                var permissions = Caching.GetFromCache<UrlRewriteConfig>(UrlRewriteKey);
                if (permissions == null)
                {
                    permissions = GetUrlRewriteFromConfig();
                    Caching.AddToCache(permissions, UrlRewriteKey, ConfigFileName);
                }

                return permissions;
            }
        }

        /// <summary>
        /// The cached ValidationConfig includes the meta description length limit chosen in
        /// GetValidationConfig.
        /// </summary>
        public static ValidationConfig ValidationConfig
        {
            get
            {
                var validateAltAttributesOnTemplate = Caching.GetFromCache<ValidationConfig>(ValidationConfigKey);
                if (validateAltAttributesOnTemplate == null)
                {
                    validateAltAttributesOnTemplate = GetValidationConfig();
                    Caching.AddToCache(validateAltAttributesOnTemplate, ValidationConfigKey, ConfigFileName);
                }

                return validateAltAttributesOnTemplate;
            }
        }

        public static XmlSitemap XmlSiteMap
        {
            get
            {
                var xmlsitemap = Caching.GetFromCache<XmlSitemap>(XmlSitemapKey);
                if (xmlsitemap == null)
                {
                    xmlsitemap = GetXmlSitemapFromConfig();
                    Caching.AddToCache(xmlsitemap, XmlSitemapKey, ConfigFileName);
                }

                return xmlsitemap;
            }
        }

        public static RobotsTxt RobotsTxt
        {
            get
            {
                var robotstxt = Caching.GetFromCache<RobotsTxt>(RobotsTxtKey);
                if (robotstxt == null)
                {
                    robotstxt = GetRobotsTxtFromConfig();
                    Caching.AddToCache(robotstxt, RobotsTxtKey, ConfigFileName);
                }

                return robotstxt;
            }
        }

        public static RedirectConfig RedirectConfig
        {
            get
            {
                var redirect = Caching.GetFromCache<RedirectConfig>(RedirectConfigKey);
                if (redirect == null)
                {
                    redirect = GetRedirectFromConfig();
                    Caching.AddToCache(redirect, RedirectConfigKey, ConfigFileName);
                }

                return redirect;
            }
        }

        /// <summary>
        /// The list loads take _lock, the same lock the Update methods hold while editing, so a
        /// file load and an in-place edit do not run at the same time. The cache check itself
        /// happens before the lock is taken.
        /// </summary>
        public static List<DocumentTypeConfig> DocumentTypeConfiguration
        {
            get
            {
                var documentConfig = Caching.GetFromCache<List<DocumentTypeConfig>>(DocumentTypeConfigurationKey);
                if (documentConfig == null)
                {
                    lock (_lock)
                    {
                        documentConfig = GetDocumentTypesFromConfig();
                        Caching.AddToCache(documentConfig, DocumentTypeConfigurationKey, ConfigFileName);
                    }
                }

                return documentConfig;
            }
        }
        /// <summary>
        /// Same locked load as the list properties, for the role permissions parsed by
        /// GetPermissionsConfigurationFromConfig.
        /// </summary>
        public static PermissionsConfig PermissionsConfiguration
        {
            get
            {
                var security = Caching.GetFromCache<PermissionsConfig>(SecurityConfigKey);
                if (security == null)
                {
                    lock (_lock)
                    {
                        security = GetPermissionsConfigurationFromConfig();
                        Caching.AddToCache(security, SecurityConfigKey, ConfigFileName);
                    }
                }

                return security;
            }
        }

        /// <summary>
        /// Email settings list, loaded under _lock on a miss and edited in place by
        /// UpdateEmailConfig.
        /// </summary>
        public static List<EmailConfiguration> EmailConfiguration
        {
            get
            {
                var emailConfig = Caching.GetFromCache<List<EmailConfiguration>>(EmailConfigKey);
                if (emailConfig == null)
                {
                    lock (_lock)
                    {
                        emailConfig = GetEmailConfigurationFromConfig();
                        Caching.AddToCache(emailConfig, EmailConfigKey, ConfigFileName);
                    }
                }

                return emailConfig;
            }
        }


        /// <summary>
        /// Root node settings list, loaded under _lock on a miss and edited in place by
        /// UpdateRootNodeConfig.
        /// </summary>
        public static List<RootNodeConfig> RootNodeConfiguration
        {
            get
            {
                var rootNodeConfig = Caching.GetFromCache<List<RootNodeConfig>>(RootNodeConfigKey);
                if (rootNodeConfig == null)
                {
                    lock (_lock)
                    {
                        rootNodeConfig = GetRootNodeConfigurationFromConfig();
                        Caching.AddToCache(rootNodeConfig, RootNodeConfigKey, ConfigFileName);
                    }
                }

                return rootNodeConfig;
            }
        }

        /// <summary>
        /// Reads the root version attribute on a cache miss; the getter caches whatever value is
        /// found there.
        /// </summary>
        public static string Version
        {
            get
            {
                var version = Caching.GetFromCache<string>(VersionConfig);
                if (version == null)
                {
                    version = GetVersion();
                    Caching.AddToCache(version, VersionConfig, ConfigFileName);
                }

                return version;
            }
            // Changes only the cached value. SetPackageVersion follows it with Save so the new
            // version reaches the file.
            internal set
            {
                Caching.RemoveFromCache(VersionConfig);
                Caching.AddToCache(value, VersionConfig, ConfigFileName);
            }
        }

        /// <summary>
        /// Computed at most once per process in normal use; concurrent first reads may each call
        /// IsMVCMode, but all of them read the same settings file.
        /// </summary>
        public static bool MVCMode
        {
            get
            {
                if (_mvcMode == null)
                {
                    _mvcMode = IsMVCMode();
                }

                // _mvcMode is always set by this point, so the default of GetValueOrDefault is not
                // used.
                return _mvcMode.GetValueOrDefault();
            }
        }

        /// <summary>
        /// These settings are read from appSettings on every access and are not cached, so they are
        /// not affected by Save or cache clears.
        /// </summary>
        public static bool ConnectAsUmbracoMember => ConfigurationManager.AppSettings["SEOCheckerConnectAsUmbracoMember"].ToBoolean();
        public static string ConnectAsUmbracoMemberName => ConfigurationManager.AppSettings["SEOCheckerUmbracoMemberName"];
        public static string ConnectAsUmbracoMemberPassword => ConfigurationManager.AppSettings["SEOCheckerUmbracoMemberPassword"];
        public static bool DisableValidationQueueModule => ConfigurationManager.AppSettings["SEOChecker.DisableValidationQueueModule"].ToBoolean();
        public static bool LogDebugHTML => ConfigurationManager.AppSettings["SEOChecker.LogDebugHTML"].ToBoolean();
        public static bool ShowDomainNameInDomainSettings => ConfigurationManager.AppSettings["SEOChecker.ShowDomainNameInDomainSettings"].ToBoolean();
        public static bool UseMediumTrust => ConfigurationManager.AppSettings["SEOChecker.UseMediumTrust"].ToBoolean();
        public static bool ForceHttps => ConfigurationManager.AppSettings["SEOChecker.ForceHttps"].ToBoolean();
        public static string ReservedUrls => ConfigurationManager.AppSettings["Umbraco.Core.ReservedUrls"];
        public static string ReservedPaths => ConfigurationManager.AppSettings["Umbraco.Core.ReservedPaths"];
        /// <summary>
        /// Converts the Umbraco.Core.Path app setting to an absolute virtual path with
        /// VirtualPathHelper.
        /// </summary>
        public static string UmbracoFolder => VirtualPathHelper.ToAbsolute(ConfigurationManager.AppSettings["Umbraco.Core.Path"]);
        public static bool HideTopLevelNodeFromPath => ConfigurationManager.AppSettings["Umbraco.Core.HideTopLevelNodeFromPath"].ToBoolean();
    }
}
