/*
 * Web API action filter that checks the license and prepares page models around each action.
 * Before the action it redirects unlicensed requests, then for each PageModel argument it clears
 * old messages, checks the license, applies editor properties and runs DataAnnotations validation,
 * copying each error into ValidationMessages. After the action, a PageModel in the response is
 * marked as a postback, refilled with Umbraco property data, given its first tab as active and
 * localized.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using SEOChecker.Core;
using SEOChecker.Licensing;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Overview;
using SEOChecker.UI.Services.UI;
using SEOChecker.UI.TypeExtensions;

namespace SEOChecker.UI.Attributes
{
    public class SEOCheckerController : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (!ProductLicense.Instance.IsValid())
            {
                // Passing true ends the response, so the argument checks below do not run.
                HttpContext.Current.Response.Redirect("/umbraco/#/seochecker", true);
            }

            foreach (var obj in actionContext.ActionArguments.Values.Where(v => v is PageModel))
            {
                var bo = obj as PageModel;

                if (bo != null)
                {
                    //clear the validation messages because the backoffice remembers them
                    bo.ValidationMessages.Clear();

                    bo.ValidateLicense();
                    // Runs before TryValidateObject, so validation sees the model as the service
                    // has set it.
                    SingleTon<PropertyEditorService>.Instance.SetProperties(bo);
                    var validationContext = new ValidationContext(bo, null, null);
                    var results = new List<ValidationResult>();
                    // Passing true checks every validation attribute, not only Required. The
                    // return value is ignored because failures arrive through results.
                    Validator.TryValidateObject(bo, validationContext, results, true);

                    foreach (var result in results)
                    {
                        bo.ValidationMessages.Add(result.ErrorMessage);
                    }
                }
            }
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            PageModel model;
            // Leaves model null when the content is not a PageModel, so other responses pass
            // through unchanged.
            actionExecutedContext.Response.TryGetContentValue(out model);

            if (model != null)
            {
                model.ValidateLicense();
                model.IsPostBack = true;
                //add Umbraco specific settings to the model after the postback
                SingleTon<PropertyEditorService>.Instance.SetUmbPropertyCollection(model);
                model.SetFirstTabActive();
                model.LocalizeLabels();

                var selectModel = model as ISelectAllOverview;
                // Reset so the returned overview does not carry the select-all state forward.
                if (selectModel != null) selectModel.SelectAll = false;
            }
        }
    }
}
