using MideNex.Shared.Responses;
using MideNex.Shared.Responses.PersonalizationService;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Internal, unlike the other service contracts here, so only this assembly can use it.
	/// </summary>
	internal interface IPersonalizationService
	{
		/// <summary>
		/// Determines if a member is a MideNex user, based on GSN
		/// </summary>
		/// <returns>The is midenex user async.</returns>
		/// <param name="gsn">Gsn.</param>
		Task<IsMideNexUserResponse> GetIsMideNexUserAsync(string gsn);
	}
}
