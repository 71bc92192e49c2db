/*
 * Declares one check that takes the request context and returns a true-or-false answer.
 */
namespace SEOChecker.Extensions.Providers.NotFoundRequest
{
    using SEOChecker.Extensions.Umbraco.Context;

    public interface INotFoundRequestProvider
    {
        bool IgnoreRequest(IContextInfo context);
    }
}
