/*
 * Response envelope that carries the IsMideNexUser flag, which is false unless set.
 */
namespace MideNex.Shared.Responses.PersonalizationService
{
    public class IsMideNexUserResponse : BaseResponse
    {
        public bool IsMideNexUser { get; set; }
    }
}
