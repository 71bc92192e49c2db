/*
 * Deletes nodes from the back-office tree. The id string is parsed into a TreeNodeInfo, and only
 * for scheduled-validation nodes is the task with that node id removed.
 */
using System.Web.Http;

using Umbraco.Core;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.ScheduledTasks;
using SEOChecker.Licensing;
using SEOChecker.Model;

namespace SEOChecker.Controllers
{
    /// <summary>
    /// Api controller for the tree
    /// </summary>
    [PluginController("SEOChecker")]
    [SEOCheckerAuthorize("validation")]
    public class TreeApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public void DeleteTreeNode(string id)
        {
            var nodeInfo = new TreeNodeInfo(id);
            // Any other tree type falls through the switch, and nothing is deleted.
            switch (nodeInfo.TreeType)
            {
                case TreeType.ScheduledValidation:
                    ScheduledTaskRepository.Instance.Delete(nodeInfo.Nodeid);
                    break;
            }
        }
    }
}
