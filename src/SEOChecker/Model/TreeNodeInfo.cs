using SEOChecker.Core.Extensions;

namespace SEOChecker.Model
{
    public class TreeNodeInfo
    {
        /// <summary>
        /// Empty input or an unknown prefix leaves TreeType at UnKnown, the enum default, with
        /// Nodeid 0.
        /// </summary>
        public TreeNodeInfo(string treeInfo)
        {
            if(string.IsNullOrWhiteSpace(treeInfo))
                return;
            if (treeInfo.StartsWith("scheduledValidation"))
            {
                TreeType = TreeType.ScheduledValidation;
                // Removes every occurrence of the prefix, so "scheduledValidation12" gives 12.
                Nodeid = treeInfo.Replace("scheduledValidation", string.Empty).ToInt();
            }
        }

        public int Nodeid { get; private set; }

        public TreeType TreeType { get; private set; }
    }
}
