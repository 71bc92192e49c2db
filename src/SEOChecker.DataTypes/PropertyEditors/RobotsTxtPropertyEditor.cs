/*
 * Registers the meta robots data editor, stored as text, and plugs in its value editor wrapper.
 */
using SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers;
using Umbraco.Core.Logging;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PropertyEditors;

namespace SEOChecker.DataTypes.PropertyEditors
{
    [DataEditor("SEOChecker.RobotsTxt", "SEO Checker Meta Robots", "/App_Plugins/SEOChecker/datatypes/RobotsTxtEditor/robotstxteditor.html", HideLabel = true, Group = "SEO", Icon = "icon-equalizer", ValueType = ValueTypes.Text)]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css")]
    public class RobotsTxtPropertyEditor : DataEditor
    {
        public RobotsTxtPropertyEditor(ILogger logger, ILocalizedTextService textService)
            : base(logger, EditorType.PropertyValue)
        {
        }

        /// <summary>
        /// Umbraco asks for the value editor here; passing Attribute gives the wrapper the view,
        /// value type and label setting declared above.
        /// </summary>
        protected override IDataValueEditor CreateValueEditor()
        {
            return new RobotsTxtPropertyWrapper(Logger, Attribute);
        }
    }
}
