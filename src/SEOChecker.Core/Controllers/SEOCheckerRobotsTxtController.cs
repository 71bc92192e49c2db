using System.Text;
using System.Web.Mvc;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.Core.Controllers
{
    /// <summary>
    /// Serves robots.txt: the text saved for the request's root node in the domain settings, or the
    /// default body, with the scheme and host of the request filled in.
    /// </summary>
    public class SEOCheckerRobotsTxtController : Controller
    {
        public ActionResult Index()
        {
            var context = new ContextInfo(System.Web.HttpContext.Current);
            var rootNode = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeForDomain(context);
            var robotsTxt = rootNode == null ? null : Configuration.GetRootNodeById(rootNode.NodeId).RobotsTxt;
            var body = string.IsNullOrWhiteSpace(robotsTxt) ? RobotsTxtHelper.GetDefaultBody() : robotsTxt;

            return Content(RobotsTxtHelper.RenderRobotsFile(body, context.Host, context.Scheme), "text/plain", Encoding.UTF8);
        }
    }
}
