/*
 * Contract for a paged view: a current page number and a callback for when another page is
 * selected.
 */
namespace SEOChecker.Core.Models.Overviews
{
    public interface IPagedOverview
    {
        void SelectedPageChanged(int newPage);
        int CurrentPage { get; set; }
    }
}
