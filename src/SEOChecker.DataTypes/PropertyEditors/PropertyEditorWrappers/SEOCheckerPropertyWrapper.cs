/*
 * Converts the main SEO Checker property between its stored string and the model its editor view
 * shows. On load it reads the data type's configuration and fetches the document through the
 * shared repository singleton. It then overwrites the title, keywords and description with the
 * values of any content properties the configuration maps, so the editor shows those values
 * instead of its own stored copies. Saving goes the other way, turning the posted model back into
 * an XML string.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.DataTypes.Extensions;
using SEOChecker.DataTypes.Helpers;
using SEOChecker.DataTypes.Model;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Extensions.Umbraco.Document;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Editors;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;

namespace SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers
{
    /// <summary>
    /// Property value editor wrapper used to return internal umbraco values to the correct UI.
    /// </summary>
    public class SEOCheckerPropertyWrapper : DataValueEditor
    {
        private readonly ILogger _logger;
        
        public SEOCheckerPropertyWrapper(ILogger logger, DataEditorAttribute attribute)
            : base(attribute)
        {
            _logger = logger;
        }

        public override object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null)
        {
            try
            {
                // The repository lookup needs the current request's context info, so outside a
                // request no model is returned.
                if (HttpContext.Current == null) 
                    return null;

                var config = ConfigurationHelper.GetSeoCheckerConfiguration(property.PropertyType.DataTypeId);
                var nodeId = property.GetNodeId();
                // A node id of zero or less yields no document, which also skips the property
                // mapping below.
                var document = nodeId > 0 ? SingleTon<UmbracoDocumentRepository>.Instance.Single(nodeId, 
                    HttpContext.Current.ToContextInfo(), culture, segment) : null;

                var currentValue = new SEOCheckerValues(property.GetValue(culture, segment).AsString());

                //When an entity has meta default properties map them to SEO Checker properties
                if (document != null)
                {
                    // Mapped properties are read from the IContent that the content service loads
                    // by id, not from the repository document.
                    var entity = ContextHelper.Services.ContentService.GetById(nodeId);
                    MapConfiguredSEOCheckerProperties(entity, document, currentValue, config, culture, segment);
                }

                return new SEOCheckerModel(currentValue, document, config, culture, segment);
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the editor receives null rather than an exception.
                LogProvider.Logging.AddError<SEOCheckerPropertyWrapper>("Error converting DB values to editor values", ex);
            }

            return null;
        }
        
        public override object FromEditor(ContentPropertyData editorValue, object currentValue)
        {
            // A null posted value leaves the stored value unchanged.
            if (editorValue.Value == null) return currentValue;
            return
               JsonConvert.DeserializeObject<SEOCheckerModel>(ObjectExtensions.AsString(editorValue.Value)).GetValue()
                    .ToXmlString();
        }

        /// <summary>
        /// Map configured SEO Checker properties to have them displayed in the editor
        /// </summary>
        private void MapConfiguredSEOCheckerProperties(IContent entity, IUmbracoDocument document,
           SEOCheckerValues currentValue, SEOCheckerDataTypeConfig config, string culture = null, string segment = null)
        {
            // Each mapping applies only when its alias is set and the content type has that
            // property; for example, with TitleMappingAlias "pageTitle" holding "Home", SEOTitle
            // becomes "Home" whatever the stored value held.
            if (!string.IsNullOrWhiteSpace(config.TitleMappingAlias) && entity.HasProperty(config.TitleMappingAlias))
            {
                currentValue.SEOTitle = entity.GetValue(config.TitleMappingAlias, culture, segment).AsString();
            }
            if (!string.IsNullOrWhiteSpace(config.KeywordsMetaAlias) && entity.HasProperty(config.KeywordsMetaAlias))
            {
                currentValue.SEOKeywords = entity.GetValue(config.KeywordsMetaAlias, culture, segment).AsString();
            }
            if (!string.IsNullOrWhiteSpace(config.DescriptionMetaAlias) && entity.HasProperty(config.DescriptionMetaAlias))
            {
                currentValue.SEODescription = entity.GetValue(config.DescriptionMetaAlias, culture, segment).AsString();
            }
            // Set each time this method runs, whether or not any mapping above applied.
            currentValue.IsBluePrint = document.IsBluePrintDocument();
        }
    }
}
