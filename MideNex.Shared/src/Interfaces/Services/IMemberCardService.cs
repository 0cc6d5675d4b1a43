using MideNex.Shared.Enums.MemberCard;
using MideNex.Shared.Models.MemberCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.MemberCardService;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    /// <summary>
    /// Service for getting member cards
    /// </summary>
    public interface IMemberCardService 
    {
        /// <summary>
        /// Gets the member cards async.
        /// </summary>
        /// <value>The member cards async.</value>
        Task<GetMemberCardsResponse> GetMemberCardsAsync();

        /// <summary>
        /// Gets the member card image async.
        /// </summary>
        /// <returns>The member card image async.</returns>
        Task<BinaryResponse> GetMemberCardImageAsync();

        /// <summary>
        /// Gets the member card base64 image async
        /// </summary>
        /// <returns>The member card base64 image async.</returns>
        Task<GetMemberCardImageResponse> GetMemberCardBase64ImageAsync();
    }
}
