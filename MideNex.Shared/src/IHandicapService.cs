/*
 * Fetches a member's handicap and handicap history by member id, asynchronously.
 */
using System.Threading.Tasks;

namespace MideNex.Shared
{
    public interface IHandicapService
    {
        Task<HandicapHistory> GetHandicapHistoryAsync(int memberId);
        Task<GetHandicapResponse> GetHandicapAsync(int memberId);
    }
}
