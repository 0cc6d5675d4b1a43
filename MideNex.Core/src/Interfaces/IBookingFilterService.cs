/*
 * Exposes one read-write BookingFilter property.
 */
using MideNex.Services.BookingFilter;
namespace MideNex.Interfaces
{
    public interface IBookingFilterService
    {
        BookingFilter BookingFilter { get; set; }
    }
}
