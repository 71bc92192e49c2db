/*
 * Property attribute that describes an overview column: its alias, header, whether it can be
 * sorted, and a display template.
 */
using System;
using Umbraco.Core.PropertyEditors;

namespace SEOChecker.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SEOCheckerOverviewField : Attribute
    {
        public string Alias { get; set; }
        public string Header { get; set; }
        public bool AllowSort { get; set; }
        public string Template { get; set; }
    }
}
