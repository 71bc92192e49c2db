/*
 * Checks urls over HTTP and downloads page content for the checker. ParseRequest first looks the
 * url up in the UrlCache singleton. On a miss it calls ParseUrl and maps each kind of failure to a
 * RequestStatus, so request failures come back as a status rather than an exception. Statuses from
 * a completed request are cached, while failures are cached only when forceCache is set. GetStream
 * and GetContent fetch a page with a 20-second timeout, sending either the given cookies or an
 * authentication cookie for the url.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using SEOChecker.Core.Exceptions;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers.LogProvider;

namespace SEOChecker.Core.Helpers
{
    public class Request
    {

        public static RequestStatus ParseRequest(string url)
        {
            // Sends a HEAD request with redirects off and an 18000 ms timeout, and does not cache
            // failures.
            return ParseRequest(url, false, Constants.HTTPRequest.Head, 18000,false);
        }

        public static RequestStatus ParseRequest(string url, bool allowRedirect)
        {
            // A status that came back without an exception is already cached by the HEAD attempt,
            // so the GET retry reads that cached status. Only a HEAD attempt that threw leads to a
            // real GET, and that GET result is cached even when it fails.
            var status = ParseRequest(url, allowRedirect, Constants.HTTPRequest.Head, 18000,false);
            if (!status.IsValid)
            {
                status = ParseRequest(url, allowRedirect, Constants.HTTPRequest.Get, 18000,true);
            }
            return status;
        }

        public static RequestStatus ParseRequest(string url, bool allowRedirect, string method, int timeOut, bool forceCache)
        {
            // A cached status is returned at once, whatever method, timeout or redirect setting
            // this call asks for.
            var status = SingleTon<UrlCache>.Instance.GetRequestStatus(url);
            var isNewStatus = false;
            if (status == null)
            {
                try
                {
                    // Empty or whitespace urls never reach the network and get status 1011. That
                    // status is cached only when forceCache is true.
                    if (!url.IsNullOrWhiteSpace())
                    {
                        status = ParseUrl(url, allowRedirect, method, timeOut);
                        // Reached only when ParseUrl returned without throwing, so any status it
                        // produced is cached, valid or not.
                        SingleTon<UrlCache>.Instance.Add(url, status);
                        isNewStatus = true;
                    }
                    else
                    {
                        status = RequestStatus.EmptyURl;
                    }
                }
                catch (WebException e)
                {
                    // ProtocolError means the server answered with an error code such as 404, and
                    // that real code and description are kept.
                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        var httpResponse = e.Response as HttpWebResponse;
                        if (httpResponse != null)
                            status = new RequestStatus
                                         {
                                             StatusCode = (int)httpResponse.StatusCode,
                                             StatusDescription = httpResponse.StatusDescription
                                         };
                    }
                    else if (e.Status == WebExceptionStatus.NameResolutionFailure ||
                             e.Status==WebExceptionStatus.ConnectFailure)
                    {
                        status = RequestStatus.BadGateWay;
                    }
                    else if (e.Status == WebExceptionStatus.Timeout)
                    {
                        status = RequestStatus.TimeOut;
                    }
                    else
                    {
                        status = RequestStatus.UnknownError;
                    }
                }
                catch (NotSupportedException)
                {
                    status = RequestStatus.InvalidURI;
                }
                catch
                {
                    status = RequestStatus.UnknownError;
                }

                // isNewStatus prevents a second Add for a status that ParseUrl's branch already
                // cached. Failures and empty urls are added here only when forceCache is
                // requested.
                if (forceCache && !isNewStatus)
                {
                    SingleTon<UrlCache>.Instance.Add(url, status);
                }
            }

            return status;
        }

        public static RequestStatus ParseUrl(string url, bool allowRedirect, string method, int timeOut)
        {
            var ret = new RequestStatus();

            // This sets the process-wide protocol to TLS 1.2, which affects every later request in
            // the application domain.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The url is HTML-decoded because links taken from markup can contain entities such as
            // "&amp;".
            var request = (HttpWebRequest)WebRequest.Create(HttpUtility.HtmlDecode(url));
            request.Method = method;
            request.Timeout = timeOut;
            request.UserAgent = "SEO-Checker-bot/1.0";
            request.Accept = "*/*";
            request.AllowAutoRedirect = allowRedirect;

            // If the response is not an HttpWebResponse, the returned status keeps code 0, which
            // IsValid treats as invalid.
            using (var response = request.GetResponse() as HttpWebResponse)
            {
                if (response != null)
                {
                    ret = new RequestStatus
                    {
                        StatusCode = (int)response.StatusCode,
                        StatusDescription = response.StatusDescription,
                        Location = response.GetResponseHeader("location")
                    };

                }
            }
            return ret;

        }


        /// <summary>
        /// Reads the whole body as a string. GetStream returns null on failure, and the
        /// StreamReader constructor throws ArgumentNullException for a null stream.
        /// </summary>
        public static string GetContent(string url)
        {
            using (var reader = new StreamReader(GetStream(url)))
            {
                return reader.ReadToEnd();
            }
        }

        public static Stream GetStream(string url)
        {
            return GetStream(url, null, "SEO-Checker-bot/1.0");
        }

        /// <summary>
        /// Sends the application's default credentials with a 20000 ms timeout. Explicit cookies
        /// take precedence; without them AddAuthenticationCookie is called for the url.
        /// </summary>
        public static Stream GetStream(string url, HttpCookieCollection cookies, string userAgent)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);

            try
            {

                request.Credentials = CredentialCache.DefaultCredentials;
                request.Timeout = 20000;
                request.UserAgent = userAgent;
                request.Accept = "*/*";

                if (cookies != null)
                {
                    request.AddCookies(cookies);
                }
                else
                {
                    request.AddAuthenticationCookie(url);
                }

                // The response stream goes back to the caller, who must dispose it.
                var response = request.GetResponse() as HttpWebResponse;
                if (response != null)
                {
                    return response.GetResponseStream();
                }
            }
            catch (MemberAuthenticationException ex)
            {
                request.Abort();
                Logging.AddError<Request>(string.Format("Could not Authenticate the configured member for url {0} ", url), ex);
            }
            catch (Exception)
            {
                request.Abort();
                Logging.AddDebug<Request>(string.Format("Error could not load url {0} ", url));
            }

            return null;
        }

    }
}
