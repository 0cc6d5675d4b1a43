/*
 * Reports every gsn as a known user, with IsSuccess and IsMideNexUser both true, through
 * IPersonalizationService.
 */
using System.Threading.Tasks;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses.PersonalizationService;

namespace MideNex.Shared.Fakes.Services
{
    public class FakePersonalizationService : IPersonalizationService
    {
        public async Task<IsMideNexUserResponse> GetIsMideNexUserAsync(string gsn)
        {
            return new IsMideNexUserResponse
            {
                IsSuccess = true,
                IsMideNexUser = true,
            };
        }
    }
}
