/*
 * Drives the combined course and city search screen. The overridden Search runs the cities and
 * courses use cases together for a term and rebuilds Items as grouped rows: bookable courses,
 * courses without online booking, then cities. Each group sits under a header and is left out when
 * empty. Each time the view appears, the stored booking is cleared and the filter is recreated.
 * Choosing an unbookable course phones it, a bookable one goes into the filter before the tee-time
 * search, and a city opens SearchCoursesByCityViewModel for that city.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LinqBuilder;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.Courses.Specifications;
using MideNex.Helpers;
using MideNex.Services.BookingFilter;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.TeeTimes;
using Course = MideNex.GolfGo.Domain.Entities.Course;
using MideNex.ViewModels.GolfGo.Base;
using MideNex.ViewModels.GolfGo.SearchViewCells;
using Fenmenix.Mvx.Plugin.Connect;

namespace MideNex.ViewModels.GolfGo
{
    public class SearchCoursesOrCitiesViewModel : BaseBookingSearchViewModel<IGolfGoCourseOrCityViewModel>
    {
        /// <summary>
        /// Header text for the city group, which is placed after both course groups.
        /// </summary>
        private const string _citiesTitle = "Plaatsen";
        /// <summary>
        /// Passed to every CourseViewModel.Prepare, the same value the by-city screen uses.
        /// </summary>
        private const int _selectedHoles = 9;

        [MvxInject]
        public ILogger Logger { get; set; }

        [MvxInject]
        public IGetCoursesUseCase GetCoursesUseCase { get; set; }

        [MvxInject]
        public IGetCitiesUseCase GetCitiesUseCase { get; set; }

        [MvxInject]
        public IUpdateBookingUseCase UpdateBookingUseCase { get; set; }

        [MvxInject]
        public IGetCourseDetailsUseCase GetCourseDetailsUseCase { get; set; }
        
        [MvxInject]
        public IConnectPlugin Connect { get; set; }

        public SearchCoursesOrCitiesViewModel()
        {
            Title = "Selecteer golfbaan";
            TrackId = TrackView.GolfGoBaanOfPlaatsZoeken;
            HintText = "Zoek op baan of plaats";
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Started without awaiting, so the reset runs while the view is already showing; it
            // repeats on each appearance.
            MvxNotifyTask.Create(ResetFilterAndBooking);
        }

        private async Task ResetFilterAndBooking()
        {
            // The stored booking is cleared first. Only then is a new empty BookingFilter created
            // and published with UpdateFilter, so earlier course choices do not carry into a new
            // search.
            await UpdateBookingUseCase.Do(new UpdateBookingRequest(null)).ConfigureAwait(false);

            BookingFilter = new BookingFilter();
            UpdateFilter();
        }

        private async Task<List<City>> GetCities(string searchTerm)
        {
            var response = await GetCitiesUseCase.Do(new GetCitiesRequest(searchTerm)).ConfigureAwait(false);

            // Failure gives an empty list, so if only one source fails, the other source's rows
            // still appear.
            if (!response.Success)
            {
                return new List<City>();
            }
            return response.Result;
        }

        private async Task<List<Course>> GetCourses(string searchTerm)
        {
            // The city id argument is null here, unlike the by-city screen, which passes the
            // chosen city's id.
            var response = await GetCoursesUseCase.Do(new GetCoursesRequest(new AllCoursesQuery(), searchTerm, null, null, null)).ConfigureAwait(false);

            if (!response.Success)
            {
                return new List<Course>();
            }
            
            // Impressions are tracked only for successful responses, in the order the service
            // returned the courses.
            TrackSearchCourseResult(response.Result);

            return response.Result;
        }

        private List<IGolfGoCourseOrCityViewModel> CombineAndAddCoursesAndCity(List<Course> courses, List<City> cities)
        {
            var viewModels = new List<IGolfGoCourseOrCityViewModel>();
            // Null inputs become empty lists, so a null from either source just drops that group.
            var courseViewModels = courses?.Select(c => Mvx.IoCProvider.IoCConstruct<CourseViewModel>().Prepare(c, _selectedHoles)).ToList() ?? new List<CourseViewModel>();
            var cityViewModels = cities?.Select(c => Mvx.IoCProvider.IoCConstruct<CityViewModel>().Prepare(c)).ToList() ?? new List<CityViewModel>();

            if (courseViewModels.Any())
            {
                AddCategory(ref viewModels, courseViewModels, "Beschikbare golfclubs- en banen.", courseVM => courseVM.Course.IsBookable);
                AddCategory(ref viewModels, courseViewModels, "Golfclubs- en banen zonder online beschikbaarheid", courseVM => !courseVM.Course.IsBookable);
            }

            if (cityViewModels.Any())
            {
                viewModels.Add(Mvx.IoCProvider.IoCConstruct<HeaderViewModel>().Prepare(_citiesTitle));
                viewModels.AddRange(cityViewModels);
            }

            return viewModels;
        }

        private void AddCategory(ref List<IGolfGoCourseOrCityViewModel> viewmodels, List<CourseViewModel> courseViewModels, string title, Func<CourseViewModel, bool> query)
        {
            // OrderBy is stable, so courses with equal IsNearby values keep the order the service
            // returned.
            var nearby = courseViewModels.Where(query).OrderBy(c => c.Course.IsNearby).ToList();

            if (nearby.Any())
            {
                viewmodels.Add(Mvx.IoCProvider.IoCConstruct<HeaderViewModel>().Prepare(title));
                viewmodels.AddRange(nearby);
            }
        }

        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            // Both requests run concurrently. The tuple comes back in argument order, cities
            // first, and Items is replaced only after both have finished.
            var (cities, courses) = await TasksHelper.WhenAll(GetCities(searchTerm), GetCourses(searchTerm)).ConfigureAwait(false);
            Items = CombineAndAddCoursesAndCity(courses, cities);
        }

        protected override void ItemSelected(IGolfGoCourseOrCityViewModel item)
        {
            // The synchronous override starts the async work as an MvxNotifyTask that it does not
            // await.
            MvxNotifyTask.Create(async () =>
                {
                    await ItemSelectedAsync(item).ConfigureAwait(false);
                }
            );
        }

        private async Task ItemSelectedAsync(IGolfGoCourseOrCityViewModel item)
        {
            var courseViewModel = item as CourseViewModel;
            if (courseViewModel != null)
            {
                // Unbookable courses are phoned and tracked as a call event, then the method
                // returns without touching the filter or navigating.
                if (!courseViewModel.Course.IsBookable)
                {
                    Connect.MakeCall(courseViewModel.Course.Name, courseViewModel.Course.PhoneNumber);
                    
                    await Tracker.TrackEvent("call_golf_course", customDimensions: new Dictionary<string, string>
                    {
                        {"promotion_name", courseViewModel.Course.Name}
                    });
                    return;
                }

                // The course is added and the filter is published before navigating to the
                // tee-time search.
                BookingFilter.AddCourse(courseViewModel.Course);
                UpdateFilter();
                
                TrackSelectCourse(courseViewModel.Course);

                await NavigationService.Navigate<SearchTimeViewModel>().ConfigureAwait(false);
            }

            // An item that matches neither cast, such as a header row, leads to no action.
            var city = item as CityViewModel;
            if (city != null)
            {
                // The City goes to SearchCoursesByCityViewModel, whose Prepare uses it to load
                // that city's courses.
                await NavigationService.Navigate<SearchCoursesByCityViewModel, City>(city.City).ConfigureAwait(false);

            }
        }

        private void TrackSearchCourseResult(List<Course> courses)
        {
            var impressions = new ViewPromotionEvent();
            impressions.Promotions = new List<Promotion>();
            foreach (var course in courses)
            {
                // Creative_Slot is the zero-based index in the service's list, so three courses
                // give "0", "1" and "2". This is not the grouped display order, and for equal
                // entries IndexOf returns the first match.
                var promotion = new Promotion
                {
                    Promotion_Name = course.Name.ToLower(),
                    Promotion_Id = course.CourseNumber.ToString(),
                    Creative_Name = course.IsBookable ? "list/available" : "list/unavailable",
                    Creative_Slot = courses.IndexOf(course).ToString()
                };
                impressions.Promotions.Add(promotion);
            }

            Tracker.TrackEcommerceEvent(EcommerceEventType.view_promotion, impressions, BookingFilter.TrackingProperties);
        }

        private void TrackSelectCourse(Course course)
        {
            // The chosen course is always reported in slot "1", independent of the impression
            // slots set above.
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
