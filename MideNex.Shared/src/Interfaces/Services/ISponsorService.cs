using MideNex.Shared.Models.Sponsor;
using System;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Service for getting sponsor images and handle sponsor impressions.
	/// </summary>
	public interface ISponsorService
	{
		/// <summary>
		/// Get a sponsor image that will be rendered on the sponsor slot.
		/// </summary>
		/// <returns>the sponsor image.</returns>
		Task<SponsorImage> GetSponsorImage();

		/// <summary>
		/// Get a sponsor image that will be rendered on the sponsor slot.
		/// This is a more specific method used on pages where you can immediately
		/// access the slot identifier.
		/// </summary>
		/// <returns></returns>
		/// <param name="slotId">Slot identifier.</param>
		Task<SponsorImage> GetSponsorImage(Guid slotId);
	}
}
