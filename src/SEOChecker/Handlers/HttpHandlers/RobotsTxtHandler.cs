/*
 * An HTTP handler whose ProcessRequest writes nothing to the response.
 */
using System.Web;

using Umbraco.Core;

using SEOChecker.Core.Entities;
using SEOChecker.Core.Exceptions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Handlers.HttpHandlers
{
    public class RobotsTxtHandler : IHttpHandler
    {
        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request instead of
        /// reusing one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
        }
    }
}
