/*
 * Declares a mapping from one Uri to another, plus an integer priority.
 */
namespace SEOChecker.Extensions.Providers.UriResolvers
{
    using System;

    public interface IUriResolver
    {
        Uri ResolveUri(Uri uri);

        int Prio { get; }
    }
}
