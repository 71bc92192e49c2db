/*
 * Converts the social SEO property between its stored string and the editor model. It follows the
 * same load and save path as the main wrapper but maps no properties.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.DataTypes.Extensions;
using SEOChecker.DataTypes.Helpers;
using SEOChecker.DataTypes.Model;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Umbraco;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Editors;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;

namespace SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers
{
    public class SEOCheckerSocialPropertyEditorWrapper : DataValueEditor
    {
        public SEOCheckerSocialPropertyEditorWrapper(ILogger logger, DataEditorAttribute attribute)
            :base(attribute)
        {
        }
        
        public override object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null)
        {
            try
            {
                // Without a current request there is no context info for the repository, so null
                // is returned.
                if (HttpContext.Current == null)
                    return null;

                var config = ConfigurationHelper.GetSEOCheckerSocialConfiguration(property.PropertyType.DataTypeId);
                var nodeId = property.GetNodeId();
                // The stored value is read for the requested culture and segment, but the document
                // is fetched with null for both.
                var document = nodeId > 0 ? SingleTon<UmbracoDocumentRepository>.Instance
                    .Single(nodeId, HttpContext.Current.ToContextInfo(), null, null) : null;

                var currentValue = new SEOCheckerSocialValues(property.GetValue(culture, segment).AsString());

                return new SEOCheckerSocialModel(currentValue, document, config, culture, segment);
            }
            catch (Exception ex)
            {
                // Failures are logged, and null is returned to the editor.
                LogProvider.Logging.AddError<SEOCheckerSocialPropertyEditorWrapper>("Error converting DB values to editor values", ex);
            }

            return null;
        }
        
        public override object FromEditor(ContentPropertyData editorValue, object currentValue)
        {            
            // Null keeps the stored value; otherwise the posted JSON becomes an
            // SEOCheckerSocialModel whose values are saved as an XML string.
            if (editorValue.Value == null) return currentValue;

            return
                JsonConvert.DeserializeObject<SEOCheckerSocialModel>(ObjectExtensions.AsString(editorValue.Value)).GetValue().ToXmlString();
        }
    }
}
