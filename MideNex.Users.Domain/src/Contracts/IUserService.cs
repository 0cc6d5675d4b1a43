using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Models;

namespace MideNex.Users.Domain.Contracts
{
    public interface IUserService
    {
        /// <summary>
        /// Members found by the search term, as seen by the member with memberId.
        /// </summary>
        Task<IEnumerable<Player>> GetUsers(int memberId, string searchTerm);

        Task<Profile> GetProfile(Guid memberGuid, int memberId);
    }
}
