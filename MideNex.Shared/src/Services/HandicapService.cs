/*
 * Reads handicap data from the handicap API. GetHandicapHistoryAsync sorts the mutations oldest
 * first, sets each one's HandicapDifference from the entry before it, and returns the newest
 * twenty with the current handicap. GetHandicapAsync returns the response unchanged.
 */
using MideNex.Shared.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class HandicapService : BaseService, IHandicapService
    {
        public async Task<HandicapHistory> GetHandicapHistoryAsync(int memberId)
        {
            var response = await _apiHelper.MakeGet<GetHandicapHistoryResponse>("/api/handicap/1.0/GetHandicapHistory")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // A null list becomes empty, so the history comes back with no mutations instead of
            // throwing.
            if (response.HandicapMutations == null)
                response.HandicapMutations = new System.Collections.Generic.List<HandicapMutation>();

            var ordered = response.HandicapMutations.OrderBy(h => h.Date).ToList();

            HandicapMutation last = null;
            foreach (var next in ordered)
            {
                // The oldest entry keeps the difference it arrived with; a handicap of 18.4
                // followed by 17.9 gives -0.5, rounded to one decimal.
                if (last != null)
                    next.HandicapDifference = Math.Round(next.Handicap - last.Handicap, 1);

                last = next;
            }

            // Differences are computed over the full history before Take(20), so the oldest
            // returned entry still gets its difference from an earlier, dropped one.
            var result = new HandicapHistory
            {
                CurrentHandicap = response.CurrentHandicap,
                HandicapMutations = ordered.OrderByDescending(h => h.Date).Take(20).ToList()
            };

            return result;
        }

        public async Task<GetHandicapResponse> GetHandicapAsync(int memberId)
        {
            var response = await _apiHelper.MakeGet<GetHandicapResponse>("/api/handicap/1.0/GetHandicap")
               .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }
    }
}
