/*
 * Pairs a parameter name with a value of any type.
 */
namespace SEOChecker.Core.Models.Overviews
{
    public class DBParameter
    {
        public string ParameterName { get; set; }
        public object ParameterValue { get; set; }
    }
}
