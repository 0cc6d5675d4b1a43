/*
 * Response wrapping one Profile, which is converted on deserialization like any Profile.
 */
using MideNex.Shared.Models;

namespace MideNex.Shared.Responses.AccountService
{
    public class GetProfileResponse : BaseResponse
    {
        public Profile Profile { get; set; }
    }
}
