namespace SEOChecker.Extensions.Validation.PageValidation
{
    using HtmlAgilityPack;
    using SEOChecker.Extensions.Umbraco.Context;
    using SEOChecker.Extensions.Umbraco.Document;

    /// <summary>
    /// Checks one rendered page. It sees both the document data and the parsed HTML, and adds
    /// errors to result.
    /// </summary>
    public interface IPageValidator
    {
        /// <summary>
        /// Validate method, errors will be added to the result variable
        /// </summary>
        /// <param name="result">Result variable, all validation errors whould be added to the result list</param>
        /// <param name="document">Document that should be analyzed</param>
        /// <param name="htmlDocument">The html document of the pae that should be analyzed</param>
        /// <param name="contextInfo">Context info of the current umbraco instance</param>
        void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo);

        /// <summary>
        /// Alias of the validator
        /// is used to remove all errors from a given validator
        /// </summary>
        string Alias { get; }
    }
}
