/*
 * Implements the score card service interface with canned data built in code, so screens can run
 * without a backend. Read methods build new ScoreCard objects on each call and ignore their id
 * arguments. Methods that change state either alter the card passed in or do nothing and report
 * success. The class has no fields, so nothing carries over from one call to the next and no
 * change is ever seen by a later read. Every method returns an already completed task; in the
 * async ones an exception, such as from a null card, is carried by that task rather than thrown at
 * the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Enums.Scores;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.ScoreCardService;

namespace MideNex.Shared.Fakes.Services
{
    /// <summary>
    /// The class takes no constructor arguments and holds no state, so separate instances behave
    /// identically. It can be assigned to ServiceFactory.CreateScoreCardService in place of the
    /// default.
    /// </summary>
    public class FakeScoreCardService : Interfaces.Services.IScoreCardService
    {
        /// <summary>
        /// Ignores scoreCardId and builds a fresh approved, qualifying card each time, so a caller
        /// may edit the result without affecting later calls. Its eighteen holes all have a
        /// personal par of 4. The first hole takes 5 strokes and the other seventeen take 4 each,
        /// giving 5 + 17 * 4 = 73 strokes against a par of 18 * 4 = 72, one over.
        /// </summary>
        public async Task<ScoreCard> GetScoreCardAsync(int scoreCardId)
        {
            // Tee, playing handicap and the handicap before the round are set only on this card.
            // The cards built by GetScoreCardsAsync leave all three unset.
            return new ScoreCard
            {
                Date = new DateTime(2015, 7, 13),
                Course = new CourseSummary
                {
                    Id = 1,
                    Name = "Golfclub Efteling"
                },
                Status = ScoreCardStatus.Approved,
                IsQualifying = true,
                Tee = Tee.Blue,
                PlayingHandicap = 13,
                HandicapBeforeScoreCard =
                    13.2M,
                Scores = new List<Score>
                {
                    new Score
                    {
                        // Only PersonalPar is given a value on each Hole, so every other Hole
                        // member reads as its default wherever this data is shown.
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 5
                    },
                    new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                                        new Score
                    {
                        Hole = new Hole
                        {
                            PersonalPar = 4
                        },
                        NumberOfStrokes = 4
                    },
                }
            };
        }

        /// <summary>
        /// Ignores memberId and returns three new cards, one for each of three statuses: waiting
        /// for approval, finished and approved. Because the list is rebuilt on every call, deletes,
        /// submits or declines made elsewhere in this class never change what it returns.
        /// </summary>
        public async Task<List<ScoreCard>> GetScoreCardsAsync(int memberId)
        {
            // The first card assigns no Scores, so code that walks the scores of every card in
            // this list meets an unassigned value there. The second and third cards each hold
            // eighteen holes.
            return new List<ScoreCard>
            {
                new ScoreCard
                {
                    // The cards are written newest first by hand and nothing sorts them, so a card
                    // added out of order changes the order callers see.
                    Date = new DateTime(2015, 8, 12),
                    Course = new CourseSummary
                    {
                        Id = 1,
                        Name = "Golfclub Efteling"
                    },
                    Status = ScoreCardStatus.WaitingForApproval,
                    IsQualifying = true
                },
                new ScoreCard
                {
                    Date = new DateTime(2015, 7, 27),
                    Course = new CourseSummary
                    {
                        Id = 2,
                        Name = "Golfclub Reymerswael"
                    },
                    Status = ScoreCardStatus.Finished,
                    IsQualifying = false,
                    Scores = new List<Score>
                    {
                        new Score
                        {
                            // This finished, non-qualifying card has eighteen par-4 holes each
                            // played in 4 strokes, so its total of 72 equals par.
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                        new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                        new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                        new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                               new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                               new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                    }
                },
                new ScoreCard
                {
                    Date = new DateTime(2015, 7, 13),
                    Course = new CourseSummary
                    {
                        Id = 1,
                        Name = "Golfclub Efteling"
                    },
                    Status = ScoreCardStatus.Approved,
                    IsQualifying = true,
                       Scores = new List<Score>
                    {
                        new Score
                        {
                            // This approved card has the same scores as GetScoreCardAsync, 5
                            // strokes on the first hole and 4 on each of the rest for 73. It is a
                            // separate object with no tee or handicap values.
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 5
                        },
                        new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                                new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                               new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                               new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                                               new Score
                        {
                            Hole = new Hole
                            {
                                PersonalPar = 4
                            },
                            NumberOfStrokes = 4
                        },
                    }
                }
            };
        }

        /// <summary>
        /// Ignores every argument, including course, marker, date, source and remarks. It returns
        /// the canned card from GetScoreCardAsync, not a new open card for the given course and
        /// member.
        /// </summary>
        public async Task<ScoreCard> CreateScoreCardAsync(int userId, int courseId, int loopId, int categoryNumber, bool isQualifying,bool isCompetition, int? markerId,string customMarker, int? markingForId, string cardNumber, DateTime? date, Source source, string remarks = "")
        {
            // GetScoreCardAsync ignores the id 1 passed here, and the await finishes at once
            // because that method does no asynchronous work.
            var c = await GetScoreCardAsync(1);
            // Callers therefore get a card whose Status is already Approved and whose eighteen
            // scores are already filled in.
            return c;
        }

        /// <summary>
        /// Discards the incoming foreign card. The caller gets whatever a newly constructed
        /// response holds by default.
        /// </summary>
        public async Task<CreateForeignScoreCardResponse> CreateForeignScoreCard(ForeignScoreCard scoreCard)
        {
            // No property is set here, so any success flag or id on the response stays at its
            // default.
            return new CreateForeignScoreCardResponse();
        }

        /// <summary>
        /// This method is not marked async and wraps the same instance in a completed task. Any
        /// edits the caller made are kept, and nothing is checked or saved.
        /// </summary>
        public Task<ScoreCard> UpdateScoreCardAsync(ScoreCard scoreCard)
        {
            return Task.FromResult(scoreCard);         
        }

        /// <summary>
        /// Changes the card passed in and returns that same instance, so the caller's object
        /// already holds the new status when the task completes. A null card faults the returned
        /// task with NullReferenceException.
        /// </summary>
        public async Task<ScoreCard> SubmitScoreCardAsync(ScoreCard scoreCard)
        {
            // For example, a card with IsQualifying true ends as WaitingForApproval, and one with
            // IsQualifying false ends as Finished. The previous Status is not read, so even an
            // Approved card is moved.
            if (scoreCard.IsQualifying)
            {
                scoreCard.Status = ScoreCardStatus.WaitingForApproval;
            }
            else
            {
                scoreCard.Status = ScoreCardStatus.Finished;
            }

            // The returned reference is the argument itself, so comparing the result with the
            // input shows no difference.
            return scoreCard;
        }

        /// <summary>
        /// Sets NoReturn whatever the card's current status or qualifying flag, then returns the
        /// caller's own instance. A null card faults the task.
        /// </summary>
        public async Task<ScoreCard> NoReturnAsync(ScoreCard scoreCard)
        {
            scoreCard.Status = ScoreCardStatus.NoReturn;

            return scoreCard;
        }

        /// <summary>
        /// The task's result is null for every member, so a caller must handle a null response
        /// before reading any status from it.
        /// </summary>
        public async Task<LatestsActiveScoreCardStatusAsyncResponse> GetLatestsActiveScoreCardStatusAsync(
            int memberId)
        {
            return null;
        }

        /// <summary>
        /// Ignores memberId and reports for every member that a qualifying round may be played, but
        /// not without a marker.
        /// </summary>
        public async Task<CanMemberPlayQualifyingResponse> CanMemberPlayQualifyingAsync(int memberId)
        {
            return new CanMemberPlayQualifyingResponse
            {
                CanPlayQualifying = true,
                CanPlayQualifyingWithoutMarker =
                    false
            };
        }

        /// <summary>
        /// Both accept overloads have empty bodies. The card's Status stays as it was, and a caller
        /// reading it afterwards sees no change.
        /// </summary>
        public async Task AcceptScoreCardAsync(ScoreCard scoreCard, int memberId, int markerId)
        {
        }

        /// <summary>
        /// The id-based overload behaves the same way: no card is looked up and nothing is
        /// recorded.
        /// </summary>
        public async Task AcceptScoreCardAsync(int scoreCardId, int memberId, int markerId)
        {
        }

        /// <summary>
        /// Both delete overloads report success without removing anything. The deleted card still
        /// comes back from GetScoreCardsAsync, which rebuilds its list on every call.
        /// </summary>
        public async Task<bool> DeleteScoreCardAsync(ScoreCard scoreCard)
        {
            return true;
        }

        /// <summary>
        /// The id-based delete ignores scoreCardId and returns true for any value, including ids
        /// that were never issued.
        /// </summary>
        public async Task<bool> DeleteScoreCardAsync(int scoreCardId)
        {
            return true;
        }

        /// <summary>
        /// Both decline overloads ignore the motivation text and the ids, and change nothing,
        /// including the card's Status.
        /// </summary>
        public async Task DeclineScoreCardAsync(ScoreCard scoreCard, string motivation, int memberId, int markerId)
        {
        }

        public async Task DeclineScoreCardAsync(int scoreCardId, string motivation, int memberId, int markerId)
        {
        }

        /// <summary>
        /// The task's result is null, so callers reading handicap figures from this summary must
        /// handle a null response.
        /// </summary>
        public async Task<GetHandicapIndexSummaryReponse> GetHandicapIndexSummary()
        {
            return null;
        }

        /// <summary>
        /// This method returns a real completed task whose result is null. Awaiting it works, and
        /// it yields no image for any size, type or scale.
        /// </summary>
        public Task<BinaryResponse> GetScoringRecordImageAsync(ImageSize size, ImageType type, decimal scale)
        {
            return Task.FromResult<BinaryResponse>(null);
        }

        /// <summary>
        /// Nothing is recorded: the id, card and label are discarded and the task completes at
        /// once.
        /// </summary>
        public async Task TrackScoreCardEvent(string id, ScoreCard scoreCard, string label)
        {
        }
    }
}
