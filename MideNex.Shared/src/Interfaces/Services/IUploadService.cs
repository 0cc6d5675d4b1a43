using MideNex.Shared.Responses.UploadService;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Service for uploading content
	/// </summary>
	public interface IUploadService
	{
		/// <summary>
		/// Deletes the profile photo async.
		/// </summary>
		/// <returns>The profile photo async.</returns>
		/// <param name="memberId">Member identifier.</param>
		Task<UploadProfilePhotoResponse> DeleteProfilePhoto(int memberId);

		/// <summary>
		/// Uploads the profile photo async.
		/// </summary>
		/// <returns>The profile photo async.</returns>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="imageData">Image data.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="mimeType">Mime type.</param>
		Task<UploadProfilePhotoResponse> UpdateProfilePhotoAsync(int memberId, byte[] imageData, string fileName, string mimeType);
	}
}
