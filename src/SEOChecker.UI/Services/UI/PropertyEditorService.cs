/*
 * Maps a page model's public properties marked with SEOCheckerEditorField to form properties
 * grouped in tabs, and back again. SetUmbPropertyCollection rebuilds the tabs from the model's
 * current values, choosing a view and config and converting each value for the UI. SetProperties
 * reads the posted values out of those tabs by alias and writes them into the model's properties.
 * An alias missing from the tabs finds nothing to write, so the tabs must already hold the posted
 * properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Definition;
using SEOChecker.UI.Definition.Form;
using SEOChecker.UI.Exceptions;
using SEOChecker.UI.Helpers;
using SEOChecker.UI.Model;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Core;

namespace SEOChecker.UI.Services.UI
{
    public partial class PropertyEditorService : SingleTon<PropertyEditorService>
    {
        public void SetUmbPropertyCollection(PageModel model)
        {
            // Tabs are rebuilt from scratch on each call, so earlier properties and tab order are
            // dropped.
            model.Tabs.Clear();

            foreach (var prop in GetSEOCheckerEditorFieldProperties(model))
            {
                var seoCheckerEditorField = prop.GetCustomAttribute<SEOCheckerEditorField>();

                // Fields for which RenderField returns false get no form property and no tab
                // entry.
                if (model.RenderField(seoCheckerEditorField.Alias))
                {

                    // Label and Description hold translation keys at this point; LocalizeLabels
                    // can later swap them for text.
                    var property = new FormProperty()
                                       {
                                           Alias = seoCheckerEditorField.Alias,
                                           Description = seoCheckerEditorField.DescriptionKey,
                                           Label = seoCheckerEditorField.NameKey,
                                           Editor = seoCheckerEditorField.PropertyEditorAlias,
                                           Value = prop.GetValue(model),
                                           View = seoCheckerEditorField.View,
                                           HideLabel = seoCheckerEditorField.HideLabel
                                       };

                    // The four SEOChecker editor aliases get a bundled view, replacing any View
                    // set on the attribute.
                    if (seoCheckerEditorField.PropertyEditorAlias.Equals(Constants.UIFields.SEOCheckerDropDownField))
                    {
                        property.View = "/app_plugins/seochecker/fields/dropdownselector.html";
                    }

                    if (seoCheckerEditorField.PropertyEditorAlias.Equals(Constants.UIFields.SEOCheckerBooleanCheckBoxField))
                    {
                        property.View = "/app_plugins/seochecker/fields/booleancheckbox.html";
                    }

                    if (seoCheckerEditorField.PropertyEditorAlias.Equals(Constants.UIFields.SEOCheckerCheckBoxList))
                    {
                        property.View = "/app_plugins/seochecker/fields/checkboxlist.html";
                    }

                    if (seoCheckerEditorField.PropertyEditorAlias.Equals(Constants.UIFields.SEOCheckerTextField))
                    {
                        property.View = "/app_plugins/seochecker/fields/textbox.html";
                    }
                    
                    // A converter type must implement IFieldValueConverter and is created per
                    // field with its parameterless constructor; any other type throws
                    // InvalidFieldValueConverterClassException.
                    if (seoCheckerEditorField.FieldValueConverter != null)
                    {
                        if (typeof(IFieldValueConverter).IsAssignableFrom(seoCheckerEditorField.FieldValueConverter))
                        {
                            var converter = (IFieldValueConverter)System.Activator.CreateInstance(seoCheckerEditorField.FieldValueConverter);
                            property.Value = converter.ToUIValue(property.Value);
                        }
                        else
                        {
                            throw new InvalidFieldValueConverterClassException(seoCheckerEditorField.FieldValueConverter);
                        }
                    }

                    // The resolved editor supplies a view only when none was set above; a view not
                    // ending in html becomes a path under the Umbraco folder.
                    var propertyEditor = SingleTon<PropertyEditorResolver>.Instance.GetByAlias(seoCheckerEditorField.PropertyEditorAlias);
                    if (propertyEditor != null)
                    {
                        if (string.IsNullOrEmpty(property.View) && propertyEditor.View != null)
                        {
                            property.View = propertyEditor.View.EnsureViewPluginsPath();
                        }
                    }

                    // Config types follow the same rule as converters and throw
                    // InvalidConfigClassException when they don't implement IFieldConfiguration.
                    if (seoCheckerEditorField.FieldConfiguration != null)
                    {
                        if (typeof(IFieldConfiguration).IsAssignableFrom(seoCheckerEditorField.FieldConfiguration))
                        {
                            var config = (IFieldConfiguration)System.Activator.CreateInstance(seoCheckerEditorField.FieldConfiguration);
                            property.Config = config.GetConfig();
                        }
                        else
                        {
                            throw new InvalidConfigClassException(seoCheckerEditorField.FieldConfiguration);
                        }
                    }
                    
                    // Fields with no tab alias land in the shared default tab; tabs are created in
                    // the order fields are met.
                    model.EnsureTab(seoCheckerEditorField.TabAlias, seoCheckerEditorField.TabKey).Properties.Add(property);
                }
            }
        }

        public void SetProperties(PageModel model)
        {

            foreach (var prop in GetSEOCheckerEditorFieldProperties(model))
            {
                var seoCheckerEditorField = prop.GetCustomAttribute<SEOCheckerEditorField>();
                var propAlias = seoCheckerEditorField.Alias;

                // With a converter the posted value passes through FromUIValue before being
                // stored; without one it is deserialized straight into the property type.
                if (seoCheckerEditorField.FieldValueConverter != null)
                {
                    if (typeof(IFieldValueConverter).IsAssignableFrom(seoCheckerEditorField.FieldValueConverter))
                    {
                        var converter = (IFieldValueConverter)System.Activator.CreateInstance(seoCheckerEditorField.FieldValueConverter);

                        // If no form property has this alias, FirstOrDefault gives null and
                        // SetDynamicPropertyValue leaves the model property unchanged.
                        prop.SetDynamicPropertyValue(
                            model.GetAllProperties().FirstOrDefault(p => p.Alias.Equals(propAlias)),
                            model,
                            converter);
                    }
                    else
                    {
                        throw new InvalidFieldValueConverterClassException(seoCheckerEditorField.FieldValueConverter);
                    }
                }
                else
                {
                    prop.SetDynamicPropertyValue(
                        model.GetAllProperties().FirstOrDefault(p => p.Alias.Equals(propAlias)),
                        model);
                }
            }
        }

        private IEnumerable<PropertyInfo> GetSEOCheckerEditorFieldProperties(PageModel model)
        {
            // Only public properties carrying SEOCheckerEditorField are yielded, in the order
            // GetPublicProperties returns them, which fixes field and tab order.
            var properties = model.GetType().GetPublicProperties();
            foreach (var prop in properties)
            {
                var seoCheckerEditorField = prop.GetCustomAttribute<SEOCheckerEditorField>();
                if (seoCheckerEditorField != null)
                {
                    yield return prop;
                }
            }
        }
    }
}
