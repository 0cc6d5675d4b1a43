/*
 * Response listing preference toggles; the sequence stays null when it is not supplied.
 */
using System.Collections.Generic;
using MideNex.Shared.Models;

namespace MideNex.Shared.Responses.AccountService
{
    public class MemberPreferencesResponse : BaseResponse
    {
        public IEnumerable<MemberPreference> MemberPreferences { get; set; }
    }
}
