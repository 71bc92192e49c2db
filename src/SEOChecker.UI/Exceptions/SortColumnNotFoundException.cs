using System;

namespace SEOChecker.UI.Exceptions
{
    public class SortColumnNotFoundException : ApplicationException
    {
        /// <summary>
        /// Its message names both the requested column and the full name of the class.
        /// </summary>
        public SortColumnNotFoundException(string column,Type type) : base($"Class {type.FullName} does contail property {column}")
        {
        }
    }
}
