/*
 * Plain pair of an integer id and a string value, with no behaviour.
 */
namespace SEOChecker.UI.Model
{
    public class IdValue
    {
        public int Id { get; set; }

        public string Value { get; set; }
    }
}
