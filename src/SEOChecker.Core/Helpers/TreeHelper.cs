/*
 * Strips every non-digit character from a node id and converts the remaining digits with ToInt.
 */
using System.Linq;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    public static class TreeHelper
    {
        public static int NodeIdToId(string nodeId)
        {
            return new string(nodeId.Where(char.IsDigit).ToArray()).ToInt();
        }
    }
}
