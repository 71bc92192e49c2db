/*
 * Loads and saves one redirect for the edit dialog. Initialize returns an empty create form when
 * the id is 0; otherwise it copies the stored redirect's fields and the target node's name into
 * the dialog model. Save merges the posted values into the stored record, or into a new one,
 * through GetRedirectInfoFromModelValues. It then adds validation messages for a missing target
 * and for an existing duplicate, and writes only when no message was added. Any exception is
 * logged and returned on the model instead of being thrown.
 */
using System;
using System.Web.Http;
using SEOChecker.Core;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Model.Dialogs.Redirects;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dialogs.Redirects
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("redirectmanagement")]
    public class EditRedirectsDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public EditRedirectDialog Initialize(int id)
        {
            // Id 0 means create: the form starts blank, with the target picker set to content.
            if (id == 0)
            {
                return new EditRedirectDialog()
                {
                    PageName = TranslationHelper.Localize("seoCheckerRedirectManagerEditDialog/createtitle"),
                    RedirectTo = new Model.Fields.RedirectInfoModel()
                    {
                        ContentType = ContentTypeEnum.Content
                    }
                };
            }

            var item = RedirectsRepository.Instance.Single(id);

            return new EditRedirectDialog()
            {
                Id = item.NotFoundId,
                PageName = TranslationHelper.Localize("seoCheckerRedirectManagerEditDialog/title"),
                Domain = item.Domain,
                OldUrl = item.DecodedUrl,
                QueryString = item.QueryString,
                RedirectToUrl = item.RedirectUrl,
                WildCardUrl = item.WildCard,
                RedirectTo =
                {
                    Id = item.DocumentID,
                    ContentType = item.ContentType,
                    Name = UmbracoDocumentRepository.Instance.GetNodeName(item.DocumentID)
                }
            };
        }

        [HttpPost]
        public EditRedirectDialog Save(EditRedirectDialog model)
        {
            try
            {
                var info = GetRedirectInfoFromModelValues(model);
                // A target is required: either a picked node (id other than 0) or a non-blank URL.
                // If both are missing, an error is added.
                if (model.RedirectTo.Id.GetValueOrDefault(0) == 0 && string.IsNullOrWhiteSpace(model.RedirectToUrl))
                {
                    model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerRedirectManagerEditDialog/editRedirectRequiredError"));
                }

                if (RedirectsRepository.Instance.Exists(info))
                {
                    model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerRedirectManagerEditDialog/editUrlExistsError"));
                }

                // ContentType is copied only after the duplicate check, so the info given to
                // Exists still carries the stored or default content type.
                info.ContentType = model.RedirectTo.ContentType;

                // IsInValid reflects the messages added above. If either check failed, nothing is
                // saved and no saved notification is shown.
                if (!model.IsInValid)
                {
                    RedirectsRepository.Instance.Save(info);
                    model.ShowSavedNotification();
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<EditRedirectsDialogApiController>("Error during save", ex);
                model.AddExceptionMessage(ex);
            }

            return model;
        }

        private RedirectInfo GetRedirectInfoFromModelValues(EditRedirectDialog model)
        {
            var id = model.Id;

            // An edit reuses the stored record, so fields not set below keep their stored values.
            // When no record matches, a new RedirectInfo is created with the posted id.
            var info = RedirectsRepository.Instance.Single(id) ?? new RedirectInfo(id);
            info.Url = model.OldUrl;
            info.DocumentID = model.RedirectTo.Id.GetValueOrDefault(0);
            info.RedirectUrl = model.RedirectToUrl;
            info.Domain = model.Domain.AsString();
            // The posted query string is normalised by UrlHelper before it is stored.
            info.QueryString = UrlHelper.FormatQueryString(model.QueryString).AsString();
            info.WildCard = model.WildCardUrl;
            // Every save stamps the last-access time with local server time.
            info.LastTimeAccessed = DateTime.Now;

            return info;
        }
    }
}
