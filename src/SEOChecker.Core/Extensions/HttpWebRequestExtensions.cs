/*
 * Attaches cookies to outgoing HttpWebRequests. One method copies the incoming UMB_UCONTEXT
 * cookie; the other adds a forms authentication cookie for the member set in Configuration.
 * Because AddAuthenticationCookie replaces the whole CookieContainer, calling it after AddCookies
 * discards the copied cookie.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Security;
using SEOChecker.Core.Config;
using SEOChecker.Core.Exceptions;

namespace SEOChecker.Core.Extensions
{
    public static class HttpWebRequestExtensions
    {
        /// <summary>
        /// A null collection does nothing. An existing container is kept, so cookies already on the
        /// request stay. Only UMB_UCONTEXT is copied, with its domain set to the request's host so
        /// the container sends it to that host.
        /// </summary>
        public static void AddCookies(this HttpWebRequest request, HttpCookieCollection cookies)
        {
            if (cookies != null)
            {
                if (request.CookieContainer == null)
                {
                    request.CookieContainer = new CookieContainer();
                }

                var umbContextCookie = cookies.Get("UMB_UCONTEXT");
                // Get returns null when the cookie is absent, which the null-conditional check
                // covers.
                if (umbContextCookie?.Name != null)
                {
                    var umbContext = new Cookie();
                    umbContext.Domain = request.RequestUri.Host;
                    umbContext.Expires = umbContextCookie.Expires;
                    umbContext.Name = umbContextCookie.Name;
                    umbContext.Path = umbContextCookie.Path;
                    umbContext.Secure = umbContextCookie.Secure;
                    umbContext.Value = umbContextCookie.Value;
                    request.CookieContainer.Add(umbContext);
                }
            }
        }

        /// <summary>
        /// Does nothing unless ConnectAsUmbracoMember is set. It throws
        /// MemberAuthenticationException when Membership rejects the configured name and password.
        /// The ticket cookie is non-persistent and scoped to the host of url.
        /// </summary>
        public static void AddAuthenticationCookie(this HttpWebRequest request,string url)
        {
            if (!Configuration.ConnectAsUmbracoMember)
            {
                return;
            }

            //Bypass umbraco access rules
            if (!Membership.ValidateUser(Configuration.ConnectAsUmbracoMemberName, Configuration.ConnectAsUmbracoMemberPassword))
            {
                throw new MemberAuthenticationException("Error validating member, check app settings");
            }

            HttpCookie authCookie = FormsAuthentication.GetAuthCookie(Configuration.ConnectAsUmbracoMemberName, false);
            Uri siteUri = new Uri(url);
            System.Net.Cookie authenticationCookie = new System.Net.Cookie(FormsAuthentication.FormsCookieName, authCookie.Value, authCookie.Path, siteUri.Host);

            // Any existing container and its cookies are replaced here.
            request.CookieContainer = new CookieContainer();

            request.CookieContainer.Add(authenticationCookie);
        }
    }
}
