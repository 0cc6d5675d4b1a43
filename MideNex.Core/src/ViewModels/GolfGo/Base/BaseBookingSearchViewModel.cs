/*
 * Base for search screens that work with the shared booking filter. On every appearance it copies
 * the filter from the service and calls FilterUpdated so subclasses can react. UpdateFilter writes
 * the local property back, and clearing the search empties the result list.
 */
using MideNex.Interfaces;
using MideNex.Services.BookingFilter;
using MvvmCross.IoC;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace MideNex.ViewModels.GolfGo.Base
{
    public abstract class BaseBookingSearchViewModel<T> : BaseSearchViewModel<T>
    {
        [MvxInject] public IBookingFilterService BookingFilterService { get; set; }

        protected BookingFilter BookingFilter { get; set; }

        public BaseBookingSearchViewModel() :
        base()
        {
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            GetFilter();
        }

        protected void GetFilter()
        {
            BookingFilter = BookingFilterService.BookingFilter;
            FilterUpdated();
        }

        protected virtual void FilterUpdated()
        {
        }

        /// <summary>
        /// Assigns the property back to the service, so a filter the subclass replaced becomes the
        /// shared one.
        /// </summary>
        protected void UpdateFilter()
        {
            BookingFilterService.BookingFilter = BookingFilter;
        }

        protected override async Task SearchCleared()
        {
            // Replaced with a new empty list rather than left null, so bound lists show no rows.
            Items = new List<T>();
        }
    }
}
