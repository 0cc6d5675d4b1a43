/*
 * Finds players and loads profiles by delegating to two injected services. Friend search results
 * are projected into Player objects, while profiles pass through unchanged.
 */
using MideNex.Common.Attributes;
using MideNex.Users.Domain.Contracts;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;
using MideNex.Shared.Domain.Entities;

namespace MideNex.Users.Infrastructure.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class UserService : IUserService
    {
        /// <summary>
        /// Despite its name, this holds the friend service, which only GetUsers calls.
        /// </summary>
        private IFriendService _userService;
        private IAccountService _accountService;

        public UserService(IFriendService userService, IAccountService accountService)
        {
            _userService = userService;
            _accountService = accountService;
        }

        public async Task<IEnumerable<Player>> GetUsers(int memberId, string searchTerm)
        {
            // The search runs with CancellationToken.None, so it cannot be cancelled here. The
            // Select is lazy, so each Player is built only when the caller enumerates.
            return (await _userService.SearchForFriendsAsync(memberId, searchTerm, System.Threading.CancellationToken.None).ConfigureAwait(false)).Select(c => new Player(c.Id, c.FullName, c.City, c.PhotoUrl));
        }

        public async Task<Profile> GetProfile(Guid memberGuid, int memberId)
        {
            return await _accountService.GetProfileAsync(memberGuid, memberId).ConfigureAwait(false);
        }
    }
}
