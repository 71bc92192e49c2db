using System;

namespace SEOChecker.UI.Exceptions
{
    public class InvalidFieldValueConverterClassException :ApplicationException
    {
        /// <summary>
        /// Its message names the full name of the type that does not implement
        /// IFieldValueConverter.
        /// </summary>
        public InvalidFieldValueConverterClassException(Type type) : base($"Type {type.FullName} does not implement IFieldValueConverter")
        {
        }
    }
}
