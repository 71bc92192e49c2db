/*
 * Tree kinds; UnKnown is zero, so a default TreeType is UnKnown.
 */
namespace SEOChecker.Model
{
    public enum TreeType
    {
        UnKnown = 0,
        ScheduledValidation = 1
    }
}
