/*
 * Copies a posted form value onto a page model property by round-tripping it through JSON.
 */
using System.Reflection;
using Newtonsoft.Json;
using SEOChecker.UI.Definition;
using SEOChecker.UI.Definition.Form;
using SEOChecker.UI.Model;

namespace SEOChecker.UI.TypeExtensions
{
    public static class PropertyInfoExtensions
    {
        public static void SetDynamicPropertyValue(this PropertyInfo prop, FormProperty dynamicProperty, PageModel model, IFieldValueConverter converter = null)
        {
            // A null form property leaves the model untouched.
            if (dynamicProperty != null)
            {
                // The JSON round trip turns the loosely typed posted value into the property's own
                // type; with a converter it is read as a plain object and the converter's result
                // is stored instead.
                var json = JsonConvert.SerializeObject(dynamicProperty.Value);
                object value;

                if (converter != null)
                {
                    value = converter.FromUIValue(JsonConvert.DeserializeObject(json, typeof(object)));
                }
                else
                {
                    value = JsonConvert.DeserializeObject(json, prop.PropertyType);
                }

                prop.SetValue(model, value);
            }
        }


        private static JsonSerializerSettings SerializerSettings => new JsonSerializerSettings
                                                                        {
                                                                            ObjectCreationHandling = ObjectCreationHandling.Auto
                                                                        };

    }
}
