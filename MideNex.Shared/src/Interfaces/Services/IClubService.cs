/*
 * Fetches a single club by its integer id, asynchronously.
 */
using MideNex.Shared.Models.Club;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IClubService
    {
        Task<Club> GetClubAsync(int id);
    }
}
