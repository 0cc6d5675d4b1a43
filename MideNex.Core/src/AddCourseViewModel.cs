/*
 * Searches courses for the member and turns every result into an AddCourseListItem row. Selecting
 * a row runs that row's add command, but only when the command may run.
 */
namespace MideNex
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using MideNex.Helpers;
    using MideNex.Shared;
    using MideNex.Shared.Interfaces.Services;

    using MvvmCross;
    using MvvmCross.IoC;

    public class AddCourseViewModel : BaseSearchViewModel<AddCourseListItem>
    {
        #region Injects

        [MvxInject]
        public ICourseService CourseService { get; set; }

        #endregion

        #region Constructor

        public AddCourseViewModel()
        {
            TrackId = TrackView.BaanToevoegen;
            SearchText = string.Empty;
            HintText = "Zoek op baan of plaats";
        }

        #endregion

        #region Methods

        /// <summary>
        /// The cancellation token is passed to the service. A null result empties the list rather
        /// than keeping the previous rows, and Items is replaced with a new list each time.
        /// </summary>
        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            var result = await CourseService.SearchCoursesAsync(Settings.MemberId, searchTerm, token);
            if (result != null)
            {
                var list = new List<AddCourseListItem>();

                foreach (var item in result)
                {
                    // Built through the IoC container so the row's constructor receives its course
                    // service; assigning IsAdded below also sets the row's button and image flags.
                    var viewModel = Mvx.IoCProvider.IoCConstruct<AddCourseListItem>();
                    viewModel.Id = item.CourseId;
                    viewModel.Name = item.Name;
                    viewModel.IsAdded = item.IsAdded;
                    viewModel.City = item.City;

                    list.Add(viewModel);
                }

                Items = list;
            }
            else
            {
                Items = new List<AddCourseListItem>();
            }
        }

        protected override void ItemSelected(AddCourseListItem item)
        {
            // CanExecute is false while the row is loading or already added, so repeated taps do
            // nothing.
            if (item.AddCourseCommand.CanExecute())
            {
                item.AddCourseCommand.Execute();
            }
        }

        #endregion
    }
}
