namespace MideNex.ViewModels.GolfGo.SearchViewCells
{
    /// <summary>
    /// A cell of the course-or-city search list: a course, a city or a header.
    /// </summary>
    public interface IGolfGoCourseOrCityViewModel
    {
    }
}
