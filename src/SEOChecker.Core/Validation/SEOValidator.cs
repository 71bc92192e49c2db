/*
 * Runs every IPageValidator found in the loaded assemblies against one downloaded HTML page. Each
 * validator adds its findings to the shared ValidationResult. The validator list is built once and
 * reused for every page.
 */
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System;
using System.Collections.Generic;
using Umbraco.Core.Composing;

namespace SEOChecker.Core.Validation
{
    public class SEOValidator
    {
        private static object _lock = new object();
        private static List<IPageValidator> _validators;

        public static void Validate(ValidationResult validationResult, IUmbracoDocument document, HtmlAgilityPack.HtmlDocument htmlDocument, IContextInfo context)
        {
            foreach (IPageValidator validator in Validators)
            {
                try
                {
                    validator.Parse(validationResult, document, htmlDocument, context);
                }
                catch (Exception)
                {
                }
            }
        }

        internal static List<IPageValidator> Validators
        {
            get
            {
                if (_validators == null)
                {
                    // Checking the field again inside the lock lets only the first caller create
                    // the validators.
                    lock (_lock)
                    {
                        if (_validators == null)
                        {
                            var validators = new List<IPageValidator>();
                            foreach (var type in TypeFinder.FindClassesOfType<IPageValidator>())
                            {
                                validators.Add(Activator.CreateInstance(type) as IPageValidator);
                            }
                            // The list is filled in a local variable and assigned only when
                            // complete, so other callers never see a partly built list.
                            _validators = validators;
                        }
                    }
                }
                return _validators;
            }
        }
    }
}
