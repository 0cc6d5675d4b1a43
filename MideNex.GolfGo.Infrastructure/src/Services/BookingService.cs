/*
 * Adapts the tee-times service to the GolfGo domain. Course, city, tee-time and loop results are
 * fetched remotely, mapped into domain entities where needed, and optionally narrowed by a
 * specification. Course searches merge four result groups, each tagged with bookable and nearby
 * flags, into one list before the specification runs. Course details go through FetchLatestAsync
 * in app storage with a one-day window, which calls back into GetCourseWithDetailsRemote. Bookings
 * are converted into the service's BookingInformation request, and failures from posting one are
 * rethrown as BookingException.
 */
using LinqBuilder;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Entities;
using MideNex.GolfGo.Domain.Contracts.Services;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.TeeTimes;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.TeeTimes;
using MideNex.Shared.Responses.TeeTimesService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Course = MideNex.GolfGo.Domain.Entities.Course;
using TeeTime = MideNex.GolfGo.Domain.Entities.TeeTimes.TeeTime;

namespace MideNex.GolfGo.Infrastructure.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class BookingService : IBookingService
    {
        /// <summary>
        /// Remote source for all course, city, tee-time, loop and booking data in this class.
        /// </summary>
        private readonly ITeeTimesService _teeTimesService;
        /// <summary>
        /// Used only by GetCourseWithDetails, as the store behind FetchLatestAsync.
        /// </summary>
        private readonly IStorageService _storage;

        public BookingService(
            ITeeTimesService teeTimesService,
            IStorageService storage)
        {
            _teeTimesService = teeTimesService;
            _storage = storage;
        }

        public async Task<List<Course>> GetCourses(ISpecification<Course> query, string searchTerm, int? holes, int? cityId, int? courseId)
        {
            // A null hole count defaults to nine, which also makes the later (int) cast safe; for
            // example, holes = null queries nine-hole courses.
            holes ??= 9;

            var result = await this._teeTimesService
                .GetCoursesAsync(searchTerm, (int)holes, cityId, courseId, System.Threading.CancellationToken.None)
                .ConfigureAwait(false);

            // The flag pairs tag each group: Courses are bookable and not nearby, NearbyCourses
            // are bookable and nearby, NonBookableNearbyCourses are not bookable but nearby, and
            // NonBookableCourses are neither. The list keeps that group order.
            var filteredResult = this.GetGolfGoCourses(result.Courses, true, false);
            filteredResult.AddRange(this.GetGolfGoCourses(result.NearbyCourses, true, true));
            filteredResult.AddRange(this.GetGolfGoCourses(result.NonBookableNearbyCourses, false, true));
            filteredResult.AddRange(this.GetGolfGoCourses(result.NonBookableCourses, false, false));
            
            // The specification runs after merging, so it can filter across all four groups and
            // see their bookable and nearby flags.
            return filteredResult
                .ExeSpec(query)
                .ToList();
        }

        public async Task<List<City>> GetCities(string searchTerm)
        {
            // Cities are passed through from the service without mapping or filtering.
            return await this._teeTimesService
                .GetCitiesAsync(searchTerm)
                .ConfigureAwait(false);
        }

        public async Task<List<TeeTime>> GetTeeTimes(ISpecification<TeeTime> query, int courseNumber, int loopNumber, int holes, int players, DateTime from, DateTime to)
        {
            var teeTimes = await this._teeTimesService
                .GetTeeTimesAsync(courseNumber, loopNumber, holes, players, from, to)
                .ConfigureAwait(false);

            // The specification is evaluated on the converted domain TeeTime objects, not on the
            // service models.
            return this.ConvertTeeTimes(teeTimes)
                .ExeSpec(query)
                .ToList();
        }

        public async Task<IEnumerable<Shared.Models.TeeTimes.Loop>> GetLoopsOfCourse(int courseNumber)
        {
            var courseDetails = await this._teeTimesService.GetCourseDetailsAsync(courseNumber).ConfigureAwait(false);
            // Loops are returned as the service's own models, with no domain conversion.
            return courseDetails.Loops;
        }

        public async Task<string> Book(Domain.Entitites.Booking.Booking booking, Shared.Models.Profile profile)
        {
            // The request conversion sits inside the try, so a failure while building it also
            // surfaces as a BookingException.
            try
            {
                var bookingInformation = this.ConvertTeeTimeBookingToBookingInformation(booking, profile);
                var bookingResult = await this._teeTimesService.PostTeeTimeAsync(bookingInformation).ConfigureAwait(false);
                return bookingResult.FlightNumber;
            }
            catch (PostTeeTimeException ex)
            {
                // Service and webservice exceptions keep their ErrorCode in the BookingException,
                // while any other exception is wrapped with its message only.
                throw new BookingException(ex.Message, ex.ErrorCode);
            }
            catch (WebserviceException ex)
            {
                throw new BookingException(ex.Message, ex.ErrorCode);
            }
            catch (Exception ex)
            {
                throw new BookingException(ex.Message);
            }
        }

        public async Task<Course> GetCourseWithDetails(int courseNumber)
        {
            // Each course gets its own cache key; for example, course 42 uses "course_42".
            var key = $"course_{courseNumber}";

            // The fetch function, app storage type and one-day fetchUnlessTimePassed are handed to
            // the storage service, which decides whether to call GetCourseWithDetailsRemote or
            // return stored data.
            return await _storage.FetchLatestAsync(
                key: key,
                fetchFunction: () => { return this.GetCourseWithDetailsRemote(courseNumber); },
                type: StorageType.App,
                fetchUnlessTimePassed: TimeSpan.FromDays(1)).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike GetGolfGoCourses, bookable comes from the service's IsBookable, and nearby is
        /// always false here.
        /// </summary>
        public async Task<Course> GetCourseWithDetailsRemote(int courseNumber)
        {
            var courseDetails = await this._teeTimesService.GetCourseDetailsAsync(courseNumber).ConfigureAwait(false);

            return new Course(
                courseNumber: courseDetails.CourseNumber,
                name: courseDetails.Name,
                imgUrl: courseDetails.ImgUrl,
                address: courseDetails.Address,
                postalCode: courseDetails.Postalcode,
                city: courseDetails.City,
                phoneNumber: courseDetails.PhoneNumber,
                distance: courseDetails.Distance,
                latitude: courseDetails.Latitude,
                longitude: courseDetails.Longitude,
                description: courseDetails.Description,
                fee: courseDetails.Fee,
                nineHolesFee: courseDetails.NineHolesFee,
                eighteenHolesFee: courseDetails.EighteenHolesFee,
                allowedPlayerTypes: courseDetails.AllowedPlayerTypes,
                bookable: courseDetails.IsBookable,
                nearby: false);
        }

        /// <summary>
        /// Maps service course models to domain courses field by field. Bookable and nearby are not
        /// read from the model but supplied by the caller for each result group. The result is a
        /// materialized List so GetCourses can AddRange onto it.
        /// </summary>
        internal List<Course> GetGolfGoCourses(IEnumerable<Shared.Models.TeeTimes.Course> courses, bool bookable, bool nearby)
        {
            var golfGoCourses = courses.Select(course =>
            {
                return new Course(
                    courseNumber: course.CourseNumber,
                    name: course.Name,
                    imgUrl: course.ImgUrl,
                    address: course.Address,
                    postalCode: course.Postalcode,
                    city: course.City,
                    phoneNumber: course.PhoneNumber,
                    distance: course.Distance,
                    latitude: course.Latitude,
                    longitude: course.Longitude,
                    description: course.Description,
                    fee: course.Fee,
                    nineHolesFee: course.NineHolesFee,
                    eighteenHolesFee: course.EighteenHolesFee,
                    allowedPlayerTypes: course.AllowedPlayerTypes,
                    bookable: bookable,
                    nearby: nearby);
            });

            return golfGoCourses.ToList();
        }

        /// <summary>
        /// Copies each service tee time's time, both loops, exclusivity and hole range into a
        /// domain TeeTime, keeping the input order.
        /// </summary>
        internal List<TeeTime> ConvertTeeTimes(IEnumerable<Shared.Models.TeeTimes.TeeTime> teeTimes)
        {
            return teeTimes.Select(teeTime =>
            {
                return new TeeTime(teeTime.Time,
                    teeTime.Loop1,
                    teeTime.Loop2,
                    teeTime.Exclusive,
                    teeTime.MinHoles,
                    teeTime.MaxHoles);
            }).ToList();
        }

        /// <summary>
        /// Builds the service request from the booking plus the profile. Names, email, gender and
        /// handicap come from the profile, while course, holes, phone number, consent, member id
        /// and player types come from the booking.
        /// </summary>
        private BookingInformation ConvertTeeTimeBookingToBookingInformation(
            Domain.Entitites.Booking.Booking booking,
            Shared.Models.Profile profile)
        {
            // LoopNumber1 is the first loop, or the default 0 when there is none, and LoopNumber2
            // is the second loop or 0; for example, loops [3] give 3 and 0, and [3, 5] give 3 and
            // 5. The date is converted to local time before sending, and each added player becomes
            // an AdditionalPlayer with a name and an integer player type.
            var bookingInformation = new BookingInformation
            {
                CourseNumber = booking.CourseNumber,
                Holes = (int)booking.Holes, 
                Booker = new Booker
                {
                    MemberId = booking.Booker.Id,
                    FirstName = profile.FirstName,
                    LastName = profile.SurName,
                    EmailAddress = profile.EmailAddress,
                    PhoneNumber = booking.PhoneNumber,
                    Gender = profile.Gender.ToString(),
                    HCP = profile.HandicapCategory,
                    ConsentGiven = booking.Consent,
                    PlayerType = (int)booking.Booker.PlayerType.Value
                },
                LoopNumber1 = booking.LoopNumbers.FirstOrDefault(),
                LoopNumber2 = booking.LoopNumbers.Count() > 1 ? booking.LoopNumbers[1] : 0,
                DateTime = booking.Date.ToLocalTime(), 
                AdditionalPlayers = booking.AddedPlayers.Select(cw => new AdditionalPlayer(cw.Name, (int)cw.PlayerType.Value)).ToList()
            };

            return bookingInformation;
        }
    }
}
