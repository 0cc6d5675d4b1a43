/*
 * Supplies a single fixed club record through IClubService, with name, description, contact
 * details and two image links, so that club screens have content without a real source.
 */
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Club;
using System.Threading.Tasks;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeClubService : IClubService
    {
        /// <summary>
        /// Returns the same record for every id. A new instance is built on each call, so a caller
        /// can change it without affecting later calls.
        /// </summary>
        public async Task<Club> GetClubAsync(int id)
        {
            return new Club
            {
                Name = "G.C. Zeezicht",
                Description = "Golfcentrum Zeezicht ligt op een unieke locatie aan de Westerschelde waar Noord-Brabant, Zeeland en Vlaanderen samenkomen. Een 18-holes sea-side course met weidse uitzichten over het Schelde-Rijnkanaal, de Westerschelde en de Brabantse Wal.  Met lage begroeing in een geonduleerd terrein en hier en daar een duintop. Wind is uw uitdagende partner.",
                PhoneNumber = "0123456789",
                Website = "http://www.zeezicht.example",
                EmailAddress = "info@zeezicht.example",
                ImageUrl = "http://www.zeezicht.example/file-manager/picture/rw960h800/1543/03.jpg",
                LogoImageUrl = "http://www.zeezicht.example/files/55d74fb7/customer/def/picture/frame/golfvereniging_zeezicht.png",

            };
        }
    }
}
