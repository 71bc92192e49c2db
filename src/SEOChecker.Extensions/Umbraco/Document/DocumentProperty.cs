namespace SEOChecker.Extensions.Umbraco.Document
{
    /// <summary>
    /// One property value of a document, tied to a culture and a segment.
    /// </summary>
    public class DocumentProperty
    {
        /// <summary>
        /// Culture and segment default to null when the property does not vary by language or
        /// segment.
        /// </summary>
        public DocumentProperty(string propertyId, string propertyEditorAlias, string alias, object value, string culture = null, string segment = null)
        {
            PropertyId = propertyId;
            PropertyEditorAlias = propertyEditorAlias;
            Alias = alias;
            // Value stays settable after construction while the ids and aliases do not.
            Value = value;
            Culture = culture;
            Segment = segment;
        }

        /// <summary>
        /// Id of the property of the Umbraco Document
        /// </summary>
        public string PropertyId { get; private set; }

        /// <summary>
        /// The alias of the property
        /// In most cases equal to the PropertyId
        /// </summary>
        public string Alias { get; private set; }

        /// <summary>
        /// The property value of the property
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The Property editor alias of the property
        /// </summary>
        public string PropertyEditorAlias { get; private set; }

        /// <summary>
        /// The culture of the page
        /// </summary>
        public string Culture { get; set; }

        /// <summary>
        /// The segment of the page
        /// </summary>
        public string Segment { get; set; }
    }
}
