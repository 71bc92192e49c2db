/*
 * Property attribute that describes how a model property appears as a backoffice editor field: its
 * alias, localization keys, view, tab, editor alias, required flag, and optional configuration and
 * value-converter types.
 */
using System;

namespace SEOChecker.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SEOCheckerEditorField : Attribute
    {
       public string Alias { get; set; }
       public string NameKey{ get; set; }
       public string DescriptionKey { get; set; }
       public string View { get; set; }
       public bool Required { get; set; }
       public string TabAlias { get; set; }
       public string TabKey { get; set; }
       public string PropertyEditorAlias { get; set; }
       public bool HideLabel { get; set; }
       public Type FieldConfiguration { get; set; }
       public Type FieldValueConverter { get; set; }
    }
}
