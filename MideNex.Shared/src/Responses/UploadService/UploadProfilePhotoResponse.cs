/*
 * Response envelope with a PhotoUrl string, which both UploadService methods return unchanged.
 */
namespace MideNex.Shared.Responses.UploadService
{
    public class UploadProfilePhotoResponse : BaseResponse
    {
        public string PhotoUrl { get; set; }
    }
}
