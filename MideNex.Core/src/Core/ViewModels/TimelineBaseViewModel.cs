/*
 * Base view model that gives timeline screens a timeline service, set by MvvmCross property
 * injection after construction, so it stays null in the constructor.
 */
using MideNex.Shared.Interfaces.Services;
using MvvmCross.IoC;

namespace MideNex.Core.ViewModels
{
    public class TimelineBaseViewModel : BaseLoadingViewModel
    {
        [MvxInject]
        public ITimelineService TimelineService { get; set; }

        public TimelineBaseViewModel()
        {
        }
    }
}
