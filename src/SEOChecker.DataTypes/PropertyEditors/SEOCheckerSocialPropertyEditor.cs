/*
 * Registers the social SEO data editor with its own configuration editor and value wrapper; it
 * declares no assets, and its controller script is listed on SEOCheckerPropertyEditor.
 */
using SEOChecker.DataTypes.PropertyEditors.PrevValueEditors;
using SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers;
using Umbraco.Core.Logging;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PropertyEditors;

namespace SEOChecker.DataTypes.PropertyEditors
{
    [DataEditor("SEOChecker.SEOCheckerSocialPropertyEditor", "SEO Checker Social", "/App_Plugins/SEOChecker/datatypes/social/seocheckersocialpropertyeditor.html", HideLabel = true, Group = "SEO",
        Icon = "icon-thumb-up", ValueType = ValueTypes.Text)]

    public class SEOCheckerSocialPropertyEditor: DataEditor
    {
        public SEOCheckerSocialPropertyEditor(ILogger logger, ILocalizedTextService textService)
            :base(logger, EditorType.PropertyValue)
        {
        }

        /// <summary>
        /// The settings fields come from the attributes on SEOCheckerSocialConfiguration.
        /// </summary>
        protected override IConfigurationEditor CreateConfigurationEditor()
        {
            return new SEOCheckerSocialPreviewPrevalueEditor();
        }

        /// <summary>
        /// The wrapper receives this editor's attribute, so the social view and the Text value type
        /// apply to it.
        /// </summary>
        protected override IDataValueEditor CreateValueEditor()
        { 
            return new SEOCheckerSocialPropertyEditorWrapper(Logger, Attribute);
        }
    }
}
