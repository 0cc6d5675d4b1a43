/*
 * Supplies three fixed members through IMemberService, with ids 1, 2 and 3. FindMarkersAsync
 * returns all three, GetLatestMarkersAsync returns lighter FriendResult entries with the same ids,
 * and GetMemberAsync looks one up by id. Each call builds new objects, so edits a caller makes are
 * not seen by later calls.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeMemberService : IMemberService
    {
        /// <summary>
        /// Returns the same three members in id order regardless of memberId, searchTerm,
        /// activeMembersOnly or token. The field values match what GetMemberAsync returns for ids 1
        /// to 3.
        /// </summary>
        public async Task<List<Member>> FindMarkersAsync(int memberId, string searchTerm, bool activeMembersOnly, CancellationToken token)
        {
            return new List<Member>
            {
                new Member
                {
                    Id = 1,
                    FullName = "Pieter Jansen",
                    FirstName = "Pieter",
                    SurName = "Jansen",
                    City = "Gorinchem",
                    Gender = Gender.Male,
                    AwardCount = 5
                },
                new Member
                {
                    Id = 2,
                    FullName = "Marieke Bos",
                    FirstName = "Marieke",
                    SurName = "Bos",
                    City = "Vught",
                    Gender = Gender.Female,
                    AwardCount = 0
                },
                new Member
                {
                    Id = 3,
                    FullName = "Kees Visser",
                    FirstName = "Kees",
                    SurName = "Visser",
                    City = "Eindhoven",
                    Gender = Gender.Male,
                    AwardCount = 1
                },
            };
        }

        /// <summary>
        /// Returns three FriendResult entries with ids 1 to 3, carrying only Id, FullName and City.
        /// </summary>
        public async Task<List<FriendResult>> GetLatestMarkersAsync()
        {
            return new List<FriendResult>
            {
                new FriendResult
                {
                    Id = 1,
                    FullName = "Pieter Jansen",
                    City = "Gorinchem"
                },
                new FriendResult
                {
                    Id = 2,
                    FullName = "Maarten Bos",
                    City = "Vught"
                },
                new FriendResult
                {
                    Id = 3,
                    FullName = "Kees Visser",
                    City = "Eindhoven"
                },
            };
        }

        /// <summary>
        /// Each branch builds a fresh Member whose fields match the corresponding FindMarkersAsync
        /// entry. Changing a member's data means editing both places.
        /// </summary>
        public async Task<Member> GetMemberAsync(int id)
        {
            if (id == 1)
            {
                return new Member
                {
                    Id = 1,
                    FullName = "Pieter Jansen",
                    FirstName = "Pieter",
                    SurName = "Jansen",
                    City = "Gorinchem",
                    Gender = Gender.Male,
                    AwardCount = 5
                };
            }

            if (id == 2)
            {
                return new Member
                {
                    Id = 2,
                    FullName = "Marieke Bos",
                    FirstName = "Marieke",
                    SurName = "Bos",
                    City = "Vught",
                    Gender = Gender.Female,
                    AwardCount = 0
                };
            }

            if (id == 3)
            {
                return new Member
                {
                    Id = 3,
                    FullName = "Kees Visser",
                    FirstName = "Kees",
                    SurName = "Visser",
                    City = "Eindhoven",
                    Gender = Gender.Male,
                    AwardCount = 1
                };
            }

            // Any id other than 1, 2 or 3, including zero and negative ids, gives null, so callers
            // must check for it.
            return null;
        }
    }
}
