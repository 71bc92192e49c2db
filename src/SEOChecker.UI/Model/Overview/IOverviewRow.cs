namespace SEOChecker.UI.Model.Overview
{
    /// <summary>
    /// Marks a row of an overview (issue lists, redirects, queue) shown by OverviewPageModel.
    /// </summary>
    public interface IOverviewRow
    {
    }
}
