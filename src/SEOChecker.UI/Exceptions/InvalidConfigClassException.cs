using System;

namespace SEOChecker.UI.Exceptions
{
    public class InvalidConfigClassException : ApplicationException
    {
        /// <summary>
        /// Its message names the full name of the type that does not implement IFieldConfiguration.
        /// </summary>
        public InvalidConfigClassException(Type type) : base($"Type {type.FullName} does not implement IFieldConfiguration")
        {

        }
    }
}
