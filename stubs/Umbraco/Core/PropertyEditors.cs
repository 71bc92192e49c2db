// Stand-in for the Umbraco 8 host: property editors (data editors, value editors, configuration
// editors) and published property value converters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Editors;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Core.Services;

namespace Umbraco.Core.PropertyEditors
{
    /// <summary>
    /// Property editors here are described by their attribute and convert nothing on the way to or
    /// from the editor. Configuration is stored as JSON: either a plain dictionary or, for a typed
    /// configuration, the properties marked with a field attribute, keyed by that attribute's key.
    /// </summary>
    public static class ValueTypes
    {
        public const string Text = "TEXT";
        public const string String = "STRING";
        public const string Integer = "INT";
        public const string Json = "JSON";
    }

    [Flags]
    public enum EditorType
    {
        PropertyValue = 1,
        MacroParameter = 2
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DataEditorAttribute : Attribute
    {
        public DataEditorAttribute(string alias, string name, string view)
        {
            Alias = alias;
            Name = name;
            View = view;
        }

        public string Alias { get; }
        public string Name { get; }
        public string View { get; }
        public bool HideLabel { get; set; }
        public string Group { get; set; }
        public string Icon { get; set; }
        public string ValueType { get; set; } = ValueTypes.String;
    }

    public interface IDataValueEditor
    {
        string View { get; }
        string ValueType { get; }
        bool HideLabel { get; }
        object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null);
        object FromEditor(ContentPropertyData editorValue, object currentValue);
    }

    public interface IConfigurationEditor
    {
        IList<ConfigurationField> Fields { get; }
        object FromDatabase(string configurationJson);
        string ToDatabase(object configuration);
    }

    public interface IDataEditor
    {
        string Alias { get; }
        string Name { get; }
        IDataValueEditor GetValueEditor();
        IDataValueEditor GetValueEditor(object configuration);
        IConfigurationEditor GetConfigurationEditor();
    }

    /// <summary>A property editor: its attribute names it, its value editor converts its values.</summary>
    public class DataEditor : IDataEditor
    {
        /// <summary>
        /// The type argument is dropped, so no editor type is recorded, while Umbraco's data editor
        /// keeps it as its Type.
        /// </summary>
        public DataEditor(ILogger logger, EditorType type = EditorType.PropertyValue)
        {
            Logger = logger;
            Attribute = GetType().GetCustomAttribute<DataEditorAttribute>(false);
        }

        protected ILogger Logger { get; }

        protected DataEditorAttribute Attribute { get; }

        public string Alias => Attribute?.Alias;

        public string Name => Attribute?.Name;

        public IDataValueEditor GetValueEditor() => CreateValueEditor();

        /// <summary>
        /// The configuration is ignored and, by default, a new value editor is made on each call;
        /// Umbraco hands the configuration to the value editor it returns.
        /// </summary>
        public IDataValueEditor GetValueEditor(object configuration) => CreateValueEditor();

        public IConfigurationEditor GetConfigurationEditor() => CreateConfigurationEditor();

        protected virtual IDataValueEditor CreateValueEditor() => new DataValueEditor(Attribute);

        protected virtual IConfigurationEditor CreateConfigurationEditor() => new ConfigurationEditor();
    }

    /// <summary>Stores what the editor posts and gives back what is stored.</summary>
    public class DataValueEditor : IDataValueEditor
    {
        public DataValueEditor(DataEditorAttribute attribute)
        {
            View = attribute?.View;
            ValueType = attribute?.ValueType ?? ValueTypes.String;
            HideLabel = attribute?.HideLabel ?? false;
        }

        public string View { get; set; }
        public string ValueType { get; set; }
        public bool HideLabel { get; set; }

        /// <summary>
        /// Both directions pass the value through unchanged, whereas Umbraco's value editor
        /// converts it by its value type, parsing JSON values, for example.
        /// </summary>
        public virtual object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null)
            => property.GetValue(culture, segment);

        public virtual object FromEditor(ContentPropertyData editorValue, object currentValue)
            => editorValue.Value;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurationFieldAttribute : Attribute
    {
        public ConfigurationFieldAttribute(string key, string name, string view)
        {
            Key = key;
            Name = name;
            View = view;
        }

        public string Key { get; }
        public string Name { get; }
        public string View { get; }
        public string Description { get; set; }
    }

    public class ConfigurationField
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string View { get; set; }
        public string Description { get; set; }
        public string PropertyName { get; set; }
    }

    /// <summary>A configuration kept as a dictionary of values.</summary>
    public class ConfigurationEditor : IConfigurationEditor
    {
        public virtual IList<ConfigurationField> Fields { get; } = new List<ConfigurationField>();

        public virtual object FromDatabase(string configurationJson)
            => string.IsNullOrWhiteSpace(configurationJson) ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(configurationJson);

        public virtual string ToDatabase(object configuration) => configuration == null ? null : JsonConvert.SerializeObject(configuration);
    }

    /// <summary>A configuration of type TConfiguration, stored as JSON keyed by its fields' keys.</summary>
    public class ConfigurationEditor<TConfiguration> : ConfigurationEditor
        where TConfiguration : new()
    {
        public ConfigurationEditor()
        {
            foreach (var property in typeof(TConfiguration).GetProperties())
            {
                var field = property.GetCustomAttribute<ConfigurationFieldAttribute>();
                if (field != null)
                    Fields.Add(new ConfigurationField { Key = field.Key, Name = field.Name, View = field.View, Description = field.Description, PropertyName = property.Name });
            }
        }

        public override object FromDatabase(string configurationJson)
        {
            var configuration = new TConfiguration();
            if (string.IsNullOrWhiteSpace(configurationJson))
                return configuration;
            var values = JObject.Parse(configurationJson);
            foreach (var field in Fields)
            {
                var token = values[field.Key];
                if (token == null || token.Type == JTokenType.Null)
                    continue;
                var property = typeof(TConfiguration).GetProperty(field.PropertyName);
                property.SetValue(configuration, token.ToObject(property.PropertyType));
            }
            return configuration;
        }

        public override string ToDatabase(object configuration)
        {
            if (configuration == null)
                return null;
            var values = new JObject();
            foreach (var field in Fields)
            {
                var value = typeof(TConfiguration).GetProperty(field.PropertyName).GetValue(configuration);
                values[field.Key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            }
            return values.ToString(Formatting.None);
        }
    }

    public enum PropertyCacheLevel
    {
        Unknown = 0,
        Element = 1,
        Elements = 2,
        Snapshot = 3,
        None = 4
    }

    public interface IPropertyValueConverter
    {
        bool IsConverter(PublishedPropertyType propertyType);
        Type GetPropertyValueType(PublishedPropertyType propertyType);
        PropertyCacheLevel GetPropertyCacheLevel(PublishedPropertyType propertyType);
        object ConvertSourceToIntermediate(IPublishedElement owner, PublishedPropertyType propertyType, object source, bool preview);
        object ConvertIntermediateToObject(IPublishedElement owner, PublishedPropertyType propertyType, PropertyCacheLevel referenceCacheLevel, object inter, bool preview);
    }

    public abstract class PropertyValueConverterBase : IPropertyValueConverter
    {
        public virtual bool IsConverter(PublishedPropertyType propertyType) => false;

        public virtual Type GetPropertyValueType(PublishedPropertyType propertyType) => typeof(object);

        public virtual PropertyCacheLevel GetPropertyCacheLevel(PublishedPropertyType propertyType) => PropertyCacheLevel.Snapshot;

        public virtual object ConvertSourceToIntermediate(IPublishedElement owner, PublishedPropertyType propertyType, object source, bool preview) => source;

        public virtual object ConvertIntermediateToObject(IPublishedElement owner, PublishedPropertyType propertyType, PropertyCacheLevel referenceCacheLevel, object inter, bool preview) => inter;
    }
}
