/*
 * Declares a lookup from a requested Uri to a not-found result, plus a priority value.
 */
namespace SEOChecker.Extensions.Providers.NotFoundProvider
{
    using System;

    public interface ISEOCheckerNotFoundProvider
    {
        SEOCheckerNotFoundResult GetResultByUrl(Uri uri);

        int Prio { get; }
    }
}
