/*
 * Extracts a media file name from a stored property value that is either a plain path or a JSON
 * object.
 */
using System.Collections.Generic;
using SEOChecker.Core.Extensions;
using System.Web.Script.Serialization;

namespace SEOChecker.Core.Helpers
{
    public static class MediaHelper
    {
        public static string GetFileName(string mediaFileValue)
        {
            // Non-JSON values are returned unchanged.
            return !mediaFileValue.IsJSON() ? mediaFileValue : GetFileNameFromJSON(mediaFileValue);
        }

        private static string GetFileNameFromJSON(string json)
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();

            var deserializeJsonObject = ser.DeserializeObject(json);
            // Only a JSON object with a "src" key yields a value: {"src":"/media/a.jpg"} gives
            // "/media/a.jpg", while an array or an object without "src" gives null.
            if (deserializeJsonObject is Dictionary<string, object> value && value.ContainsKey("src"))
            {
                return value["src"].AsString();
            }
            return null;
        }

    }
}
