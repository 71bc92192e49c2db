/*
 * Registers the main SEO Checker data editor and connects it to its configuration editor and its
 * value editor wrapper. Its asset attributes reach well beyond this one editor. They list
 * stylesheets and scripts for the plugin's dashboard, back office sections, dialogs, shared
 * services and resources, the field views used by the configuration screens, and the social
 * editor's controller. Umbraco gathers assets declared on registered data editors for the back
 * office, so a script listed here can serve a screen other than this editor.
 * SEOCheckerSocialPropertyEditor declares no assets of its own.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using SEOChecker.DataTypes.Extensions;
using SEOChecker.DataTypes.Helpers;
using SEOChecker.DataTypes.Model;
using SEOChecker.DataTypes.PropertyEditors.PrevValueEditors;
using SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Extensions.Umbraco.Document;
using Umbraco.Core.Logging;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PropertyEditors;

namespace SEOChecker.DataTypes.PropertyEditors
{
    // The alias "SEOChecker" is how existing data types refer to this editor, so changing it would
    // detach them from it. ValueType Text stores the value as long text, which fits the XML string
    // the wrapper saves. HideLabel leaves out the property label, and Group "SEO" with the icon
    // sets where and how the editor is listed when a data type is created. The scripts under
    // Fields belong to the views named by SEOCheckerConfiguration's ConfigurationField attributes,
    // such as propertydropdown.html and autovalidationoptions.html.
    [DataEditor("SEOChecker", "SEO Checker", "/App_Plugins/SEOChecker/datatypes/SEOChecker/seoCheckerPropertyEditor.html", HideLabel = true, Group = "SEO", Icon = "icon-layout", ValueType = ValueTypes.Text)]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css")]

    //Datatype js files
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/datatypes/SEOChecker/seoCheckerPropertyEditorController.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/datatypes/social/seocheckersocialpropertyeditor.controller.js")]

    //Directives
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dashboard/seocheckerdashboard.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/directives/seocheckerheader.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/directives/seocheckerlicenseinfo.js")]

    //Services
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/services/seocheckerhelper.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/resources/seocheckerbackofficeresources.js")]

    //Backoffice controllers
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/validate.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/validationqueue.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/configurationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/validationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/ignoredvalidationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/redirectmanager.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/ignoredinboundlinkissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/ignoredconfigurationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/inboundlinkissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/notifications.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/emailsettings.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/domainsettings.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/definittionsettings.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/generalsettings.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/permissionsettings.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/backoffice/seochecker/delete.controller.js")]

    //Dialogs
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/redirects/deleteredirects.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/redirects/editdirects.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/redirects/exportredirects.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/redirects/importredirects.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/confirm.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/validation/deletevalidationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/validation/deleteconfigurationissues.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/dialogs/validation/revalidatevalidationissues.controller.js")]

    //Fields
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/timeselector.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/booleancheckbox.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/dropdownselector.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/propertyselector.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/seocontentpickercontroller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/propertydropdown.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/imagepropertydropdown.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Javascript, "/App_Plugins/SEOChecker/fields/autovalidationoptions.controller.js")]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker.css")]
    public class SEOCheckerPropertyEditor: DataEditor
    {
        // Only the logger reaches the base class. EditorType.PropertyValue registers this as an
        // editor for content properties rather than macro parameters.
        public SEOCheckerPropertyEditor(ILogger logger, ILocalizedTextService textService)
            :base(logger, EditorType.PropertyValue)
        {
        }
      
        // Supplies the configuration screen whose fields come from the attributes on
        // SEOCheckerConfiguration. When the wrapper loads a value, it reads a data type's settings
        // through ConfigurationHelper.GetSeoCheckerConfiguration, keyed by the property's data
        // type id. That is where the saved title, keyword and description mappings take effect.
        protected override IConfigurationEditor CreateConfigurationEditor()
        {
            return new SEOCheckerPreValueEditor();
        }

        // Creates the wrapper that converts between the stored string and the editor model. It
        // passes along the base class's Logger and the DataEditor attribute declared above, which
        // the wrapper hands to DataValueEditor, so the view, the Text value type and HideLabel
        // come from that attribute.
        protected override IDataValueEditor CreateValueEditor()
        {
            return new SEOCheckerPropertyWrapper(Logger, Attribute);
        }
    }
}
