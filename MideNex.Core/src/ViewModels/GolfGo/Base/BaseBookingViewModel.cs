/*
 * Same filter handling as BaseBookingSearchViewModel, but for screens without search. The filter
 * is fetched from the service on each ViewAppearing and then FilterUpdated runs. The private
 * setter means, within this hierarchy, only GetFilter assigns BookingFilter.
 */
using MideNex.Interfaces;
using MideNex.Services.BookingFilter;
using MvvmCross.IoC;

namespace MideNex.ViewModels.GolfGo.Base
{
    public class BaseBookingViewModel : BaseViewModel
    {
        [MvxInject] public IBookingFilterService BookingFilterService { get; set; }

        public BookingFilter BookingFilter { get; private set; }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            GetFilter();
        }

        internal void GetFilter()
        {
            BookingFilter = BookingFilterService.BookingFilter;
            FilterUpdated();
        }

        protected virtual void FilterUpdated()
        {
        }

        protected void UpdateFilter()
        {
            BookingFilterService.BookingFilter = BookingFilter;
        }
    }
}
