/*
 * Search-list cell for a city, titled with the city's name, or null until Prepare sets a city.
 */
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.ViewModels.GolfGo.SearchViewCells
{
    public class CityViewModel : IGolfGoCourseOrCityViewModel
    {
        public string Title => City?.Name;
        public City City { get; private set; }

        public CityViewModel Prepare(City model)
        {
            City = model;

            return this;
        }
    }
}
