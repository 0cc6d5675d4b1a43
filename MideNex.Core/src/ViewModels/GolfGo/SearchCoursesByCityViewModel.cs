/*
 * Shows the golf courses of one city picked on an earlier screen. Prepare stores the city and
 * starts a loader task. That task sets the title, asks the courses use case for courses matching
 * the trimmed city name and the city id, and turns the result into a flat list of header rows and
 * course rows. Selecting a course records it in the shared booking filter and in tracking, then
 * either phones the course or opens the tee-time search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqBuilder;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.Courses.Specifications;
using MideNex.Helpers;
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Models.TeeTimes;
using Course = MideNex.GolfGo.Domain.Entities.Course;
using MideNex.ViewModels.GolfGo.Base;
using MideNex.ViewModels.GolfGo.SearchViewCells;
using Fenmenix.Mvx.Plugin.Connect;

namespace MideNex.ViewModels.GolfGo
{
    public class SearchCoursesByCityViewModel : BaseBookingViewModel, IMvxViewModel<City>, ILoaderViewModel
    {
        /// <summary>
        /// Set in Prepare before the load task is created; GetCourses reads its Id for the request.
        /// </summary>
        private City _city;
        private List<IGolfGoCourseOrCityViewModel> _courses;

        [MvxInject]
        public IGetCoursesUseCase GetCoursesUseCase { get; set; }

        [MvxInject]
        public IConnectPlugin Connect { get; set; }

        public IMvxCommand SelectCourseCommand { get; private set; }

        public List<IGolfGoCourseOrCityViewModel> Courses
        {
            get => _courses;
            set => SetProperty(ref _courses, value);
        }

        /// <summary>
        /// Wraps the load started in Prepare, so its running, finished or failed state can be
        /// observed through MvxNotifyTask.
        /// </summary>
        public MvxNotifyTask Loader { get; private set; }

        public string InformationText => "Ophalen banen";

        public void Prepare(City parameter)
        {
            _city = parameter;
            Loader = MvxNotifyTask.Create(GetAndCreateCourse(_city.Name.Trim()));
        }

        /// <summary>
        /// Hole count handed to every CourseViewModel.Prepare; nothing in this class changes it
        /// from 9.
        /// </summary>
        private int _selectedHoles = 9;
        public SearchCoursesByCityViewModel()
        {
            TrackId = MideNex.Shared.TrackView.GolfGoBaanOpPlaatsKiezen;
            SelectCourseCommand = new MvxAsyncCommand<CourseViewModel>(SelectCourse);
        }

        private async Task GetAndCreateCourse(string cityName)
        {
            Title = "Regio " + cityName;
            var courses = await GetCourses(cityName).ConfigureAwait(false);
            // The list is replaced as a whole instead of being filled in place, so a single
            // property change announces the new rows.
            Courses = CreateCourseViewModel(courses);
        }

        private async Task<List<Course>> GetCourses(string searchTerm)
        {
            var response = await GetCoursesUseCase.Do(new GetCoursesRequest(new AllCoursesQuery(), searchTerm, null, _city.Id, null)).ConfigureAwait(false);

            // A failed response gives an empty list rather than an error, so the screen then shows
            // no headers and no rows.
            if (!response.Success)
            {
                return new List<Course>();
            }
            return response.Result;
        }

        private List<IGolfGoCourseOrCityViewModel> CreateCourseViewModel(List<Course> courses)
        {
            var viewModels = new List<IGolfGoCourseOrCityViewModel>();
            var courseViewModels = courses.Select(c => Mvx.IoCProvider.IoCConstruct<CourseViewModel>().Prepare(c, _selectedHoles)).ToList();

            // Bookable courses come first, then the rest. The two predicates are opposites, so
            // each course lands in exactly one group.
            AddCategory(ref viewModels, courseViewModels, "Beschikbare golfclubs- en banen.", courseVM => courseVM.Course.IsBookable);
            AddCategory(ref viewModels, courseViewModels, "Golfclubs- en banen zonder online beschikbaarheid", courseVM => !courseVM.Course.IsBookable);

            return viewModels;
        }

        private void AddCategory(ref List<IGolfGoCourseOrCityViewModel> viewmodels, List<CourseViewModel> courseViewModels, string title, Func<CourseViewModel, bool> query)
        {
            // Sorted by Distance ascending within the group. A group with no matches adds neither
            // its header nor any rows.
            var nearby = courseViewModels.Where(query).OrderBy(c => c.Course.Distance).ToList();

            if (nearby.Any())
            {
                viewmodels.Add(Mvx.IoCProvider.IoCConstruct<HeaderViewModel>().Prepare(title));
                viewmodels.AddRange(nearby);
            }
        }

        private async Task SelectCourse(CourseViewModel courseViewModel)
        {
            // The course is added to the filter and tracked before the branch, so this also
            // happens for courses that are not bookable.
            BookingFilter.AddCourse(courseViewModel.Course);
            UpdateFilter();
            TrackSelectCourse(courseViewModel.Course);

            // Courses without online availability are phoned through the Connect plugin with their
            // name and number instead of navigating.
            if (!courseViewModel.Course.IsBookable)
            {
                Connect.MakeCall(courseViewModel.Course.Name, courseViewModel.Course.PhoneNumber);
            }
            else
            {
                await NavigationService.Navigate<SearchTimeViewModel>().ConfigureAwait(false);
            }
        }

        private void TrackSelectCourse(Course course)
        {
            // The selected course is always reported in slot "1", whatever its position in the
            // list.
            var selectPromotion = new SelectPromotionEvent
            {
                Promotion = new Promotion()
                {
                    Promotion_Name = course.Name.ToLower(),
                    Promotion_Id = course.CourseNumber.ToString(),
                    Creative_Name = course.IsBookable ? "list/available" : "list/unavailable",
                    Creative_Slot = 1.ToString()
                }
            };
            Tracker.TrackEcommerceEvent(EcommerceEventType.select_promotion, selectPromotion, BookingFilter.TrackingProperties);
        }
    }
}
