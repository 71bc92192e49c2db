/*
 * Static logging facade that sends each debug, info or error message, prefixed with "SEOChecker:
 * ", to every ILoggingProvider implementation found by Umbraco's type scan. The provider list is
 * built on first use, one instance per found type via its parameterless constructor, and reused
 * afterwards; with no providers found, messages are dropped.
 */
using System;
using System.Collections.Generic;
using Umbraco.Core.Composing;
using SEOChecker.Extensions.Providers.Logging;

namespace SEOChecker.Core.Providers.LogProvider
{
    public class Logging
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Volatile so that a thread reading it outside the lock sees the fully built list once it
        /// is assigned.
        /// </summary>
        private static volatile List<ILoggingProvider> _providers;

        public static void AddDebug<T>(string message)
        {
            foreach (var provider in Providers)
                provider.AddDebug<T>($"SEOChecker: {message}");
        }

        public static void AddInfo<T>(string message)
        {
            foreach (var provider in Providers)
                provider.AddInfo<T>($"SEOChecker: {message}");
        }

        public static void AddError<T>(string message, Exception ex)
        {
            foreach (var provider in Providers)
                provider.AddError<T>($"SEOChecker: {message}", ex);
        }


        #region Protected
        protected static List<ILoggingProvider> Providers
        {
            get
            {
                if (_providers == null)
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock so that threads that were waiting on it do
                        // not build a second list.
                        if (_providers == null)
                        {
                            var providers = new List<ILoggingProvider>();
                            var foundProviders = TypeFinder.FindClassesOfType<ILoggingProvider>();
                            foreach (var providerType in foundProviders)
                                providers.Add(System.Activator.CreateInstance(providerType) as ILoggingProvider);
                            _providers = providers;
                        }
                    }
                }
                return _providers;
            }
        }
        #endregion
    }
}
