/*
 * Supplies a fixed handicap history and a fixed current handicap through IHandicapService,
 * whatever memberId is passed. The history dates are computed relative to DateTime.Now, so they
 * stay recent on every run. The two methods do not read from each other: the current handicap in
 * the history and the one from GetHandicapAsync are separate literals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Interfaces.Services;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeHandicapService : IHandicapService
    {
        public async Task<HandicapHistory> GetHandicapHistoryAsync(int memberId)
        {
            // CurrentHandicap equals the Handicap of the first, newest mutation. Mutations are
            // listed newest first, from 1 to 79 days before the call.
            return new HandicapHistory
            {
                CurrentHandicap = 12.4m,
                HandicapMutations = new List<HandicapMutation>
                {
                    new HandicapMutation
                    {
                        // HandicapDifference is this entry's Handicap minus the next older entry's
                        // Handicap. For example, 12.4 minus 13.2 gives -0.8 here, and the 13.0
                        // entry eleven days back minus the 13.0 entry twelve days back gives 0.0.
                        // The oldest entry has nothing older to compare with, so it sets no
                        // difference.
                        Date = DateTime.Now.AddDays(-1),
                        Handicap = 12.4m,
                        HandicapDifference = -0.8m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-7),
                        Handicap = 13.2m,
                        HandicapDifference = 0.2m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-11),
                        Handicap = 13.0m,
                        HandicapDifference = 0.0m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-12),
                        Handicap = 13.0m,
                        HandicapDifference = -1m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-16),
                        Handicap = 14.0m,
                        HandicapDifference = 0.1m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-21),
                        Handicap = 13.9m,
                        HandicapDifference = -0.3m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-30),
                        Handicap = 14.2m,
                        HandicapDifference = -0.6m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-40),
                        Handicap = 14.8m,
                        HandicapDifference = -0.2m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-42),
                        Handicap = 15.0m,
                        HandicapDifference = 0.3m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-46),
                        Handicap = 14.7m,
                        HandicapDifference = -0.4m,
                    },
                    new HandicapMutation
                    {
                        Date = DateTime.Now.AddDays(-79),
                        Handicap = 15.1m,
                    },
                }
            };
        }

        /// <summary>
        /// Returns 54.0 with IsSuccess true for any memberId. The value is not taken from the
        /// history above.
        /// </summary>
        public async Task<GetHandicapResponse> GetHandicapAsync(int memberId)
        {
            return new GetHandicapResponse
            {
                Handicap = 54.0m,
                IsSuccess = true
            };
        }
    }
}
