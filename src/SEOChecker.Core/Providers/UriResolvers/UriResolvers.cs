/*
 * Passes a URI through every IUriResolver found by Umbraco's type scan, in ascending Prio order,
 * each one receiving the previous one's output.
 */
using System;
using System.Collections.Generic;
using Umbraco.Core.Composing;
using SEOChecker.Extensions.Providers.UriResolvers;

namespace SEOChecker.Core.Providers.UriResolvers
{
    public class UriResolvers : SingleTon<UriResolvers>
    {
        private readonly object _lock = new object();

        private volatile List<IUriResolver> _providers;

        public Uri ResolveUri(Uri uri)
        {
            foreach (var resolver in Providers)
            {
                // Example: resolvers with Prio 1 and 5 run in that order, and the second sees the
                // first one's result; with no resolvers the input is returned unchanged.
                uri = resolver.ResolveUri(uri);
            }
            return uri;
        }

        protected List<IUriResolver> Providers
        {
            get
            {
                if (_providers == null)
                {
                    lock (_lock)
                    {
                        if (_providers == null)
                        {
                            var providers = new List<IUriResolver>();
                            var foundProviders = TypeFinder.FindClassesOfType<IUriResolver>();
                            foreach (var providerType in foundProviders)
                                providers.Add(System.Activator.CreateInstance(providerType) as IUriResolver);

                            // List.Sort is not stable, so resolvers with equal Prio have no fixed
                            // order.
                            providers.Sort((p1, p2) => p1.Prio.CompareTo(p2.Prio));
                            _providers = providers;
                        }
                    }
                }
                return _providers;
            }
        }
    }
}
