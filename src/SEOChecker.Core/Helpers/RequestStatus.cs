/*
 * Holds the outcome of one url check: an HTTP status code, its description and any Location
 * header. Only 200, 301 and 302 count as valid. Each static member builds a new instance on every
 * read. They use 502 or codes above 1000 for failures that produced no HTTP response.
 */
using System.Linq;

namespace SEOChecker.Core.Helpers
{
    public class RequestStatus
    {
        /// <summary>
        /// The redirects 301 and 302 pass. Every other code fails, including 307 and the default 0.
        /// </summary>
        private int[] _validStatus = new[] { 200, 301, 302 };
        public int StatusCode { get; set; }
        public string StatusDescription { get; set; }

        public string Location { get; set; }

        public bool IsValid
        {
            get
            {
                return _validStatus.Contains(StatusCode);
            }
        }

        internal static RequestStatus BadGateWay
        {
            get
            {
                return new RequestStatus { StatusCode = 502, StatusDescription = "Bad Gateway" };
            }
        }

        /// <summary>
        /// Codes from 1001 up are not HTTP codes. They mark failures found before or instead of an
        /// HTTP answer.
        /// </summary>
        internal static RequestStatus InvalidURI
        {
            get
            {
                return new RequestStatus { StatusCode = 1001, StatusDescription = "Invalid URI" };
            }
        }

        internal static RequestStatus EmptyURl
        {
            get
            {
                return new RequestStatus { StatusCode = 1011, StatusDescription = "Empty URL" };
            }
        }

        internal static RequestStatus UnknownError
        {
            get
            {
                return new RequestStatus { StatusCode = 1100, StatusDescription = "UnknownError" };
            }
        }

        internal static RequestStatus TimeOut
        {
            get
            {
                return new RequestStatus { StatusCode = 1103, StatusDescription = "TimeOut" };
            }
        }
    }
}
