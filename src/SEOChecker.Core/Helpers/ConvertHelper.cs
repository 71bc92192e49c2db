/*
 * Maps a boolean to 1 for true and 0 for false.
 */
namespace SEOChecker.Core.Helpers
{
    public class ConvertHelper : SingleTon<ConvertHelper>
    {
        public int ConvertBooleanToInt(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
