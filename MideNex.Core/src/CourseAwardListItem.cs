/*
 * Turns an award shelf into a one-at-a-time carousel, with CurrentAward marking the shown entry in
 * the inherited Awards list. Next and previous commands step through the list by index, and their
 * CanExecute checks read HasNextCourse and HasPreviousCourse. Setting CurrentAward refreshes the
 * availability of all three commands and the shown image, and the step methods also raise the two
 * Has properties. Selecting the current entry reuses the inherited SelectAwardCommand.
 */
using System;
using System.Linq;
using MideNex.Shared.Interfaces;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class CourseAwardListItem : AwardListItem
    {
        public CourseAwardListItem() : base()
        {
            // The CanExecute lambdas are evaluated on demand, which is why each CurrentAward
            // change calls RaiseCanExecuteChanged.
            NextCourseCommand = new MvxCommand(SelectNextCource, () => { return HasNextCourse; });
            PreviousCourseCommand = new MvxCommand(SelectPreviousCourse, () => { return HasPreviousCourse; });
            SelectCurrentAwardCommand = new MvxCommand(SelectCurrentAward, () => { return _hasCurrentAward; });
        }

        public MvxCommand NextCourseCommand { get; internal set; }

        public MvxCommand PreviousCourseCommand { get; internal set; }

        public MvxCommand SelectCurrentAwardCommand { get; internal set; }

        private void SelectNextCource()
        {
            try
            {
                // Steps from the current index; an out-of-range index throws, is only logged, and
                // leaves CurrentAward unchanged.
                CurrentAward = Awards[Awards.IndexOf(CurrentAward) + 1];
                RaiseCourses();
            }
            catch (Exception ex)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "CourseAwardListItem", "SelectNextCourse");
            }
        }

        public bool HasNextCourse
        {
            get
            {
                // IndexOf returns -1 when CurrentAward is null or not in the list, so with three
                // awards this is true and the next step lands on index 0.
                return Awards != null && Awards.Any() && Awards.IndexOf(CurrentAward) < Awards.Count - 1;
            }
        }

        private void SelectPreviousCourse()
        {
            try
            {
                CurrentAward = Awards[Awards.IndexOf(CurrentAward) - 1];
                RaiseCourses();
            }
            catch (Exception ex)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "CourseAwardListItem", "SelectPreviousCourse");
            }
        }

        private void RaiseCourses()
        {
            RaisePropertyChanged(() => HasNextCourse);
            RaisePropertyChanged(() => HasPreviousCourse);
        }

        public bool HasPreviousCourse
        {
            get
            {
                // The same -1 case makes this false, so stepping back needs a current entry taken
                // from the list.
                return Awards != null && Awards.Any() && Awards.IndexOf(CurrentAward) > 0;
            }
        }

        private void SelectCurrentAward()
        {
            try
            {
                // Goes through the base command, which in turn runs the entry's NavigateToAward.
                SelectAwardCommand.Execute(CurrentAward);
            }
            catch (Exception ex)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "CourseAwardListItem", "SelectCurrentAward");
            }
        }

        private bool _hasCurrentAward
        {
            get
            {
                return CurrentAward != null;
            }
        }

        AwardOnShelf _currentAward;
        public AwardOnShelf CurrentAward
        {
            get { return _currentAward; }
            set
            {
                SetProperty(ref _currentAward, value);
                if (value != null)
                {
                    // Always takes the earned artwork, whatever HasEarned says; a null value keeps
                    // the previous image.
                    CurrentAwardImage = value.EarnedImage;
                }
                // Setting CurrentAward directly refreshes the commands but not the HasNextCourse
                // and HasPreviousCourse bindings; only the step methods raise those.
                NextCourseCommand.RaiseCanExecuteChanged();
                PreviousCourseCommand.RaiseCanExecuteChanged();
                SelectCurrentAwardCommand.RaiseCanExecuteChanged();
            }
        }

        private string _currentAwardImage;
        public string CurrentAwardImage
        {
            get
            {
                return _currentAwardImage;
            }
            set
            {
                SetProperty(ref _currentAwardImage, value);
            }
        }
    }
}
