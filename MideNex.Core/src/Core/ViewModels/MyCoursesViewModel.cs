/*
 * Loads the home course and other courses of the member in Settings.MemberId from CourseService
 * each time the view appears, and turns them into bindable items and three visibility flags.
 * LoadContent first resets every list and flag, then fills HomeCourse and Courses. Their setters
 * raise change notifications for ShowFirstBlock, ShowFirstShadowImage and ShowNoCoursesText, which
 * are computed from ShowLoadingIndicator, ShowErrorMessage, HasHomeCourse and Courses. Removal
 * goes through a confirmation command that calls a second command, which drops the item from the
 * list at once and restores the earlier list if the service call throws. Adding and selecting a
 * course navigate to other view models.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class MyCoursesViewModel : BaseLoadingViewModel
    {
        private string _noCoursesText;
        private bool _showErrorMessage;
        private bool _hasHomeCourse;
        private string _activeScoreCardSubTitle;
        private MyCourseListItem _homeCourse;
        private string _addCourseText;
        private ObservableCollection<MyCourseListItem> _courses;
        private MvxCommand<MyCourseListItem> _removeCourseCommand;
        private MvxCommand<MyCourseListItem> _removeCourseWithWarningCommand;
        
        [MvxInject]
        public ICourseService CourseService { get; set; }
        
        public MvxNotifyTask ResumeNotifier { get; set; }
        
        public MyCoursesViewModel()
        {
            Title = "Banen";
            TrackId = TrackView.Banen;

            NoCoursesText = "Je hebt nog geen banen";
            AddCourseText = "Voeg toe";

            // The confirm callback reads the _removeCourseCommand field only when the user
            // accepts, so the field can be assigned after this lambda is created.
            RemoveCourseWithWarningCommand = new MvxCommand<MyCourseListItem>(obj =>
            {
                // IUserInteraction is resolved from the IoC container on every execution rather
                // than injected.
                var userInteraction = (IUserInteraction)Mvx.IoCProvider.Resolve(typeof(IUserInteraction));

                userInteraction.Confirm(
                    "Weet u zeker dat u deze baan wilt verwijderen?",
                    () => _removeCourseCommand.Execute(obj), null);
            });
            _removeCourseCommand = new MvxCommand<MyCourseListItem>(async course =>
            {
                // A copy of the current items is taken before removal so the list can be put back
                // if the service call throws.
                var coursesBeforeRemoval = new ObservableCollection<MyCourseListItem>(Courses);

                try
                {
                    // Remove only raises a collection-change event, so Courses is reassigned to
                    // the same instance to run its setter. That recalculates ShowContent, the
                    // visibility flags and the can-execute state of SelectCourseCommand. For
                    // example, removing the only course when there is no home course flips
                    // ShowNoCoursesText to true.
                    Courses.Remove(course);

                    Courses =  _courses;

                    await CourseService.RemoveCourseFromMyCourses(Settings.MemberId, course.Id);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, new []{ nameof(MyCoursesViewModel), "_removeCourseCommand" });

                    // Assigning the copy restores the removed item and re-runs the setter's
                    // notifications, which undoes the removal the user already saw.
                    Courses = coursesBeforeRemoval;

                    var userInteraction = (IUserInteraction)Mvx.IoCProvider.Resolve(typeof(IUserInteraction));

                    userInteraction.Alert(
                        $"Het is door een onbekende fout op dit moment niet mogelijk om {course.Name} uit je lijst te verwijderen. Probeer het later nog eens",
                        async () => { }, "Er is een fout opgetreden");
                }
                
            });
            AddCourseCommand = new MvxAsyncCommand(DoAddCourse);
            // The can-execute predicate is re-evaluated each time the Courses setter calls
            // RaiseCanExecuteChanged. SelectCourseCommand must therefore exist before Courses is
            // first assigned, because that setter uses it.
            SelectCourseCommand =new MvxAsyncCommand<MyCourseListItem>(DoSelectCourse, item => CanSelectCourse);
        }

        public MvxAsyncCommand AddCourseCommand { get; private set; }

        public MvxAsyncCommand<MyCourseListItem> SelectCourseCommand { get; private set; }
        
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // A new notify task is created on every appearance, so the data is reloaded each time
            // the view is shown. The property is an auto-property, so the change is raised by hand
            // for bindings to pick up the new task.
            ResumeNotifier = MvxNotifyTask.Create(LoadContent);
            RaisePropertyChanged(() => ResumeNotifier);
        }

        public async Task LoadContent()
        {
            try
            {
                // Clearing Courses and HomeCourse through their setters also sets ShowContent and
                // HasHomeCourse to false, so nothing from a previous load stays visible during
                // loading.
                ShowContent = false;
                ShowErrorMessage = false;
                Courses = null;
                HomeCourse = null;
                ShowLoadingIndicator = true;
                // The derived flags depend on ShowLoadingIndicator, so they are raised again after
                // it is set to true; all three then read false during the load.
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowNoCoursesText);
                InformationText = $"De gegevens worden opgehaald...";
                var result = await CourseService.GetMyCoursesAsync(Settings.MemberId);
                
                if (result.HomeCourse != null)
                {
                    HomeCourse = new MyCourseListItem
                    {
                        Id = result.HomeCourse.CourseId,
                        Name = result.HomeCourse.Name,
                        DateLastPlayed = result.HomeCourse.LastPlayedOn
                    };
                }
                var courses = new ObservableCollection<MyCourseListItem>();
                
                // When OtherCourses is null, Courses keeps the null set during the reset, and
                // ShowNoCoursesText treats null the same as an empty list.
                if (result.OtherCourses != null)
                {
                    foreach (var selectedCourse in result.OtherCourses)
                    {
                        courses.Add(new MyCourseListItem
                        {
                            Id = selectedCourse.CourseId,
                            Name = selectedCourse.Name,
                            DateLastPlayed = selectedCourse.LastPlayedOn
                        });
                    }
                    Courses = courses;
                }
                
                ShowLoadingIndicator = false;
                InformationText = string.Empty;
                
                // These are raised after ShowLoadingIndicator goes back to false, so the views
                // re-read the flags with the final HomeCourse and Courses values.
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowNoCoursesText);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, new []{ nameof(MyCoursesViewModel), nameof(LoadContent)});

                // Courses and HomeCourse stay null from the reset, and ShowErrorMessage makes all
                // three derived flags false.
                ShowErrorMessage = true;
                ShowContent = false;
                ShowLoadingIndicator = false;
                InformationText = MideNex.Helpers.ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
            }
        }

        public string NoCoursesText
        {
            get => _noCoursesText;
            set
            {
                _noCoursesText = value;
                RaisePropertyChanged(() => NoCoursesText);
            }
        }

        public bool ShowErrorMessage
        {
            get => _showErrorMessage; 
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
                RaisePropertyChanged(() => ShowFirstShadowImage);
            }
        }

        public bool HasHomeCourse
        {
            get => _hasHomeCourse; 
            set
            {
                // This is set only by the HomeCourse setter. It raises every derived flag because
                // each one depends on whether a home course exists.
                _hasHomeCourse = value;
                RaisePropertyChanged(() => HasHomeCourse);
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowNoCoursesText);
            }
        }
        public string ActiveScoreCardSubTitle
        {
            get => _activeScoreCardSubTitle;
            set
            {
                _activeScoreCardSubTitle = value; 
                RaisePropertyChanged(() => ActiveScoreCardSubTitle);
            }
        }
        
        public bool ShowFirstBlock
        {
            get
            {
                if (ShowLoadingIndicator) return false;

                if (ShowErrorMessage) return false;

                // This is equivalent to "HasHomeCourse or no other courses". With a home course it
                // is true. With no home course and three other courses it is false. With no home
                // course and an empty or null list it is true.
                return !(!HasHomeCourse && Courses != null && Courses.Any());
            }
        }
        
        public bool ShowFirstShadowImage
        {
            get
            {
                if (ShowLoadingIndicator) return false;

                if (ShowErrorMessage) return false;

                // This uses the same condition as ShowFirstBlock, so the shadow image and the
                // first block appear together.
                if (!HasHomeCourse && Courses != null && Courses.Any()) return false;

                return true;
            }
        }
        
        public bool ShowNoCoursesText => ResolveShowNoCoursesText();

        private bool ResolveShowNoCoursesText()
        {
            if (ShowLoadingIndicator) return false;

            if (ShowErrorMessage) return false;

            // This is true only when there is neither a home course nor any other course, for
            // example after a load where HomeCourse and OtherCourses were both null.
            return !HasHomeCourse && (Courses == null || !Courses.Any());
        }

        public MyCourseListItem HomeCourse
        {
            get => _homeCourse;
            set
            {
                _homeCourse = value;
                RaisePropertyChanged(() => HomeCourse);
                // HasHomeCourse follows HomeCourse here. FormattedDateLastPlayed is raised because
                // it is computed from HomeCourse.
                HasHomeCourse = HomeCourse != null;
                RaisePropertyChanged(() => FormattedDateLastPlayed);
            }
        }
        public string FormattedDateLastPlayed => GetFormatedPlayedCourseDate();

        private string GetFormatedPlayedCourseDate()
        {
            // A null HomeCourse and a home course without a last-played date both fall through to
            // the not-yet-played text.
            if (HomeCourse?.DateLastPlayed != null)
            {
                if (HomeCourse.DateLastPlayed.HasValue)
                {
                    // The relative date text from RelativeDate.GetRelativeDate is followed by a
                    // fixed suffix.
                    return $"{RelativeDate.GetRelativeDate(HomeCourse.DateLastPlayed.Value, false)} gespeeld";
                }
            }

            return "Je hebt nog niet op deze golfbaan gespeeld";
        }


        public string AddCourseText
        {
            get => _addCourseText;
            set
            {
                _addCourseText = value;
                RaisePropertyChanged(() => AddCourseText);
            }
        }

        public ObservableCollection<MyCourseListItem> Courses
        {
            get
            {
                 return _courses;
            }
            set
            {
                _courses = value;
                // ShowContent is true only for a non-null, non-empty list, so assigning null or an
                // empty collection hides the content.
                ShowContent = _courses != null && _courses.Any();
                RaisePropertyChanged(() => Courses);
                RaisePropertyChanged(() => ShowFirstShadowImage);
                RaisePropertyChanged(() => ShowFirstBlock);
                RaisePropertyChanged(() => ShowNoCoursesText);
                SelectCourseCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets removeCourseCommand.
        /// </summary>
        public MvxCommand<MyCourseListItem> RemoveCourseCommand { get { return _removeCourseCommand; } }

        /// <summary>
        /// Gets or sets removeCourseWithWarningCommand.
        /// </summary>
        public MvxCommand<MyCourseListItem> RemoveCourseWithWarningCommand
        {
            get { return _removeCourseWithWarningCommand; }
            set { SetProperty(ref _removeCourseWithWarningCommand, value); }
        }
        
        private async Task DoAddCourse()
        {
            await   NavigationService.Navigate<AddCourseViewModel>().ConfigureAwait(false);
        }

        /// <summary>
        /// This mirrors the ShowContent condition, so selection is disabled while Courses is null
        /// or empty.
        /// </summary>
        public bool CanSelectCourse => Courses != null && Courses.Any();
        
        private async Task DoSelectCourse(MyCourseListItem course)
        {
            // The course Id is passed as the int navigation parameter of CourseDetailViewModel.
            await NavigationService.Navigate<CourseDetailViewModel, int>(course.Id).ConfigureAwait(false);
        }
    }
}
