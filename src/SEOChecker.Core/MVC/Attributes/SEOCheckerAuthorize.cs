/*
 * Web API authorization filter that lets a request through only when the security repository
 * grants the permission type given to the constructor and Umbraco's own authorization check also
 * passes.
 */
using System.Web.Http.Controllers;
using System.Web.Mvc;
using Umbraco.Web.WebApi.Filters;
using SEOChecker.Core.Repository.SecurityRepository;

namespace SEOChecker.Core.MVC.Attributes
{
    public class SEOCheckerAuthorize : OverridableAuthorizationAttribute
    {

        public SEOCheckerAuthorize(string permissionType)
        {
            PermissionType = permissionType;
        }

        private string PermissionType { get; set; }
        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            return SingleTon<SecurityRepository>.Instance.HasAccess(PermissionType) && base.IsAuthorized(actionContext);
        }
    }
}
