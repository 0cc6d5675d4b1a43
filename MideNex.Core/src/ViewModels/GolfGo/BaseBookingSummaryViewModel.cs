/*
 * Base for booking summary screens. Each time the view appears it fetches the current member's
 * booking through a use case without awaiting it. Assigning a non-null Booking raises the
 * booking-derived title and calls the subclass's UpdatePlayers. Filter changes raise the course,
 * holes and fee titles, which are read from BookingFilter.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.ViewModels.GolfGo.AddPlayerViewModels;
using MideNex.ViewModels.GolfGo.Base;
using Mvx.Plugin.Style;
using MvvmCross.ViewModels;
using MideNex.Core.Interfaces;

namespace MideNex.ViewModels.GolfGo
{
    public abstract class BaseBookingSummaryViewModel : BaseBookingViewModel
    {
        [MvvmCross.IoC.MvxInject]
        public IUserInteraction UserInteraction { get; set; }

        [MvvmCross.IoC.MvxInject]
        public IGetBookingUseCase GetBookingUseCase { get; set; }

        [MvvmCross.IoC.MvxInject]
        public IUpdateBookingUseCase UpdateBookingUseCase { get; set; }

        [MvvmCross.IoC.MvxInject]
        public IGetCourseFromStorageUseCase GetGetCourseFromStorageUseCase { get; set; }

        public string CourseTitle
        {
            // An unnamed course gives an empty title instead of null.
            get { return BookingFilter.Course.Name ?? ""; }
        }

        public string DateTitle
        {
            // Converts to local time and formats with the current culture; the escaped colon stays
            // literal, so a booking at 14:05 local time ends in "- 14:05" after the weekday, day
            // and month name.
            get { return $"{Booking.Date.ToLocalTime():dddd dd MMMM - HH\\:mm}"; }
        }

        public string HolesAndLoopTitle
        {
            // Uses the numeric value of Holes and the loop name, e.g. a value of 18 with loop "A"
            // gives "18 holes (A)"; with no loop the parentheses are empty.
            get { return $"{(int)this.BookingFilter.Holes} holes ({this.BookingFilter.Loop?.Name})"; }
        }

        public string FeeTitle
        {
            // A fee of 45 shows as "€45,- p.p.*"; the asterisk refers to DisclaimerText.
            get { return $"€{this.BookingFilter.Course.Fee},- p.p.*"; }
        }

        public string DisclaimerText
        {
            get { return "*Kortingsvouchers kunnen nog van invloed zijn op de getoonde prijs."; }
        }

        private Booking _booking;
        protected Booking Booking
        {
            get => _booking;
            set
            {
                _booking = value;

                // A null assignment is stored without notifying, so titles and players keep
                // showing the previous booking until a non-null one arrives.
                if (_booking != null)
                {
                    this.BookingUpdated();
                }
            }
        }

        private ReadOnlyCollection<PlayerViewModel> _players;
        public ReadOnlyCollection<PlayerViewModel> Players
        {
            get => _players;
            set => this.SetProperty(ref _players, value);
        }


        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Started without awaiting, and MvxNotifyTask captures any exception; the booking is
            // re-fetched on every appearance.
            MvxNotifyTask.Create(() => GetBooking());
        }

        protected virtual async Task GetBooking()
        {
            var result = await GetBookingUseCase.Do(new GetBookingRequest(this.SettingsService.MemberId)).ConfigureAwait(false);

            // An unsuccessful result leaves Booking unchanged.
            if (!result.Success)
            {
                return;
            }

            this.Booking = result.Result;
        }

        protected abstract void UpdatePlayers();

        /// <summary>
        /// Overrides should call this base so that Booking and DateTitle are raised and
        /// UpdatePlayers still runs.
        /// </summary>
        protected virtual void BookingUpdated()
        {
            this.RaisePropertyChanged(nameof(Booking));
            this.RaisePropertyChanged(nameof(DateTitle));

            this.UpdatePlayers();
        }

        protected override void FilterUpdated()
        {
            base.FilterUpdated();

            this.RaisePropertyChanged(nameof(CourseTitle));
            this.RaisePropertyChanged(nameof(HolesAndLoopTitle));
            this.RaisePropertyChanged(nameof(FeeTitle));
        }
    }
}
