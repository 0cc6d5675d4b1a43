/*
 * Row for one tee time, showing the time and a fee in short notation. Selecting it writes the
 * choice into the current member's booking and opens the check-booking screen. Selected marks
 * exclusivity on the shared filter, tracks a view_item e-commerce event and adds the fee as price
 * when known. It then builds a new booking from the member profile, or updates the existing one
 * from the filter. The booking is saved through the update use case before navigating.
 */
using System.Threading.Tasks;
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Interfaces;
using MideNex.Services.BookingFilter;
using MideNex.Shared.Domain;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;
using MvvmCross.Commands;
using MideNex.Core.Services;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MideNex.ViewModels.GolfGo.SearchViewCells;

namespace MideNex.ViewModels.GolfGo.TeeTimesViewModels
{
    public class TeeTimeViewModel : MvxViewModel
    {
        private TeeTime _teeTime;

        [MvxInject] public IMvxNavigationService NavigationService { get; set; }
        [MvxInject] public IBookingFilterService BookingFilterService { get; set; }
        [MvxInject] public IUpdateBookingUseCase UpdateBookingUseCase { get; set; }
        [MvxInject] public IGetBookingUseCase GetBookingUseCase { get; set; }
        [MvxInject] public ISettingsService SettingsService { get; set; }
        [MvxInject] public IGetProfileUseCase GetProfileUseCase { get; set; }
        [MvxInject] public ITracker Tracker { get; set; }

        /// <summary>
        /// Null without a tee time; hours are not padded, e.g. 9:05.
        /// </summary>
        public string Time => _teeTime?.Time.ToString("h\\:mm");
        public bool HasTee => _teeTime != null;

        public FeeViewModel Fee { get; private set; }

        public IMvxCommand SelectCommand { get; private set; }

        public TeeTimeViewModel Prepare(TeeTime teeTime, Course course, int? holes)
        {
            _teeTime = teeTime;

            // Passing true makes an unknown fee show as "-".
            Fee = MvxIoCProvider.Instance.IoCConstruct<FeeViewModel>().Prepare(course, holes, true);
            SelectCommand = new MvxAsyncCommand(Selected);
            return this;
        }

        private async Task Selected()
        {
            BookingFilter bookingFilter = BookingFilterService.BookingFilter;

            // Exclusive is a numeric flag, and only 1 counts as exclusive.
            bookingFilter.AddExclusive(_teeTime.Exclusive == 1);

            // Tracked before the price is added to the filter.
            TrackSelectedTeeTime(_teeTime, bookingFilter);

            // A zero amount means an unknown fee, so no price is put on the filter.
            if (Fee.Amount != 0)
            {
                bookingFilter = bookingFilter.AddPrice((decimal)Fee.Amount);
            }

            var result = await GetBookingUseCase.Do(new GetBookingRequest(SettingsService.MemberId))
                .ConfigureAwait(false);

            // A failed or empty booking load starts a new booking from the profile; otherwise the
            // existing booking is updated.
            if (!result.Success || result.Result == null)
                await CreateBookingBasedOnProfile(bookingFilter)
                    .ConfigureAwait(false);
            else
                await UpdateBookingBasedOnNewFilter(result.Result, bookingFilter)
                    .ConfigureAwait(false);

            // The update results are not checked; navigation happens in every case.
            await NavigationService.Navigate<CheckTeeTimeBookingViewModel>()
                .ConfigureAwait(false);
        }

        private async Task UpdateBookingBasedOnNewFilter(Booking booking, BookingFilter bookingFilter)
        {
            // The filter produces the updated booking for this tee time, which is then saved.
            booking = bookingFilter.UpdateExistingBooking(booking, _teeTime);

            await UpdateBookingUseCase.Do(new UpdateBookingRequest(booking))
                .ConfigureAwait(false);
        }

        private async Task CreateBookingBasedOnProfile(BookingFilter bookingFilter)
        {
            Booking newBooking;
            var useProfileResult = await GetProfileUseCase
                .Do(new GetProfileRequest(MideNex.Helpers.Settings.MemberGuidId, MideNex.Helpers.Settings.MemberId))
                .ConfigureAwait(false);

            // If the profile load fails, a minimal Profile with the member id and fixed name and
            // city text stands in.
            if (useProfileResult.Success)
                newBooking = bookingFilter.CreateBookingForMember(useProfileResult.Result, _teeTime);
            else
                newBooking = bookingFilter.CreateBookingForMember(
                    new Shared.Models.Profile {FullName = "Jezelf", MemberId = SettingsService.MemberId, City = "-"}, _teeTime);

            await UpdateBookingUseCase.Do(new UpdateBookingRequest(newBooking))
                .ConfigureAwait(false);
        }

        private void TrackSelectedTeeTime(TeeTime teeTime, BookingFilter bookingFilter)
        {
            // ItemId joins course number, date as dd-MM-yyyy, time as hhmm and the lower-cased
            // loop name with "|". Course and Loop on the filter are read directly, so they must be
            // set.
            var ecommerceEvent = new ViewItemEvent
            {
                Item = new ViewItem
                {
                    ItemId = $"{bookingFilter.Course.CourseNumber}|{bookingFilter.Date:dd-MM-yyyy}|{teeTime.Time:hhmm}|{bookingFilter.Loop.Name.ToLower()}",
                    ItemName = teeTime.Time.ToString("hh\\:mm"),
                    ItemCategory = $"{bookingFilter.Holes.ToString()?.ToLower()}/{bookingFilter.Loop.Name.ToLower()}/{bookingFilter.Course.Name.ToLower()}",
                    ItemCategory2 = (teeTime.Exclusive == 1).ToString().ToLower(),
                    Index = 1
                }
            };

            // The filter's tracking properties travel with the event.
            Tracker.TrackEcommerceEvent(EcommerceEventType.view_item, ecommerceEvent, bookingFilter.TrackingProperties);
        }
    }
}
