/*
 * Declares asynchronous storage for a booking, read back by a member id and stored whole.
 */
using MideNex.GolfGo.Domain.Entitites.Booking;
using System.Threading.Tasks;

namespace MideNex.GolfGo.Domain.Contracts.Repositories
{
    public interface IBookingRepository
    {
        Task<Booking> GetBooking(int MemberId);
        Task StoreBooking(Booking booking);
    }
}
