/*
 * Registers the redirects data editor along with its view and its stylesheet and script assets.
 */
using SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers;
using Umbraco.Core.Logging;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PropertyEditors;

namespace SEOChecker.DataTypes.PropertyEditors
{
    /// <summary>
    /// HideLabel hides the property's label in the editor; no ValueType is given, so the
    /// attribute's default applies.
    /// </summary>
    [DataEditor("SEOChecker.Redirects", "SEO Checker Redirects", "/App_Plugins/SEOChecker/datatypes/Redirects/redirectseditor.html", HideLabel = true, Group = "SEO", Icon = "icon-trafic")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/datatypes/Redirects/redirectsController.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/directives/valShowError.js")]
    public class RedirectsPropertyEditor : DataEditor
    {
        /// <summary>
        /// No value or configuration editor is created here, so DataEditor's defaults apply and
        /// build a value editor from this attribute's view and settings.
        /// </summary>
        public RedirectsPropertyEditor(ILogger logger, ILocalizedTextService textService)
            : base(logger, EditorType.PropertyValue)
        {
        }
    }
}
