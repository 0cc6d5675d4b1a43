/*
 * Supplies fixed and randomized achievement data through IAchievementService so that callers can
 * run without a real data source. The two ranking methods build a ranking object with a random
 * rank per scope, then fill in totals in a second pass once those ranks exist. GetAwardsAsync
 * returns seven shelves whose award ids come in blocks of a hundred per shelf, and the two
 * single-award lookups answer only for a subset of those ids, returning null otherwise. No state
 * is kept between calls: every call builds new objects, so callers may change what they receive
 * without affecting later calls.
 */
using MideNex.Shared.Enums.Awards;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Models.Achievements.Awards;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Fakes.Services
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of callers; every method builds its
    /// result from scratch. No method awaits anything, so each returned Task has already completed
    /// by the time the caller gets it.
    /// </summary>
    public class FakeAchievementService : IAchievementService
    {
        /// <summary>
        /// Returns a handicap of 12.4 for every member, with seven scopes (friends, overall, club,
        /// city, province, handicap category and age category), each holding a random rank. Rank
        /// and Total are filled in two steps because Total is computed from a Rank that exists only
        /// after the initializer has run.
        /// </summary>
        public async Task<HandicapRanking> GetHandicapRankingAsync(int memberId)
        {
            // A new generator is created on each call, so the ranks differ between calls and a
            // caller can't expect the same numbers twice.
            var r = new Random();
            // The upper bound of Random.Next is exclusive, so every Rank lies between 1000 and
            // 99999 inclusive.
            var ranking = new HandicapRanking
            {
                Handicap = 12.4m,
                Friends = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Overall = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Club = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                City = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Province = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                HandicapCategory = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                AgeCategory = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                }
            };
            // Adds a draw of 0 to 999 to the rank, so Total is never below Rank. For example, Rank
            // 4200 and a draw of 350 give Total 4550, and the largest possible Total is 99999 +
            // 999 = 100998.
            ranking.Friends.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Overall.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Club.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.City.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Province.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.HandicapCategory.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.AgeCategory.Total = ranking.Friends.Rank + r.Next(0, 1000);

            // Hands back a fresh object that no other call shares, so the caller may change it
            // freely.
            return ranking;


        }

        /// <summary>
        /// Builds the same seven-scope ranking shape as the handicap method, on BirdieRanking, with
        /// fixed counts of 6 birdies, 2 eagles and 1 albatross.
        /// </summary>
        public async Task<BirdieRanking> GetBirdieRankingAsync(int memberId)
        {
            var r = new Random();
            // TotalScore is its own literal, 17, and nothing here computes it from the three
            // counts, so changing a count leaves it as it is.
            var ranking = new BirdieRanking
            {
                NumberOfBirdies = 6,
                NumberOfEagles = 2,
                NumberOfAlbatrosses = 1,
                TotalScore = 17,
                Friends = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Overall = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Club = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                City = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                Province = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                HandicapCategory = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                },
                AgeCategory = new Ranking
                {
                    Rank = r.Next(1000, 100000)
                }
            };
            // These assignments must come after the initializer because they read Rank values that
            // it creates. Each one adds a draw from 0 to 999, as in the handicap ranking.
            ranking.Friends.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Overall.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Club.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.City.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.Province.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.HandicapCategory.Total = ranking.Friends.Rank + r.Next(0, 1000);
            ranking.AgeCategory.Total = ranking.Friends.Rank + r.Next(0, 1000);

            // Like the handicap ranking, the result is random, so tests can check only ranges, not
            // exact ranks.
            return ranking;
        }

        /// <summary>
        /// Returns seven shelves in this order: rounds, birdies, stableford, number of strokes,
        /// eagles, played courses and handicap progression. Their order in the list doesn't follow
        /// the id blocks: rounds use 1xx, birdies 2xx, eagles 3xx, courses 4xx, stableford 5xx,
        /// strokes 6xx and handicap 7xx. A caller that needs a particular shelf should find it by
        /// Type rather than by position.
        /// </summary>
        public async Task<List<AwardShelf>> GetAwardsAsync(int memberId)
        {
            // On every shelf, Awarded is set as a literal and is not computed from Counter and
            // Threshold. For example, the first stableford award has Counter 0 and Threshold 1 but
            // is still marked awarded. Edit the flag directly to change what shows as earned.
            var awards = new List<AwardShelf>
            {
                new AwardShelf
                {
                    // Titles and motivation texts wrap some spans in pairs of asterisks. Nothing
                    // here interprets them, so they reach the caller as literal characters inside
                    // the string.
                    MotivationText = "GA VOOR GOUD, *NOG 2 RONDES* ERBIJ",
                    Title = "Gespeelde rondes *in 2016*",
                    Type = AwardShelfType.Rounds,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // Thresholds rise from bronze to silver to gold: 1, 10 and 20 rounds.
                            // Awarded entries carry a MemberAwardId equal to their Id. The gold
                            // entry sets no MemberAwardId, so it keeps whatever default the model
                            // gives, and the lookup that takes a member award id can't be expected
                            // to find it.
                            Id = 101,
                            Type = AwardType.Bronze,
                            Threshold = 1,
                            Counter = 9,
                            Awarded = true,
                            MemberAwardId = 101
                        },
                        new Award
                        {
                            Id = 102,
                            Type = AwardType.Silver,
                            Threshold = 10,
                            Counter = 18,
                            Awarded = true,
                            MemberAwardId = 102
                        },
                        new Award
                        {
                            Id = 103,
                            Type = AwardType.Gold,
                            Threshold = 20,
                            Counter = 0,
                            Awarded = false
                        },
                    }
                },
                new AwardShelf
                {
                    MotivationText = "GOED BEZIG CHAMP, NOG *3 BIRDIES* VOOR ZILVER",
                    Title = "Gemaakte birdies *in 2016*",
                    Type = AwardShelfType.Birdies,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // Only bronze is awarded on this shelf, with Counter 7. GetAwardAsync
                            // has no branch for 201 to 203, so asking it for any award on this
                            // shelf returns null.
                            Id = 201,
                            Type = AwardType.Bronze,
                            Threshold = 1,
                            Counter = 7,
                            Awarded = true,
                            MemberAwardId = 201
                        },
                        new Award
                        {
                            Id = 202,
                            Type = AwardType.Silver,
                            Threshold = 10,
                            Counter = 0,
                            Awarded = false
                        },
                        new Award
                        {
                            Id = 203,
                            Type = AwardType.Gold,
                            Threshold = 25,
                            Counter = 0,
                            Awarded = false
                        },
                    }
                },
                            new AwardShelf
                {
                    MotivationText = "-",
                    Title = "-",
                    Type = AwardShelfType.Stableford,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // Unlike the tiered shelves, these entries use the NineHoles and
                            // EighteenHoles types and also set ShelfType, which matches the Type
                            // of the shelf that contains them.
                            Id = 501,
                            Type = AwardType.NineHoles,
                            Threshold = 1,
                            Counter = 0,
                            Awarded = true,
                            ShelfType = AwardShelfType.Stableford,
                            MemberAwardId = 501
                        },
                        new Award
                        {
                            Id = 502,
                            Type = AwardType.EighteenHoles,
                            Threshold = 5,
                            Counter = 5,
                            Awarded = true,
                            ShelfType = AwardShelfType.Stableford,
                            MemberAwardId = 502
                        }
                    }
                },
                                new AwardShelf
                {
                    MotivationText = "-",
                    Title = "-",
                    Type = AwardShelfType.NumberOfStrokes,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // Both strokes entries are marked awarded, with Counter 0 and
                            // thresholds of 1 and 5.
                            Id = 601,
                            Type = AwardType.NineHoles,
                            Threshold = 1,
                            Counter = 0,
                            Awarded = true,
                            ShelfType = AwardShelfType.NumberOfStrokes,
                            MemberAwardId = 601
                        },
                        new Award
                        {
                            Id = 602,
                            Type = AwardType.EighteenHoles,
                            Threshold = 5,
                            Counter = 0,
                            Awarded = true,
                            ShelfType = AwardShelfType.NumberOfStrokes,
                            MemberAwardId = 602
                        }
                    }
                },
                                new AwardShelf
                {
                    MotivationText = "DIE EAGLE GAAT JE LUKKEN, *BLIJF SPELEN*!",
                    Title = "Gemaakte eagles *in 2016*",
                    Type = AwardShelfType.Eagles,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // None of the eagle awards is marked awarded here, although
                            // GetAwardAsync returns 301 to 303 with Awarded set to true. A screen
                            // that opens the detail view will therefore show them as earned.
                            Id = 301,
                            Type = AwardType.Bronze,
                            Threshold = 1,
                            Counter = 0,
                            Awarded = false,
                        },
                        new Award
                        {
                            Id = 302,
                            Type = AwardType.Silver,
                            Threshold = 5,
                            Counter = 0,
                            Awarded = false
                        },
                        new Award
                        {
                            Id = 303,
                            Type = AwardType.Gold,
                            Threshold = 15,
                            Counter = 0,
                            Awarded = false
                        },
                    }
                },
                new AwardShelf
                {
                    MotivationText = "",
                    Title = "Verschillende banen gespeeld",
                    Type = AwardShelfType.PlayedCourses,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // These entries carry a Title instead of Threshold and Counter, so
                            // those two keep their defaults. Ids 401 to 403 differ only in the
                            // title text.
                            Id = 401,
                            Title = "*Golfbaan de Efteling*, Kaatsheuvel",
                            Type = AwardType.PlayedCourse,
                            Awarded = true,
                            MemberAwardId = 401
                        },
                        new Award
                        {
                            Id = 402,
                            Title = "*Golfbaan de Efteling2*, Kaatsheuvel",
                            Type = AwardType.PlayedCourse,
                            Awarded = true,
                            MemberAwardId = 402
                        },
                        new Award
                        {
                            Id = 403,
                            Title = "*Golfbaan de Efteling3*, Kaatsheuvel",
                            Type = AwardType.PlayedCourse,
                            Awarded = true,
                            MemberAwardId = 403
                        },
                    }
                },
                new AwardShelf
                {
                    MotivationText = "WE HOEVEN JOU NIETS MEER TE VERTELLEN, *TOPPER!",
                    Title = "Handicap verbetering *in 2016*",
                    Type = AwardShelfType.HandicapProgression,
                    Awards = new List<Award>
                    {
                        new Award
                        {
                            // Thresholds for this shelf step by five: 5, 10 and 15. Bronze and
                            // silver are awarded, and GetAwardAsync has no branch for 701 to 703,
                            // so it returns null for them.
                            Id = 701,
                            Type = AwardType.Bronze,
                            Threshold = 5,
                            Counter = 9,
                            Awarded = true,
                            MemberAwardId = 701
                        },
                        new Award
                        {
                            Id = 702,
                            Type = AwardType.Silver,
                            Threshold = 10,
                            Counter = 18,
                            Awarded = true,
                            MemberAwardId = 702
                        },
                        new Award
                        {
                            Id = 703,
                            Type = AwardType.Gold,
                            Threshold = 15,
                            Counter = 0,
                            Awarded = false
                        },
                    }
                },
            };

            // A new list is built on each call, so a caller that sorts or removes shelves does not
            // affect later calls.
            return awards;
        }

        /// <summary>
        /// Looks up one award by id through a chain of equality checks and returns the first branch
        /// that matches. It answers for 101 to 103, 301 to 303, 401 to 403, 501, 502, 601 and 602;
        /// any other id, such as 201 or 701, falls through to null.
        /// </summary>
        public async Task<Award> GetAwardAsync(int memberId, int awardId)
        {
            // Every Date here comes from DateTime.Now, which is local time and is read on each
            // call. Two calls a moment apart therefore return slightly different dates, and a test
            // should compare dates with some tolerance.
            if (awardId == 101)
            {
                // The detail award fills in ShelfType, Title, Date and InformationText, which the
                // shelf entries for the same id don't set, but it leaves out Threshold and
                // Counter.
                return new Award
                {
                    Id = 101,
                    Type = AwardType.Bronze,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een bronzen award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een bronzen award krijg je wanneer je tussen de 1 en 9 rondjes hebt gespeeld in een jaar tijd",
                    Awarded = true,
                    MemberAwardId = 101
                };
            }

            if (awardId == 102)
            {
                return new Award
                {
                    Id = 102,
                    Type = AwardType.Silver,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een zilveren award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een zilveren award krijg je wanneer je tussen de 10 en 19 rondjes hebt gespeeld in een jaar tijd",
                    Awarded = true,
                    MemberAwardId = 102
                };
            }
            if (awardId == 103)
            {
                return new Award
                {
                    Id = 103,
                    Type = AwardType.Gold,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een gouden award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een gouden award krijg je wanneer je 20 rondjes of meer hebt gespeeld in een jaar tijd",
                    Awarded = true,
                    MemberAwardId = 103
                };
            }

            // One branch serves all three course ids: Id echoes the id that was asked for, while
            // the title, description and MemberAwardId are the same for each.
            if (awardId == 401 || awardId == 402 || awardId == 403)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.PlayedCourses,
                    Title = "Jaaaaaa lekker hoor. Op *Golfbaan de Efteling*, Kaatsheuvel heb jij gespeeld. Gefeliciteerd",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Een baan award krijg je wanneer er minstens 3 biertjes hebt gedronken",
                    Type = AwardType.PlayedCourse,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 401
                };
            }

            // The three eagle branches are identical except for Type (bronze, silver, gold) and
            // the matching Id and MemberAwardId.
            if (awardId == 301)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Bronze,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 301
                };
            }

            if (awardId == 302)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Silver,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 302
                };
            }

            if (awardId == 303)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Gold,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 303
                };
            }

            if (awardId == 501)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.Stableford,
                    Title = "Strokes!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Stableford beschrijving",
                    Type = AwardType.NineHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 501
                };
            }

            // Only the eighteen-hole stableford detail sets Counter, to 200; the nine-hole detail
            // leaves it at its default.
            if (awardId == 502)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.Stableford,
                    Title = "Strokes!",
                    Date = DateTime.Now.AddDays(-2),
                    Counter = 200,
                    InformationText = "Stableford beschrijving",
                    Type = AwardType.EighteenHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 502
                };
            }

            // The two strokes branches set Counter to 4 and 10. Neither value matches the Counter
            // of the same id in GetAwardsAsync, which is 0 for both.
            if (awardId == 601)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.NumberOfStrokes,
                    Title = "Stableford!",
                    Counter = 4,
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Strokes beschrijving",
                    Type = AwardType.NineHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 601
                };
            }

            if (awardId == 602)
            {
                return new Award
                {
                    Id = awardId,
                    ShelfType = AwardShelfType.NumberOfStrokes,
                    Title = "Stableford!",
                    Counter = 10,
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Strokes beschrijving",
                    Type = AwardType.EighteenHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 602
                };
            }


            
                // Reached for any id that no branch above handles. The task then completes with
                // null rather than failing, so callers must check for null.
                return null;
        }

        /// <summary>
        /// Follows the same chain of branches as GetAwardAsync, keyed by member award id. In the
        /// shelf data every awarded entry has a MemberAwardId equal to its Id, so the same numbers
        /// resolve in both methods. Apart from the course branch, the awards returned here don't
        /// set MemberAwardId.
        /// </summary>
        public async Task<Award> GetAwardByMemberAwardIdAsync(int memberId, int memberAwardId)
        {
            // This branch returns the same content as the award-id lookup for 101; only
            // MemberAwardId is left out.
            if (memberAwardId == 101)
            {
                return new Award
                {
                    Id = 101,
                    Type = AwardType.Bronze,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een bronzen award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een bronzen award krijg je wanneer je tussen de 1 en 9 rondjes hebt gespeeld in een jaar tijd",
                    Awarded = true
                };
            }

            if (memberAwardId == 102)
            {
                return new Award
                {
                    Id = 102,
                    Type = AwardType.Silver,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een zilveren award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een zilveren award krijg je wanneer je tussen de 10 en 19 rondjes hebt gespeeld in een jaar tijd",
                    Awarded = true
                };
            }
            if (memberAwardId == 103)
            {
                return new Award
                {
                    Id = 103,
                    Type = AwardType.Gold,
                    ShelfType = AwardShelfType.Rounds,
                    Title = "Ik heb een gouden award verdiend met het aantal rondjes wat ik gespeeld heb!",
                    Date = DateTime.Now.AddDays(-6),
                    InformationText = "Een gouden award krijg je wanneer je 20 rondjes of meer hebt gespeeld in een jaar tijd",
                    Awarded = true
                };
            }

            // As in the other lookup, all three ids share one branch, and Id echoes the id that
            // was asked for. MemberAwardId is set to the fixed value 145 whichever of the three
            // ids was given.
            if (memberAwardId == 401 || memberAwardId == 402 || memberAwardId == 403)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.PlayedCourses,
                    Title = "Jaaaaaa lekker hoor. Op *Golfbaan de Efteling*, Kaatsheuvel heb jij gespeeld. Gefeliciteerd",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Een baan award krijg je wanneer er minstens 3 biertjes hebt gedronken",
                    Type = AwardType.PlayedCourse,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true,
                    MemberAwardId = 145
                };
            }

            if (memberAwardId == 301)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Bronze,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 302)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Silver,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 303)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.Eagles,
                    Title = "eagle!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Eagle beschrijving",
                    Type = AwardType.Gold,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 501)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.Stableford,
                    Title = "Strokes!",
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Stableford beschrijving",
                    Type = AwardType.NineHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 502)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.Stableford,
                    Title = "Strokes!",
                    Date = DateTime.Now.AddDays(-2),
                    Counter = 200,
                    InformationText = "Stableford beschrijving",
                    Type = AwardType.EighteenHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 601)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.NumberOfStrokes,
                    Title = "Stableford!",
                    Counter = 4,
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Strokes beschrijving",
                    Type = AwardType.NineHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            if (memberAwardId == 602)
            {
                return new Award
                {
                    Id = memberAwardId,
                    ShelfType = AwardShelfType.NumberOfStrokes,
                    Title = "Stableford!",
                    Counter = 10,
                    Date = DateTime.Now.AddDays(-2),
                    InformationText = "Strokes beschrijving",
                    Type = AwardType.EighteenHoles,
                    AwardDescription = "Golbaan Efteling",
                    Awarded = true
                };
            }

            // Any member award id without a branch, such as 201 or 701, gives null, just as the
            // award-id lookup does.
            return null;
        }

        /// <summary>
        /// Returns a list with exactly one EventAward whatever location or member is given, so
        /// callers that loop over the result always see one entry.
        /// </summary>
        public async Task<List<EventAward>> CheckEventAwardByLocation(double latitude, double longitude, int memberId)
        {
            // EventId is a string here, set to "0", and both HasAward and IsAwarded are true, so a
            // caller always goes down the path for an award that has already been given.
            var output = new List<EventAward>
            {
                new EventAward
                {
                    EventId = "0",
                    HasAward = true,
                    IsAwarded = true
                }
            };

            return output;
        }
    }
}
