/*
 * Updates or removes the member's profile photo, using the same UpdateProfilePhoto endpoint for
 * both. After the post returns, it removes the cached Profile stored under Profile:{memberId}.
 * Deleting posts no body, while updating posts the image as Base64 along with its file name and
 * MIME type.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses.UploadService;
using System;
using MideNex.Shared.Models;

namespace MideNex.Shared.Services
{
    public class UploadService : BaseService, IUploadService
    {
        public async Task<UploadProfilePhotoResponse> DeleteProfilePhoto(int memberId)
        {
            var response = await _apiHelper.MakePost<UploadProfilePhotoResponse>($"/api/upload/1.0/UpdateProfilePhoto", null, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // invalidate the cached profile
            string profileCache = $"Profile:{memberId}";
            // Runs only after the post has completed; if the post throws, the cached profile
            // stays.
            await cache.RemoveAsync<Profile>(profileCache);

            return response;
        }

        public async Task<UploadProfilePhotoResponse> UpdateProfilePhotoAsync(int memberId, byte[] imageData, string fileName, string mimeType)
        {
            // A null imageData makes Convert.ToBase64String throw ArgumentNullException before any
            // request is made. For member 7, the key evicted afterwards is Profile:7.
            var response = await _apiHelper.MakePost<UploadProfilePhotoResponse>($"/api/upload/1.0/UpdateProfilePhoto", new { PhotoBase64 = Convert.ToBase64String(imageData), FileName = fileName, ContentType = mimeType}, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // invalidate the cached profile
            string profileCache = $"Profile:{memberId}";
            await cache.RemoveAsync<Profile>(profileCache);

            return response;
        }
    }
}
