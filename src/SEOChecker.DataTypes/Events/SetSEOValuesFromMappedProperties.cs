using System;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using Umbraco.Core;
using Umbraco.Core.Events;
using Umbraco.Core.Services;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;
using System.Xml.XPath;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.DataTypeValues;

namespace SEOChecker.DataTypes.Events
{
    /// <summary>
    /// Copies the mapped title, keywords and description into the SEO field on every save.
    /// </summary>
    public class SetSEOValuesFromMappedProperties : ApplicationEventHandler
    {
        public SetSEOValuesFromMappedProperties() : base()
        {

        }
        protected override void ApplicationInitialized(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            // Saving fires before the content is persisted, so values set in the handler are
            // written by the same save.
            ContentService.Saving += ContentService_Saving;
        }

        void ContentService_Saving(IContentService sender, SaveEventArgs<IContent> e)
        {
            try
            {
                foreach (IContent content in e.SavedEntities)
                {
                    //check to see if the document type has an SEO Checker property
                    string propertyAlias = UmbracoDocumentHelper.GetPropertyAliasByDataType(content.ContentType.Alias, ReferencedDataTypes.SEOCheckerDataType);
                    // The alias lookup only matches the document type by name, so the content must
                    // also actually have the property before it is read.
                    if (!string.IsNullOrWhiteSpace(propertyAlias) && content.HasProperty(propertyAlias))
                    {
                        //get the data type of the property
                        int dataTypeId = content.PropertyTypes.FirstOrDefault(x => x.Alias == propertyAlias).DataTypeDefinitionId;
                        //get prevalues config for the data type
                        SEOCheckerDataTypeConfig config = GetSEOCheckerConfig(dataTypeId);
                        SetValuesFromMappedProperties(content, propertyAlias, config);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here is logged and swallowed, so one failing entity also skips the
                // entities after it in the batch, while the save itself still goes ahead.
                LogHelper.Error<SetSEOValuesFromMappedProperties>(string.Format("Unable to process mapped properties in the the SEO Checker QuickValidations data type"), ex);
            }
        }

        private SEOCheckerDataTypeConfig GetSEOCheckerConfig(int dataTypeId)
        {
            // Only the first prevalue is read; it holds the whole configuration serialized as one
            // string.
            List<string> preValues = ApplicationContext.Current.Services.DataTypeService.GetPreValuesByDataTypeId(dataTypeId).ToList();
            // With no prevalues or a result that fails to deserialize, an empty config is used,
            // which maps nothing and leaves the content unchanged.
            if (preValues.Any())
                return SerializerHelper.Deserialize<SEOCheckerDataTypeConfig>(preValues[0]) ?? new SEOCheckerDataTypeConfig();
            else
                return new SEOCheckerDataTypeConfig();
        }

        
        private void SetValuesFromMappedProperties(IContent content, string propertyAlias, SEOCheckerDataTypeConfig config)
        {
            //convert existing values from the document
            SEOCheckerValues values = new SEOCheckerValues(content.GetValue(propertyAlias).AsString());
            bool hasChanged = false;
            //if any mapping aliases exist and the content property exists
            if (!string.IsNullOrWhiteSpace(config.TitleMappingAlias) && content.HasProperty(config.TitleMappingAlias))
            {
                //set the document values to the incoming content property
                values.SEOTitle = content.GetValue(config.TitleMappingAlias).AsString();
                hasChanged = true;
            }
            if (!string.IsNullOrWhiteSpace(config.KeywordsMetaAlias) && content.HasProperty(config.KeywordsMetaAlias))
            {
                //set the document values to the incoming content property
                values.SEOKeywords = content.GetValue(config.KeywordsMetaAlias).AsString();
                hasChanged = true;
            }
            if (!string.IsNullOrWhiteSpace(config.DescriptionMetaAlias) && content.HasProperty(config.DescriptionMetaAlias))
            {
                //set the document values to the incoming content property
                values.SEODescription = content.GetValue(config.DescriptionMetaAlias).AsString();
                hasChanged = true;
            }
            // The SEO property is only rewritten when at least one mapping applied, so unmapped
            // pages keep their stored value untouched.
            if (hasChanged)
            {
                //convert back to xml and set on the document
                content.SetValue(propertyAlias, values.ToXmlString());
            }
        }

        
    }
}
