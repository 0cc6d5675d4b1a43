/*
 * List header cell for course and city search results, holding only the title text set by Prepare.
 */
namespace MideNex.ViewModels.GolfGo.SearchViewCells
{
    public class HeaderViewModel : IGolfGoCourseOrCityViewModel
    {
        public string Title { get; private set; }

        public HeaderViewModel Prepare(string headerText)
        {
            Title = headerText;

            return this;
        }
    }
}
