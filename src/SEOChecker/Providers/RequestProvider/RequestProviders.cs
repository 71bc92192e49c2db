/*
 * Decides whether a 404 request should be ignored by asking each not-found request provider
 * discovered at runtime. The provider list is built lazily on first access under double-checked
 * locking, and is then reused for every later call.
 */
namespace SEOChecker.Providers.RequestProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SEOChecker.Core;
    using SEOChecker.Core.Helpers;
    using SEOChecker.Extensions.Providers.NotFoundRequest;
    using SEOChecker.Extensions.Umbraco.Context;

    public class RequestProviders : SingleTon<RequestProviders>
    {
        #region Variables

        private List<INotFoundRequestProvider> _providers;

        /// <summary>
        /// lock for multiple attempts to add a provider to the collection
        /// </summary>
        private readonly object _locker = new object();

        #endregion Variables

        /// <summary>
        /// Determine whether the notFound 404 must be ignored 
        /// </summary>
        /// <param name="contextInfo">
        /// The context Info.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool IgnoreRequest(IContextInfo contextInfo)
        {
             // Any stops at the first provider that returns true; if no providers were found, the
             // result is false and the 404 is not ignored.
             return this.Providers.Any(provider => provider.Ignore404(contextInfo));
        }

        #region Providers collection init

        protected List<INotFoundRequestProvider> Providers
        {
            get
            {
                if (_providers == null)
                {
                    lock (_locker)
                    {
                        if (_providers == null)
                        {
                            var providers = new List<INotFoundRequestProvider>();
                            foreach (var providerType in TypeFinder.FindClassesOfType<INotFoundRequestProvider>(false))
                            {
                                // Each found type needs a public parameterless constructor; if one
                                // throws, the exception escapes, _providers stays null and the
                                // next access retries the scan.
                                providers.Add(Activator.CreateInstance(providerType) as INotFoundRequestProvider);
                            }
                            // Assigned only after the local list is complete, so readers skipping
                            // the lock never see a partly filled list.
                            _providers = providers;
                        }
                    }
                }
                return _providers;
            }
        }

        #endregion Providers collection init
    }
}
