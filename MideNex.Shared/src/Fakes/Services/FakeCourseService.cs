/*
 * Serves fixed in-memory course data through ICourseService. The six integer fields hold the
 * course and loop ids that the summaries, the detailed course and the my-courses response all
 * reuse, so a course keeps the same id in every response. SearchCoursesAsync and
 * FilterCoursesAsync both start from GetCoursesAsync and reshape or narrow its three summaries.
 * Every call builds new objects, so a caller that changes a result does not affect the next call.
 * The add and remove methods keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using MideNex.Shared.Enums;
using MideNex.Shared.Extensions;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Responses.CourseService;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeCourseService : ICourseService
    {
        /// <summary>
        /// Course ids 1 to 3. Several methods read these fields, so changing one renumbers that
        /// course everywhere in this class.
        /// </summary>
        private int idEfteling = 1;
        private int idTheDutch = 2;
        private int idReymerswael = 3;
        /// <summary>
        /// Loop ids 1 to 3, used as Loop.Id in GetCourse. They are a separate numbering from the
        /// LoopId values 2, 3 and 101 that are set beside them.
        /// </summary>
        private int idEftelingLoop1 = 1;
        private int idEftelingLoop2 = 2;
        private int idGuidEftelingLoop3 = 3;

        /// <summary>
        /// Hole ids by position: index i holds i + 1. GetCourse's first loop reads indexes 0 to 8,
        /// giving ids 1 to 9, and its second loop reads indexes 9 to 17, giving ids 10 to 18. With
        /// fewer than 18 entries, GetCourse throws ArgumentOutOfRangeException.
        /// </summary>
        private List<int> GuidEftelingHoles = new List<int>
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18
        };

        /// <summary>
        /// Returns three summaries in the order id 2, id 3, id 1, so the list is not sorted by id.
        /// Nothing is awaited, so the returned task is already complete.
        /// </summary>
        public async Task<List<CourseSummary>> GetCoursesAsync()
        {
            return new List<CourseSummary>
            {
                new CourseSummary
                {
                    Id = idTheDutch,
                    Name = "Golfbaan The Dutch",
                    City = "Spijk",
                    ClubName = "The Dutch",
                    Latitude = 51.85019711,
                    Longitude = 5.019966224,
                },
                new CourseSummary
                {
                    Id = idReymerswael,
                    Name = "Golfvereniging Reymerswael",
                    City = "Rilland Bath",
                    ClubName = "Golfclub Reymerswael",
                    Latitude = 51.3897663,
                    Longitude = 4.238885188,
                },
                new CourseSummary
                {
                    Id = idEfteling,
                    Name = "Golfclub Efteling",
                    City = "Kaatsheuvel",
                    ClubName = "Golfclub Efteling",
                    Latitude = 51.63909318,
                    Longitude = 5.031746761,
                },
            };
        }

        /// <summary>
        /// Builds the same three summaries as GetCoursesAsync, in the same order, but as separate
        /// objects. Editing the data here does not change what GetCoursesAsync returns.
        /// </summary>
        public async Task<List<CourseSummary>> GetLatestCoursesAsync()
        {
            return new List<CourseSummary>
            {
                new CourseSummary
                {
                    Id = idTheDutch,
                    Name = "Golfbaan The Dutch",
                    City = "Spijk",
                    ClubName = "The Dutch",
                    Latitude = 51.85019711,
                    Longitude = 5.019966224,
                },
                new CourseSummary
                {
                    Id = idReymerswael,
                    Name = "Golfvereniging Reymerswael",
                    City = "Rilland Bath",
                    ClubName = "Golfclub Reymerswael",
                    Latitude = 51.3897663,
                    Longitude = 4.238885188,
                },
                new CourseSummary
                {
                    Id = idEfteling,
                    Name = "Golfclub Efteling",
                    City = "Kaatsheuvel",
                    ClubName = "Golfclub Efteling",
                    Latitude = 51.63909318,
                    Longitude = 5.031746761,
                },
            };
        }

        /// <summary>
        /// Maps each summary from GetCoursesAsync to a search result, keeping the order. The result
        /// always has three items.
        /// </summary>
        public async Task<List<SearchCourseResult>> SearchCoursesAsync(int memberId, string searchTerm, CancellationToken token)
        {
            var courses = await GetCoursesAsync();
            return courses.Select(s =>
            {
                return new SearchCourseResult
                {
                    CourseId = s.Id,
                    IsAdded = s.Name == "Golfclub Efteling",
                    Name = s.Name,
                };
            }).ToList();
        }

        public async Task<List<CourseSummary>> FilterCoursesAsync(string searchTerm, CancellationToken token)
        {
            // Trim runs before the empty check, so a whitespace-only term becomes empty and
            // returns every course. A null term throws here, because Trim is called on it
            // directly.
            searchTerm = searchTerm.Trim().ToLower();
            // ConfigureAwait(false) lets the rest of the method continue without the caller's
            // synchronization context. Nothing below needs that context.
            var courses = await GetCoursesAsync().ConfigureAwait(false);

            if (string.IsNullOrEmpty(searchTerm))
            {
                return courses;
            }

            // Keeps courses whose lowercased Name or City contains the term, in their original
            // order. Example: "  SPIJK " becomes "spijk", which appears only in the City of the
            // id-2 summary, so a one-item list comes back.
            return courses.Where(c => c.Name.ToLower().Contains(searchTerm) || c.City.ToLower().Contains(searchTerm)).ToList();
        }

        /// <summary>
        /// Returns the course built by GetCourse for any id. Asking for id 2 or 3 still yields the
        /// course whose Id is 1.
        /// </summary>
        public async Task<Course> GetCourseAsync(int id)
        {
            return GetCourse();
        }

        /// <summary>
        /// Builds one course with three loops: two nine-hole loops and an eighteen-hole loop made
        /// from both. Every hole's PersonalPar is its Par plus one. Each nine-hole loop totals par
        /// 36 and personal par 45, so the eighteen-hole loop totals 72 and 90.
        /// </summary>
        private Course GetCourse()
        {
            var eftelingHolesLoop1 = new List<Hole>
            {
                new Hole { Id = GuidEftelingHoles[0], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[1], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[2], Par = 5, PersonalPar = 6 },
                new Hole { Id = GuidEftelingHoles[3], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[4], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[5], Par = 3, PersonalPar = 4 },
                new Hole { Id = GuidEftelingHoles[6], Par = 5, PersonalPar = 6 },
                new Hole { Id = GuidEftelingHoles[7], Par = 3, PersonalPar = 4 },
                new Hole { Id = GuidEftelingHoles[8], Par = 4, PersonalPar = 5 },
            };

            var eftelingHolesLoop2 = new List<Hole>
            {
                new Hole { Id = GuidEftelingHoles[9], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[10], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[11], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[12], Par = 3, PersonalPar = 4 },
                new Hole { Id = GuidEftelingHoles[13], Par = 5, PersonalPar = 6 },
                new Hole { Id = GuidEftelingHoles[14], Par = 4, PersonalPar = 5 },
                new Hole { Id = GuidEftelingHoles[15], Par = 3, PersonalPar = 4 },
                new Hole { Id = GuidEftelingHoles[16], Par = 5, PersonalPar = 6 },
                new Hole { Id = GuidEftelingHoles[17], Par = 4, PersonalPar = 5 }
            };

            return new Course
            {
                Id = idEfteling,
                Name = "Golfclub Efteling",
                City = "Kaatsheuvel",
                ClubName = "Golfclub Efteling",
                Loops = new List<Loop>
                {
                    new Loop
                    {
                        // Categories 8 to 16 below all reference the same eftelingHolesLoop1 list
                        // instance. Adding or removing a hole through one category's Holes shows
                        // up in all nine.
                        Id = idEftelingLoop1,
                        Name = "Efteling 1e 9 holes",
                        LoopType = LoopType.NineHoles,
                        LoopId = 2,
                        Categories = new List<Category> {
                                new Category {
                                    CategoryIndex = 8,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category
                                {
                                    CategoryIndex = 9,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 10,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 11,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 12,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 13,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 14,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 15,
                                    Holes = eftelingHolesLoop1
                                },
                                new Category {
                                    CategoryIndex = 16,
                                    Holes = eftelingHolesLoop1
                                }
                            }
                    },
                    new Loop
                    {
                        Id = idEftelingLoop2,
                        Name = "Efteling 2e 9 holes",
                        LoopType = LoopType.NineHoles,
                        LoopId = 3,
                        Categories = new List<Category> {
                                new Category {
                                    // These nine categories share the single eftelingHolesLoop2
                                    // instance in the same way as the first loop's categories
                                    // share theirs.
                                    CategoryIndex = 8,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category
                                {
                                    CategoryIndex = 9,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 10,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 11,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 12,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 13,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 14,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 15,
                                    Holes = eftelingHolesLoop2
                                },
                                new Category {
                                    CategoryIndex = 16,
                                    Holes = eftelingHolesLoop2
                                }
                            }
                    },
                    new Loop
                    {
                        Id = idGuidEftelingLoop3,
                        Name = "Efteling 18 holes",
                        LoopType = LoopType.EighteenHoles,
                        LoopId = 101,
                        Categories = new List<Category> {
                                new Category {
                                    // Concat followed by ToList gives each category its own list,
                                    // holding holes 1 to 18 in order. The Hole objects themselves
                                    // are the ones in the nine-hole loops, so changing a hole's
                                    // Par through this loop also changes it there.
                                    CategoryIndex = 8,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category
                                {
                                    CategoryIndex = 9,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 10,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 11,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 12,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 13,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 14,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 15,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                },
                                new Category {
                                    CategoryIndex = 16,
                                    Holes = eftelingHolesLoop1.Concat(eftelingHolesLoop2).ToList()
                                }
                            }
                    },
                }
            };
        }

        /// <summary>
        /// Completes without storing anything. GetMyCoursesAsync returns the same courses before
        /// and after this call or RemoveCourseFromMyCourses.
        /// </summary>
        public async Task AddCourseToMyCourses(int memberId, int courseId)
        {
        }

        public async Task RemoveCourseFromMyCourses(int memberId, int courseId)
        {
        }

        public async Task<GetMyCoursesResponse> GetMyCoursesAsync(int memberId)
        {
            // The home course is id 1, last played eight days before the call. The other courses
            // are id 3, with a null LastPlayedOn, and id 2, last played ninety days before the
            // call. The dates are computed from DateTime.Now on every call, so they move with the
            // clock.
            return new GetMyCoursesResponse
            {
                HomeCourse = new MyCourse
                {
                    CourseId = idEfteling,
                    LastPlayedOn = DateTime.Now.Subtract(TimeSpan.FromDays(8)),
                    Name = "Golfclub Efteling"
                },
                OtherCourses = new List<MyCourse>
                {
                    new MyCourse
                    {
                        CourseId = idReymerswael,
                        LastPlayedOn = null,
                        Name = "Golfvereniging Reymerswael"
                    },
                    new MyCourse
                    {
                        CourseId = idTheDutch,
                        LastPlayedOn = DateTime.Now.Subtract(TimeSpan.FromDays(90)),
                        Name = "Golfbaan The Dutch"
                    }
                }
            };
        }

        /// <summary>
        /// Returns the same one-field description for every id. Task.FromResult gives an already
        /// completed task.
        /// </summary>
        public Task<CourseInformation> GetCourseInformationAsync(int id)
        {
            return Task.FromResult(new CourseInformation()
            {
                Description = "test"
            });
        }


        public Task<GetCountriesResponse> GetCountries(string searchTerm)
        {
            // Returns an empty but non-null country list for any searchTerm, so callers can
            // enumerate Countries without a null check.
            return Task.FromResult(new GetCountriesResponse()
            {
                Countries = new List<Country>()
            });
        }
    }
}
