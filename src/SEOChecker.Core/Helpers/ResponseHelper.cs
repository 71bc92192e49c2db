/*
 * Sends a byte array to the client as a file download named SEOChecker-redirect-export with the
 * given extension.
 */
using System.Web;

namespace SEOChecker.Core.Helpers
{
    public class ResponseHelper
    {
        public static void WriteResponseBytes(byte[] content, string contentType, string fileExtension)
        {
            WriteResponseBytes(content, contentType, fileExtension, "utf-8", HttpContext.Current);
        }

        public static void WriteResponseBytes(byte[] content, string contentType, string fileExtension, string charset, HttpContext context)
        {
            // Clearing first drops any output already buffered, so the file is not mixed with page
            // markup.
            context.Response.Clear();
            context.Response.ContentType = contentType;
            context.Response.Charset = charset;
            context.Response.AddHeader("Content-Disposition", $"attachment; filename=SEOChecker-redirect-export.{fileExtension}");
            context.Response.BinaryWrite(content);
            context.Response.Flush();
            // Response.End stops the request, so code after the call in the caller does not run.
            context.Response.End();
        }
    }
}
