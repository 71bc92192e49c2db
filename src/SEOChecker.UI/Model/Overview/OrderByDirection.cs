/*
 * Sort direction for overview ordering: ascending or descending.
 */
namespace SEOChecker.UI.Model.Overview
{
    public enum OrderByDirection
    {
        Asc,
        Desc
    }
}
