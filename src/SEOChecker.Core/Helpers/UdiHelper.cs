/*
 * Turns a UDI string into a Guid by taking its last slash-separated segment and regrouping a
 * 32-character segment into hyphenated 8-4-4-4-12 form.
 */
using System;
using System.Linq;

namespace SEOChecker.Core.Helpers
{
    public static class UdiHelper
    {

        public static Guid ParseUdi(string udiValue)
        {
            if (!string.IsNullOrWhiteSpace(udiValue))
            {
                var id = udiValue.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

                if (id != null && id.Length == 32)
                {
                    // Reconstruct GUID in format 296a9ea1-ce8c-42f7-8f06-83fc7861018d

                    return new Guid(id.Substring(0, 8) + "-" + id.Substring(8, 4) + "-" + id.Substring(12, 4) + "-" +
                        id.Substring(16, 4) + "-" + id.Substring(20, 12));
                }
            }
            // Reached for blank input, an input of only slashes, or a last segment that is not 32
            // characters long.
            return Guid.Empty;
        }
    }
}
