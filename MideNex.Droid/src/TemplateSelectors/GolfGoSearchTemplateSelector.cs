/*
 * Two MvvmCross template selectors map search row view models to RecyclerView layouts in two
 * steps. SelectItemViewType turns each item into an integer view type, and GetItemLayoutId reads
 * that integer back as a CityOrCourse value to pick a layout. The first selector handles courses,
 * cities and headers. The second shows courses with a distance layout and treats every other item
 * as a header. The literal numbers and the enum must change together, or rows get the wrong
 * layout.
 */
using MideNex.ViewModels.GolfGo.SearchViewCells;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace MideNex.Droid.TemplateSelectors
{
    public class GolfGoCityOrCourseTemplateSelector : MvxTemplateSelector<IGolfGoCourseOrCityViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            switch ((CityOrCourse)fromViewType)
            {
                case CityOrCourse.Course:
                    return Resource.Layout.golf_go_search_course_cell;
                case CityOrCourse.City:
                    return Resource.Layout.golf_go_search_city_cell;
                case CityOrCourse.Header:
                    return Resource.Layout.golf_go_search_header_cell;
                // Unknown view types fall back to the header layout.
                default:
                    return Resource.Layout.golf_go_search_header_cell;
            }
        }

        protected override int SelectItemViewType(IGolfGoCourseOrCityViewModel forItemObject)
        {
            switch (forItemObject)
            {
                // The values 1, 0 and 2 are cast to CityOrCourse in GetItemLayoutId, so they must
                // match that enum's numbers for Course, City and Header.
                case CourseViewModel _:
                    return
                        1;
                case CityViewModel _:
                    return
                        0;
                case HeaderViewModel _:
                    return
                        2;
                default:
                    // Any other item type gets view type 2 and so the header layout.
                    return 2;
            }
        }
    }
    public class GolfGoCourseTemplateSelector : MvxTemplateSelector<IGolfGoCourseOrCityViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            switch ((CityOrCourse)fromViewType)
            {
                case CityOrCourse.Course:
                    return Resource.Layout.golf_go_search_course_with_distance_cell;
                case CityOrCourse.Header:
                    return Resource.Layout.golf_go_search_header_cell;
                default:
                    return Resource.Layout.golf_go_search_header_cell;
            }
        }

        protected override int SelectItemViewType(IGolfGoCourseOrCityViewModel forItemObject)
        {
            switch (forItemObject)
            {
                // There is no City case here, so city items fall to the default and render with
                // the header layout.
                case CourseViewModel _:
                    return
                        1;
                case HeaderViewModel _:
                    return
                        2;
                default:
                    return 2;
            }
        }
    }
}
