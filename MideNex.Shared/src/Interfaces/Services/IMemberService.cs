using MideNex.Shared.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    /// <summary>
    /// Service for getting member information
    /// </summary>
    public interface IMemberService
    {
        /// <summary>
        /// Finds the markers async.
        /// </summary>
        /// <returns>The markers async.</returns>
        /// <param name="memberId">Member identifier.</param>
        /// <param name="searchTerm">Search term.</param>
        /// <param name="activeMembersOnly">If set to <c>true</c> active members only.</param>
        /// <param name="token">Token.</param>
        Task<List<Member>> FindMarkersAsync(int memberId, string searchTerm, bool activeMembersOnly, CancellationToken token);

        /// <summary>
        /// Gets the latest markers async.
        /// </summary>
        /// <returns>The latest markers async.</returns>
        Task<List<FriendResult>> GetLatestMarkersAsync();

        /// <summary>
        /// Gets the member details async.
        /// </summary>
        /// <returns>The member async.</returns>
        /// <param name="id">Identifier.</param>
        Task<Member> GetMemberAsync(int id);
    }
}
