/*
 * HTTP handler whose ProcessRequest writes nothing, and which asks for a fresh instance per
 * request.
 */
using SEOChecker.Core;
using System.Web;

namespace SEOChecker.Handlers.HttpHandlers
{
   public class SchedulerHandler : IHttpHandler
   {
      public bool IsReusable
      {
         get { return false; }
      }

      public void ProcessRequest(HttpContext context)
      {
      }
   }
}
