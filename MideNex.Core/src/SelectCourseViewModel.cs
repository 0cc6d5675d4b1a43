/*
 * Lets the user search for a course or pick a recently played one, then moves on to loop
 * selection. Picking an item sets CourseSummary, which copies the course Id into CourseId, and
 * then runs the proceed command. The proceed command passes that Id to SelectLoopViewModel. The
 * base search class calls Search, LoadRecentItems and SearchCleared, which fill Items and
 * RecentItems from the course service.
 */
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MideNex.ViewModels.Golf.Foreign;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex
{
    public class SelectCourseViewModel : BaseSearchViewModel<CourseSummary>
    {
        [MvxInject]
        public ICourseService CourseService { get; set; }

        private int? _courseId;

        public int? CourseId
        {
            get => _courseId;
            set
            {
                _courseId = value;
                RaisePropertyChanged(() => CourseId);
            }
        }
        
        private CourseSummary _courseSummary;

        /// <summary>
        /// The setter reads Id from the value, so it needs a non-null summary. It also updates
        /// CourseId, which the next navigation step uses.
        /// </summary>
        public CourseSummary CourseSummary
        {
            get => _courseSummary;
            set
            {
                _courseSummary = value;
                RaisePropertyChanged(() => CourseSummary);
                CourseId = _courseSummary.Id;
            }
        }

        [MvxInject]
        public IAccountService Test { get; set; }
        
        public MvxAsyncCommand NavigateToForeignScoreCardCommand { get; set; }
        
        public string ForeignScoreCardText { get; set; }

        public SelectCourseViewModel()
        {
            Title = "Selecteer golfbaan";
            ForeignScoreCardText = "Buitenlandse baan? <a href='http://www.golfbond.example'>Maak hier je kaart aan.</a>";

            NavigateToForeignScoreCardCommand = new MvxAsyncCommand(NavigateToForeignScoreCard);
            TrackId = TrackView.ScoreCardBaanSelecteren;
            _proceedCommand = new MvxAsyncCommand(NavigateToLoop);

            HintText = "Zoek op baan of plaats";
        }

        private async Task NavigateToForeignScoreCard()
        {
            await NavigationService.Navigate<ForeignScoreCardViewModel>().ConfigureAwait(false);
        }
        
        /// <summary>
        /// Reads CourseId.Value, so CourseId must be set first, as ItemSelected does before it runs
        /// this command.
        /// </summary>
        private async Task NavigateToLoop()
        {
            await NavigationService.Navigate<CourseParameter>(typeof(SelectLoopViewModel),
                new CourseParameter {CourseId = CourseId.Value}).ConfigureAwait(false);
        }

        public IMvxCommand SelectCourseCommand { get; internal set; }

        /// <summary>
        /// Stores the summary before running the proceed command, so the navigation sees the new
        /// CourseId.
        /// </summary>
        protected override void ItemSelected(CourseSummary item)
        {
            this.CourseSummary = item;
            _proceedCommand.Execute();
        }

        /// <summary>
        /// Resets the search text to empty; Items is not cleared here.
        /// </summary>
        protected override async Task SearchCleared()
        {
            this.SearchText = string.Empty;
        }

        public override async Task Initialize()
        {
            this.SearchText = string.Empty;
            
            await base.Initialize();
        }

        /// <summary>
        /// Replaces Items with the service's filtered result for the term; the token is passed so
        /// the service can cancel the request.
        /// </summary>
        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            Items = await CourseService.FilterCoursesAsync(searchTerm, token);
        }

        private IMvxCommand _proceedCommand { get; set; }

        public IMvxCommand ProceedCommand => _proceedCommand;

        /// <summary>
        /// Fetches recent courses only once per instance: a non-empty list returns at once.
        /// </summary>
        protected override async Task LoadRecentItems(CancellationToken token)
        {
            if (RecentItems != null && RecentItems.Any())
                return;

            try
            {
                var recentItemsList = await CourseService.GetLatestCoursesAsync();

                // Cancellation is checked only after the fetch has completed. The exception it
                // throws lands in the catch below and is logged like any other failure.
                if (token.IsCancellationRequested)
                    token.ThrowIfCancellationRequested();

                // A null result leaves any earlier RecentItems as they were.
                if (recentItemsList != null)
                    RecentItems = recentItemsList;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "SelectCourseViewModel", "LoadRecentItems");
            }
        }

        public string RecentItemsText => "Golfbanen waar ik eerder heb gespeeld";
    }
}
