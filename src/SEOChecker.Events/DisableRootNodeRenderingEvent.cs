using System;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Web.Trees;

namespace SEOChecker.Events
{
    /// <summary>
    /// Umbraco startup event which clears the menu url of the SEO Checker root node.
    /// </summary>
    public class DisableRootNodeRenderingEvent : IComponent
    {
        /// <summary>
        /// Register event
        /// </summary>
        public void Initialize()
        {
            TreeControllerBase.RootNodeRendering += TreeControllerBase_RootNodeRendering;
        }

        /// <summary>
        /// Unused terminate method
        /// </summary>
        public void Terminate()
        { }

        /// <summary>
        /// Clears the menu url of the SEO Checker root tree node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeControllerBase_RootNodeRendering(TreeControllerBase sender, TreeNodeRenderingEventArgs e)
        {
            // string.Equals here is an exact, case-sensitive comparison, so only the tree with
            // alias "seochecker" is changed. All other trees render their root menus unchanged.
            if (sender.TreeAlias.Equals("seochecker"))
            {
                // remove the menu url of the root node
                e.Node.MenuUrl = null;
            }
        }
    }
}
