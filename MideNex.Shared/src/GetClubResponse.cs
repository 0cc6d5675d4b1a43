/*
 * Service response carrying a single Club alongside the BaseResponse fields.
 */
using MideNex.Shared.Models.Club;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public class GetClubResponse : BaseResponse
    {
        public Club Club { get; set; }
    }
}
