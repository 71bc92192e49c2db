/*
 * Accepts one uploaded file into a subfolder of the app_data temp area named by the posted
 * folderName field and returns a FileModel with the original and stored names. The resolved
 * subfolder must lie inside the base folder, otherwise the request gets 400 before anything is
 * created or written.
 */
using SEOChecker.Model;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Umbraco.Core.IO;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using SEOChecker.UI.Attributes;

namespace SEOChecker.Controllers.Files
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    public class FileUploadApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public HttpResponseMessage Upload()
        {
            var model = new FileModel();
            model.TempFolder = HttpContext.Current.Request.Form["folderName"];

            var guid = System.Guid.NewGuid().ToString();

            var baseFolder = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/app_data/temp/seoChecker/"));
            // Both paths end in a separator so the prefix test compares whole folder names;
            // without it a base of .../seoChecker would also match a resolved .../seoCheckerOther.
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            // With no folderName the base folder itself is used, while a value such as "../x"
            // resolves outside the base and fails the check below.
            var tempFolder = Path.GetFullPath(Path.Combine(baseFolder, model.TempFolder ?? string.Empty));
            if (!tempFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                tempFolder += Path.DirectorySeparatorChar;
            }

            if (!tempFolder.StartsWith(baseFolder, System.StringComparison.OrdinalIgnoreCase))
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest);
            }
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            //check if there is a file to be uploaded
            if (HttpContext.Current.Request.Files.Count > 0)
            {
                // Only the first posted file is saved; with no file the response is still 200 with
                // just TempFolder set.
                var httpPostedFile = HttpContext.Current.Request.Files[0];
                model.FileName = httpPostedFile.FileName;
                // The new GUID prefix keeps names unique within the folder, and GetFileName drops
                // any directory part sent by the client.
                model.UniqueFileName = $"{guid}{Path.GetFileName(httpPostedFile.FileName)}";

                var serverSideFile = Path.Combine(tempFolder, model.UniqueFileName);

                //uploading the file to the server, temproary folder is mapped in code above.
                httpPostedFile.SaveAs(serverSideFile);
            }

            return Request.CreateResponse(HttpStatusCode.OK, model);
        }
    }
}
