/*
 * Client for the tee-time API. Most methods build a query dictionary or a request body, send it
 * through the inherited _apiHelper, and unwrap or check the typed response. Course details are
 * read from the inherited cache first, and a fresh fetch is stored there for 30 minutes.
 * IsTeeTimeAvailableAsync reuses GetTeeTimesAsync for a whole day and filters the slots locally.
 * Only the external lookup and the booking turn error codes into exceptions; the other calls hand
 * back whatever the helper returns.
 */
using MideNex.Shared.Converters;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.TeeTimes;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.TeeTimes;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.TeeTimesService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class TeeTimesService : BaseService, ITeeTimesService
    {
        public TeeTimesService()
        {
        }

        public TeeTimesService(IApiHelper apiHelper) : base(apiHelper)
        {
        }

        public async Task<GetCoursesResponse> GetCoursesAsync(string searchTerm, int holes, int? cityId, int? courseId, CancellationToken token)
        {
            // Trimming and lower-casing make differently typed searches send the same term; a null
            // searchTerm throws NullReferenceException here.
            searchTerm = searchTerm.Trim().ToLower();
            string url = "/api/teetime/1.0/GetCourses";
            // A null cityId or courseId is sent as "0" via GetValueOrDefault, so null and 0
            // produce the same query.
            Dictionary<string, string> queryParams = new Dictionary<string, string>()
            {
                { "SearchTerm",     searchTerm       },
                { "Holes",          holes.ToString() },
                { "CityId",         cityId.GetValueOrDefault().ToString()  },
                { "CourseId",       courseId.GetValueOrDefault().ToString()  }
            };

            // The token is never passed to the request. It is checked only once the response has
            // arrived, so a cancelled call still waits for the full round trip and then throws
            // OperationCanceledException.
            var response = await _apiHelper.MakeGet<GetCoursesResponse>(url, null, queryParams, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Cancel the task now if we should.
            token.ThrowIfCancellationRequested();

            return response;
        }

        public async Task<IEnumerable<TeeTime>> GetTeeTimesAsync(int courseNr, int loopNr, int holes, int players, DateTime from, DateTime to)
        {
            string url = "/api/teetime/1.0/GetTeeTime";
            // Date and FromTime both come from from, while to contributes only its time of day.
            // Example: from at 07:00 and to at 10:30 send FromTime 07:00:00 and ToTime 10:30:00 on
            // from's day.
            Dictionary<string, string> queryParams = new Dictionary<string, string>()
            {
                { "CourseNr",       courseNr.ToString()     },
                { "LoopNr",         loopNr.ToString()       },
                { "Holes",          holes.ToString()        },
                { "Date",           from.ToString("yyyy-MM-dd")  },
                { "Players",        players.ToString()      },
                { "FromTime",       from.ToString("HH:mm:ss")    },
                { "ToTime",         to.ToString("HH:mm:ss")      }
            };

            var response = await _apiHelper.MakeGet<GetTeeTimeResponse>(url, null, queryParams, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Only the TeeTimes sequence is returned; the envelope's success and error fields are
            // dropped here.
            return response.TeeTimes;
        }

        public async Task<IEnumerable<TeeTime>> GetTeeTimesExternalAsync(int courseNr, int loopNr, int holes, int players, DateTime date)
        {
            // Every exception inside is caught below and rewrapped with code 1201, keeping the
            // original message and inner exception. That includes the TeeTimesRetrievalException
            // thrown for a non-zero error code, so its own code survives only in InnerException.
            try
            {
                string url = "/api/teetime-external/1.0/GetTeeTimes";
                // Only the date part is sent, as yyyy-MM-dd; the time of day in date is ignored.
                string dateV = date.ToString("yyyy-MM-dd");

                // The keys are lower-case for this endpoint, unlike the PascalCase keys that
                // GetTeeTimesAsync sends.
                Dictionary<string, string> queryParams = new Dictionary<string, string>()
                {
                    { "courseNr", courseNr.ToString()   },
                    { "loopNr",   loopNr.ToString()     },
                    { "holes",    holes.ToString()      },
                    { "players",  players.ToString()    },
                    { "date",     dateV                 }
                };

                GetTeeTimeExternalResponse response = await _apiHelper.MakeGet<GetTeeTimeExternalResponse>(url, null, queryParams, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (response.error.code != 0)
                    throw new TeeTimesRetrievalException(response.ErrorCode, response.ErrorMessage);

                return response.payload.times;
            }
            catch (Exception exc)
            {
                throw new TeeTimesRetrievalException(1201, exc.Message, exc);
            }
        }

        public async Task<Course> GetCourseDetailsAsync(int courseNumber)
        {
            // This request is usually made before making a tee time reservation. 
            // TeeTime reservation is kinda sensitive, so let's see if we have it stored first before returning it to caller.

            // Generate cache key.
            string cacheKey = $"{ nameof(MideNex)}.{nameof(Shared)}.{nameof(Services)}.{ nameof(TeeTimesService)}.{nameof(GetCourseDetailsAsync)}.{ courseNumber}";
            // The key ends in the course number, so each course is cached separately; for example,
            // course 42 gives MideNex.Shared.Services.TeeTimesService.GetCourseDetailsAsync.42.
            Course course = await cache.GetAsync<Course>(cacheKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            if (course != null)
            {
                // We already stored and have the value, return it immediately.
                return course;
            }

            string url = "/api/teetime/1.0/GetCourseDetails";
            var dict = new Dictionary<string, string>()
            {
                { "courseNumber", courseNumber.ToString()}
            };

            Responses.TeeTimesService.GetCourseDetailsResponse response = await _apiHelper.MakeGet<Responses.TeeTimesService.GetCourseDetailsResponse>(url, null, dict, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Loops arrive beside the course and are attached before caching, so cached and fresh
            // results have the same shape. A null Course throws here, before anything is cached.
            course = response.Course;
            course.Loops = response.Loops;

            // Store it in the cache for 30 minutes.
            await cache.SetAsync(cacheKey, course, TimeSpan.FromMinutes(30));

            return course;
        }

        public async Task<PostTeeTimeResponse> PostTeeTimeAsync(BookingInformation bookingInformation)
        {
            string url = "/api/teetime/post/1.0/PostTeeTime2";

            // bookingInformation is sent as the request body, with no query parameters.
            var response = await _apiHelper.MakePost<PostTeeTimeResponse>(url, bookingInformation, null, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            if (!response.IsSuccess)
            {
                // Codes defined in the ErrorCode enum are thrown as that enum value. Any other
                // code goes to the integer overload as a plain int.
                if (Enum.IsDefined(typeof(ErrorCode), response.ErrorCode))
                    throw new PostTeeTimeException((ErrorCode)response.ErrorCode, response.ErrorMessage);

                throw new PostTeeTimeException(response.ErrorCode, response.ErrorMessage);
            }

            return response;
        }

        public async Task<List<City>> GetCitiesAsync(string searchTerm)
        {
            string url = "/api/teetime/1.0/GetCities";

            // searchTerm is sent as given, without the trimming and lower-casing that
            // GetCoursesAsync applies.
            var dict = new Dictionary<string, string>()
            {
                { "SearchTerm", searchTerm}
            };

            var response = await _apiHelper.MakeGet<GetCitiesResponse>(url, null, dict, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.City;
        }

        public async Task<GetPreviousCoursesResponse> GetPreviousCoursesAsync()
        {
            string url = "/api/teetime/1.0/GetPreviousCourses";

            // Sends no query parameters, and is the only call in this class that passes true as
            // the helper's last argument.
            var response = await _apiHelper.MakeGet<GetPreviousCoursesResponse>(url, null, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<bool> IsTeeTimeAvailableAsync(int courseNumber, int loopNumber, int holes, int players, DateTime timeslot)
        {
            // Requests the whole day of timeslot, from midnight up to 23:59 of that date. A slot
            // matches only when its Time parses to exactly timeslot's time of day, seconds
            // included, and either Exclusive is 1 or Exclusive is 0 with Slots at least players.
            // Example: for 4 players, an 08:10 slot with Exclusive 0 and 3 slots fails, while 4
            // slots passes. Any other Exclusive value never matches, and TimeSpan.Parse throws on
            // a Time it cannot parse.
            var timeslots = await GetTeeTimesAsync(courseNumber, loopNumber, holes, players, timeslot.Date, timeslot.Date.AddDays(1).AddMinutes(-1));

            // Any of the tee times match the time parameter?
            if (timeslots.Any(t => TimeSpan.Parse(t.Time).Equals(timeslot.TimeOfDay) && ((t.Exclusive == 1) || (t.Exclusive == 0 && !(t.Slots < players)))))
                return true;
            return false;
        }

        public async Task<CitiesAndCourses> GetCitiesAndCoursesAsync(string searchTerm)
        {
            string url = "/api/teetime/1.0/GetCitiesAndCourses";
            var dict = new Dictionary<string, string>()
            {
                { "SearchTerm", searchTerm}
            };

            var response = await _apiHelper.MakeGet<GetCitiesAndCoursesResponse>(url, null, dict, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Copies just the two lists into a CitiesAndCourses model; the envelope's success and
            // error fields are not carried over.
            var citiesAndCourses = new CitiesAndCourses
            {
                Cities = response.City,
                Courses = response.Course
            };
            return citiesAndCourses;
        }
    }
}
