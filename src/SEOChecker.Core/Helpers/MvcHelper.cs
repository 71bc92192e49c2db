/*
 * Renders a Razor partial view from the mail template folder to an HTML string outside a normal
 * controller action. It builds a controller context around the current request with an empty
 * controller so the view engine can locate the view. It then renders the view with the given model
 * into a StringBuilder.
 */
using System;
using System.IO;
using System.Text; 
using System.Web;
using System.Web.Mvc; 
using System.Web.Routing;

namespace SEOChecker.Core.Helpers
{
    public static class MvcHelper 
    {
        public static HtmlString RenderPartial(string partialFileName, object model)
        {
            // Needs an active request, because HttpContextWrapper does not accept a null context.
            var httpContext = new HttpContextWrapper(HttpContext.Current);
            var routeData = new RouteData();
            routeData.Values.Add("controller", "SEOCheckerWebFormController");

            var controllerContext = new ControllerContext(new RequestContext(httpContext, routeData),
                new SEOCheckerWebFormController());

            // The name is always prefixed with the mail template folder, so callers pass only the
            // file name, such as "welcome.cshtml".
            partialFileName = string.Format("{0}{1}", "~/app_plugins/seochecker/mailtemplates/", partialFileName);
             
            var razorViewEngine = ViewEngines.Engines.FindPartialView(controllerContext, partialFileName);

            if (razorViewEngine?.View == null)
                throw new Exception("View \"" + partialFileName + "\" not found.");

            var stringBuilder = new StringBuilder();
            using (var writer = new StringWriter(stringBuilder))
            {
                var viewContext = new ViewContext(
                    controllerContext,
                    razorViewEngine.View,
                    new ViewDataDictionary { Model = model },
                    new TempDataDictionary(),
                    writer);

                razorViewEngine.View.Render(viewContext, writer);
            }
            return new HtmlString(stringBuilder.ToString());
        }

        /// <summary>
        /// Exists only so a ControllerContext can be built; it has no actions.
        /// </summary>
        public class SEOCheckerWebFormController : Controller
        {

        }
    }

}
