/*
 * Shows the loops (hole sets) of one course and passes the chosen loop on to tee selection.
 * Prepare receives the course id; Initialize then loads the course and wraps each loop in a
 * LoopViewModel built through the IoC container. Choosing a loop stores it in Loop and runs the
 * proceed command, which navigates to SelectTeeViewModel with the course id and that loop. Loading
 * failures are logged and shown as an error text instead of content.
 */
using MvvmCross.Commands;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MideNex.ViewModels.Golf;
using MideNex.ViewModels.Golf.Foreign;
using System;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Helpers;

namespace MideNex
{
    public class SelectLoopViewModel : BaseLoadingViewModel, IMvxViewModel<CourseParameter>
    {
        [MvxInject]
        public ICourseService _courseService { get; set; }
        
        private int _courseId;
        
        private LoopViewModel _loop;

        public LoopViewModel Loop
        {
            get => _loop;
            set
            {
                _loop = value;
                RaisePropertyChanged(() => Loop);
            }
        }

        private System.Collections.Generic.List<LoopViewModel> _loops;
        
        /// <summary>
        /// Content is shown only when the list has items. A non-empty list also clears the
        /// information text; an empty list keeps the loading text set in Initialize.
        /// </summary>
        public System.Collections.Generic.List<LoopViewModel> Loops
        {
            get => _loops;
            set
            {
                _loops = value;
                RaisePropertyChanged(() => Loops);

                ShowContent = Loops.Any();

                if (Loops.Any())
                {
                    InformationText = string.Empty;
                }
            }
        }

        public SelectLoopViewModel()
        {
            Title = "Selecteer holes";
            TrackId = TrackView.ScoreCardLoopSelecteren;
            _proceedCommand = new MvxAsyncCommand(NavigateToSelectTee);
            
            // Sets Loop before running the proceed command, because NavigateToSelectTee reads
            // Loop.Loop.
            SelectLoopCommand = new MvxCommand<LoopViewModel>(loop =>
            {
                Loop = loop;
                _proceedCommand.Execute();
            });
        }

        public IMvxCommand SelectLoopCommand { get; internal set; }

        /// <summary>
        /// Must run before Initialize, which loads the course for the stored id.
        /// </summary>
        public void Prepare(CourseParameter parameters)
        {
            _courseId = parameters.CourseId;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            this.InformationText = "De holes worden opgehaald...";
            ShowLoadingIndicator = true;

            try
            {
                var course = await _courseService.GetCourseAsync(_courseId);
                // Each loop gets its own LoopViewModel instance, with the loop passed in through
                // Prepare.
                Loops = course.Loops.Select(c => MvxIoCProvider.Instance.IoCConstruct<LoopViewModel>().Prepare(c)).ToList();
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "SelectLoopViewModel", "Initialize");
                // On failure Loops is never set, so content stays hidden and only the error text
                // is shown.
                this.InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetHoles);
            }
            finally
            {
                // The loading indicator is hidden whether loading worked or failed.
                ShowLoadingIndicator = false;
            }
        }
        
        private async Task NavigateToSelectTee()
        {
            await NavigationService.Navigate<CourseParameter>(typeof(SelectTeeViewModel), new CourseParameter { CourseId = _courseId, Loop = Loop.Loop}).ConfigureAwait(false);
        }
      
        private IMvxCommand _proceedCommand { get; set; }

        public IMvxCommand ProceedCommand => _proceedCommand;
    }
}
