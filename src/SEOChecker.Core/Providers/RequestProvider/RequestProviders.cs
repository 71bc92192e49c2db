/*
 * Decides whether a not-found request should be ignored by asking each INotFoundRequestProvider
 * found by Umbraco's type scan.
 */
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Composing;
using SEOChecker.Extensions.Providers.NotFoundRequest;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Providers.RequestProvider
{
    public class RequestProviders : SingleTon<RequestProviders>
    {
        private readonly object _lock = new object();

        private volatile List<INotFoundRequestProvider> _providers;

        public bool IgnoreRequest(IContextInfo contextInfo)
        {
            // Any stops at the first provider that returns true, so later providers are not asked;
            // with no providers the result is false.
            return Providers.Any(provider => provider.IgnoreRequest(contextInfo));
        }

        protected List<INotFoundRequestProvider> Providers
        {
            get
            {
                // The list is built once per instance with double-checked locking; the volatile
                // field makes the finished list visible to other threads.
                if (_providers == null)
                {
                    lock (_lock)
                    {
                        if (_providers == null)
                        {
                            var providers = new List<INotFoundRequestProvider>();
                            var foundProviders = TypeFinder.FindClassesOfType<INotFoundRequestProvider>();
                            foreach (var providerType in foundProviders)
                                providers.Add(System.Activator.CreateInstance(providerType) as INotFoundRequestProvider);
                            _providers = providers;
                        }
                    }
                }
                return _providers;
            }
        }
    }
}
