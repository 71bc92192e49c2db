/*
 * Provides one shared, lazily created helper that looks up text by key across a fixed list of
 * resource sets and can substitute a caller-given text when the lookup yields nothing. Each list
 * entry pairs a culture name with a resource manager. The actual lookup is done by a GetString
 * extension on that list.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using SEOChecker.Resources.Extensions;

namespace SEOChecker.Resources
{
    public class ResourceHelper
    {
        /// <summary>
        /// Stays null until the ResourceManager property is first read, then holds the same list
        /// for this instance's lifetime.
        /// </summary>
        private List<LocalizedResourceManager> _resourceManager;

        public string GetStringResource(string key)
        {
            return ResourceManager.GetString(key);
        }

        public string GetStringResource(string key, string textWhenEmpty)
        {
            var response = GetStringResource(key);
            // Both null and empty results fall back; for example, a lookup returning "" with
            // textWhenEmpty "n/a" yields "n/a".
            return !String.IsNullOrEmpty(response) ? response : textWhenEmpty;
        }

        private List<LocalizedResourceManager> ResourceManager
        {
            get
            {
                if ( _resourceManager == null )
                {
                    // The entries keep this order: three named locales, then one with an empty
                    // locale backed by AnalyserResources.
                    _resourceManager = new List<LocalizedResourceManager>()
                        {
                            new LocalizedResourceManager()
                                {
                                    Locale = "nl-NL",
                                    ResourceManager = new ResourceManager(typeof(NLResources))
                                },
                            new LocalizedResourceManager()
                                {
                                    Locale = "de-DE",
                                    ResourceManager = new ResourceManager(typeof(DEResources))
                                },
                            new LocalizedResourceManager()
                                {
                                    Locale = "da-DK",
                                    ResourceManager = new ResourceManager(typeof(DKResources))
                                },
                            new LocalizedResourceManager()
                                {
                                    Locale = String.Empty,
                                    ResourceManager = new ResourceManager(typeof(AnalyserResources))
                                }

                        };
                }
                return _resourceManager;
            }
        }

        private static ResourceHelper _instance;

        /// <summary>
        /// The first access creates the instance and later accesses reuse it.
        /// </summary>
        public static ResourceHelper Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new ResourceHelper();
                }
                return _instance;
            }
        }
    }
}
