/*
 * Search-list cell for a course, showing name, city, bookable flag, price and formatted location
 * lines. Prepare stores the course and builds a FeeViewModel for the requested number of holes.
 * Both location texts append a bold markup note when the course does not allow non-greenfee
 * players.
 */
using MideNex.GolfGo.Domain.Entities;
using MvvmCross.IoC;

namespace MideNex.ViewModels.GolfGo.SearchViewCells
{
    public class CourseViewModel : IGolfGoCourseOrCityViewModel
    {
        public string CallText => "Bel";
        public string Title => Course?.Name;
        public string City => Course?.City;
        public Course Course { get; private set; }

        public bool IsBookable => Course != null && Course.IsBookable;

        public FeeViewModel Price { get; private set; }

        public string DistanceToRequestedCity
        {
            get
            {
                if (Course != null)
                {
                    // Example: city "Leiden", distance 12, non-greenfee allowed gives "Leiden, 12
                    // km " with a trailing space; if not allowed, the bold note follows.
                    var additionalContent = Course.CanAddNonGreenFeePlayers ? "" : " | <b>alleen voor greenfee spelers</b>";
                    if (string.IsNullOrWhiteSpace(Course.City))
                        return $"{Course.Distance} km {additionalContent}";
                    return $"{Course.City}, {Course.Distance} km {additionalContent}";
                }

                return string.Empty;
            }
        }
        
        public string CityText
        {
            get
            {
                if (Course != null)
                {
                    // Without a city only the note is returned, which is empty when non-greenfee
                    // players are allowed.
                    var additionalContent = Course.CanAddNonGreenFeePlayers ? "" : " | <b>alleen voor greenfee spelers</b>";
                    if (string.IsNullOrWhiteSpace(Course.City))
                        return additionalContent;
                    return $"{Course.City} {additionalContent}";
                }

                return string.Empty;
            }
        }

        public CourseViewModel Prepare(Course model, int? holes)
        {
            Course = model;
            // The fee is built from the same course and hole count, with the long unknown-price
            // text.
            Price = MvxIoCProvider.Instance.IoCConstruct<FeeViewModel>().Prepare(model, holes);

            return this;
        }
    }
}
