/*
 * GetFileOnDisk builds a virtual path from TempFolder and UniqueFileName under
 * app_data/temp/seoChecker and passes it to IO.MapPath.
 */
using SEOChecker.Core.Helpers;

namespace SEOChecker.Model
{
    public class FileModel
    {
        public string FileName { get; set; }
        public string UniqueFileName { get; set; }
        public string TempFolder { get; set; }

        public string GetFileOnDisk()
        {
            return IO.MapPath($"~/app_data/temp/seoChecker/{TempFolder}/{UniqueFileName}");
        }
    }
}
