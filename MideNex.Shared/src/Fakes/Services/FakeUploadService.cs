/*
 * Stands in for the upload service. Both photo methods do no work and return null itself rather
 * than a task or a response.
 */
using System.Threading.Tasks;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.UploadService;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeUploadService : IUploadService
    {
        public Task<UploadProfilePhotoResponse> DeleteProfilePhoto(int memberId)
        {
            return null;
        }

        public Task<UploadProfilePhotoResponse> UpdateProfilePhotoAsync(int memberId, byte[] imageData, string fileName, string mimeType)
        {
            return null;
        }
    }
}
