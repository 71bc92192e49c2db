/*
 * Back-office API for the SEO Checker property editors; every action requires an authenticated
 * back-office user. It validates a page preview and returns each message with a CSS class. It also
 * looks up media info for a social image. For redirects it lists, creates and deletes entries
 * through the RedirectsRepository singleton. SaveRedirect builds a RedirectInfo from the posted
 * model and sets validity flags, then saves only when every check passes.
 */
using System.Collections.Generic;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using System.Linq;
using System.Web.Http;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Model;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Validation.Wrappers;
using SEOChecker.DataTypes.Model;
using SEOChecker.Licensing;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.DataTypes.Controllers
{
    [PluginController("SEOChecker")]
    public class SEOCheckerApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public IEnumerable<ValidationModel> Validate(int id)
        {
            var rawResult = ValidationHelper.ValidatePreviewPage(id);

            // The wrapper is given the trial-license state and whether the current user may view
            // template issues, along with the raw preview result.
            var result = new PreviewValidationResultWrapper(rawResult, ProductLicense.Instance.IsTrial(), UmbracoPermissionsHelper.CurrentUserIsAllowedToViewTemplateIssues());

            var returnList = new List<ValidationModel>();
            // The returned list holds all positive messages first and then all errors, in that
            // order.
            returnList.AddRange(result.PositiveMessages.Select(msg => new ValidationModel { Message = msg, Css = "keywordValidationOk" }).ToList());
            returnList.AddRange(result.ErrorMessages.Select(msg => new ValidationModel { Message = msg, Css = "keywordValidationError" }).ToList());

            return returnList;
        }

        [HttpGet]
        public MediaInfo GetSocialImage(int? mediaId)
        {
            // A null id compares false with 0 under lifted comparison, so .Value is reached only
            // for ids of 1 or more; null, 0 and negative ids return null.
            return mediaId > 0 ? MediaInfoHelper.GetById(mediaId.Value) : null;
        }

        [HttpGet]
        public IEnumerable<RedirectModel> GetRedirects(int id)
        {
            return SingleTon<RedirectsRepository>.Instance.GetAll(id).Select(redirect => new RedirectModel(redirect)).ToList();
        }

        [HttpGet]
        public void DeleteRedirect(int id)
        {
            SingleTon<RedirectsRepository>.Instance.DeleteItem(id);
        }

        [HttpGet]
        public RedirectModel GetEmptyModel(int id)
        {
            // DocumentID is set before Initialize is called on the model.
            var model = new RedirectModel { DocumentID = id };
            model.Initialize();

            return model;
        }

        [HttpPost]
        public RedirectSavedModel SaveRedirect(RedirectModel model)
        {
            // A domain or query string left out stays empty; AsString turns the values into
            // strings before the existence check and save.
            var redirect = new RedirectInfo(model.NotFoundId);

            redirect.DocumentID = model.DocumentID;
            // The URL goes through AsString, then EnsureRelativeUrl, then EnsureFirstSlash, in
            // that order; the UrlInvalid check below reads the raw model.Url, not this result.
            redirect.Url = model.Url.AsString().EnsureRelativeUrl().EnsureFirstSlash();
            // Every redirect saved here is marked as content.
            redirect.ContentType = Core.Entities.ContentTypeEnum.Content;
            redirect.Domain = model.Domain.AsString();
            redirect.QueryString = UrlHelper.FormatQueryString(model.QueryString).AsString();
            redirect.RedirectUrl = model.RedirectUrl.AsString();
            

            var returnModel = new RedirectSavedModel
                                  {
                                      UrlInvalid = string.IsNullOrWhiteSpace(model.Url),
                                      RedirectInvalid = string.IsNullOrWhiteSpace(model.RedirectUrl) && model.DocumentID == 0,
                                      RedirectExists = SingleTon<RedirectsRepository>.Instance.Exists(redirect)
                                  };
            // Save happens only when all three flags are false; otherwise nothing is stored and
            // the flags tell the caller which checks failed.
            returnModel.Valid = !returnModel.UrlInvalid && !returnModel.RedirectInvalid && !returnModel.RedirectExists;

            if (returnModel.Valid)
            {
                SingleTon<RedirectsRepository>.Instance.Save(redirect);
            }

            return returnModel;
        }
    }
}
