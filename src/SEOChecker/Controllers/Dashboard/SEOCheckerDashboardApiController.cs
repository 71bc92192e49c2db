/*
 * Serves the back-office license dashboard through an Umbraco authorized Web API controller.
 * Initialize tells the client whether to show the license dashboard: on a trial license, or on an
 * invalid one, when the license's own message is added too. ProcessLicense takes an uploaded file
 * that is already on disk. It accepts only a ".lic" file and moves it over the configured license
 * path. Then it resets the license cache.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.Licensing;
using SEOChecker.Model;
using SEOChecker.Model.Dashboard;
using SEOChecker.UI.Attributes;
using System;
using System.IO;
using System.Web.Http;
using Umbraco.Core.Logging;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dashboard
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    public class SEOCheckerDashboardApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public SEOCheckerDashboardModel Initialize()
        {
            var model = new SEOCheckerDashboardModel()
            {
                ShowLicenseDashboard = ProductLicense.Instance.IsTrial()
            };

            // An invalid license turns the dashboard on even when the license is not a trial.
            if (!ProductLicense.Instance.IsValid())
            {
                model.ShowLicenseDashboard = true;
                model.ValidationMessages.Add(ProductLicense.Instance.GetInvalidLicenseMessage());
            }

            return model;
        }

        [HttpPost]
        public UploadLicenseModel ProcessLicense(FileModel fileModel)
        {
            var model = new UploadLicenseModel();
            var file = fileModel.GetFileOnDisk();
            // EndsWith here is case-sensitive, so a file named "key.LIC" is rejected.
            if (!file.EndsWith(".lic"))
            {
                model.ValidationMessages.Add("Uploaded file is not a license file");
                model.NotificationStatus.Header = "Error";
                model.NotificationStatus.Description = "Uploaded file is not a license file";
                model.NotificationStatus.IsError = true;
            }
            else
            {
                var path = ProductLicense.LicenseFilePath;
                // The old license is deleted first because File.Move throws when the destination
                // already exists.
                if (System.IO.File.Exists(IO.MapPath(path)))
                {
                    System.IO.File.Delete(IO.MapPath(path));
                }

                System.IO.File.Move(file, IO.MapPath(path));
                model.NotificationStatus.Header = "Uploaded";
                model.NotificationStatus.Description = "The license file is uploaded";
                // Reached only if Delete and Move both succeed; if either throws, the exception
                // leaves the method before the cache reset.
                ProductLicense.ResetCache();
            }

            return model;
        }
    }
}
