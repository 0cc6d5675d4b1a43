/*
 * Represents one award badge on a shelf and derives what the badge shows from its earned state.
 * HasEarned drives Image, FormattedThreshold, ThresholdTextColor and BadgeColorContainer, so its
 * setter raises notifications for all of them, and Threshold and Counter likewise refresh
 * FormattedThreshold. Colour-specific subclasses fill PrimaryColor, SecondaryColor, ShadowColor
 * and usually AwardType in their constructors. The constructor wires NavigateToAward to an async
 * task that opens AwardViewModel with MemberAwardId, which that view model receives through
 * Prepare.
 */
using System.Drawing;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Enums.Awards;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class AwardOnShelf : MvxNotifyPropertyChanged
    {
        public bool ShowBadge { get; set; } = true;

        private int? _memberAwardId;
        public AwardType AwardType { get; set; }

        public string Title { get; set; }

        public int? MemberAwardId
        {
            get
            {
                return _memberAwardId;
            }
            set
            {
                _memberAwardId = value;
                RaisePropertyChanged(() => MemberAwardId);
            }
        }

        private string _earnedImage;
        public string EarnedImage
        {
            get
            {
                return _earnedImage;
            }
            set
            {
                _earnedImage = value;
                RaisePropertyChanged(() => EarnedImage);
            }
        }

        private string _notEarnedImage;
        public string NotEarnedImage
        {
            get
            {
                return _notEarnedImage;
            }
            set
            {
                _notEarnedImage = value;
                RaisePropertyChanged(() => NotEarnedImage);
            }
        }

        private bool _hasEarned;
        public bool HasEarned
        {
            get
            {
                return _hasEarned;
            }
            set
            {
                // Every value derived from the earned state is raised here; a new derived property
                // that reads HasEarned has to be added to this list or its binding stays stale.
                _hasEarned = value;
                RaisePropertyChanged(() => HasEarned);
                RaisePropertyChanged(() => FormattedThreshold);
                RaisePropertyChanged(() => ThresholdTextColor);
                RaisePropertyChanged(() => BadgeColorContainer);
                RaisePropertyChanged(() => Image);
            }
        }

        public bool IsFriendAward { get; set; }

        public string Image
        {
            get
            {
                // Shows the locked artwork until the award is earned.
                if (!HasEarned)
                {
                    return NotEarnedImage;
                }
                return EarnedImage;
            }
        }

        private int _threshold;
        public int Threshold
        {
            get
            {
                return _threshold;
            }
            set
            {
                _threshold = value;
                RaisePropertyChanged(() => Threshold);
                RaisePropertyChanged(() => FormattedThreshold);
            }
        }

        private int _counter;
        public int Counter
        {
            get
            {
                return _counter;
            }
            set
            {
                _counter = value;
                RaisePropertyChanged(() => Counter);
                RaisePropertyChanged(() => FormattedThreshold);
            }
        }

        public string TresholdAddition { get; set; }

        public string FormattedThreshold
        {
            get
            {
                // Earned badges show the counter plus any suffix, e.g. Counter 7 with an empty
                // TresholdAddition gives "7".
                if (HasEarned)
                {
                    return string.Format("{0}{1}", Counter, TresholdAddition);
                }

                string addition = string.Empty;
                // Unearned non-event badges append the suffix, or "+" when it is blank, e.g.
                // Threshold 10 gives "10+"; Event awards show the bare "10".
                if (AwardType != AwardType.Event)
                {
                    addition = !string.IsNullOrWhiteSpace(TresholdAddition) ? TresholdAddition : "+";
                }

                return string.Format("{0}{1}", Threshold, addition);
            }
        }

        public Color ThresholdTextColor
        {
            get
            {
                if (!HasEarned)
                {
                    return Colors.GreyDark;
                }
                return Colors.White;
            }
        }

        private IMvxCommand _navigateToAward;
        public IMvxCommand NavigateToAward
        {
            get
            {
                return _navigateToAward;
            }
        }

        public BadgeColorContainer BadgeColorContainer
        {
            get
            {
                // A fresh container is built on every read, so changing it does not feed back into
                // this award.
                var colorContainer = new BadgeColorContainer();
                if (!HasEarned)
                {
                    // Unearned badges get only a grey primary colour; secondary and shadow keep
                    // the container's own defaults.
                    colorContainer.PrimaryColor = Colors.Grey;
                }
                else
                {
                    colorContainer.PrimaryColor = PrimaryColor;
                    colorContainer.SecondaryColor = SecondaryColor;
                    colorContainer.ShadowColor = ShadowColor;
                }
                return colorContainer;
            }
        }

        public Color PrimaryColor { get; set; }

        public Color SecondaryColor { get; set; }

        public Color ShadowColor { get; set; }

        /// <summary>
        /// Starts at 1 without running the setter, so BadgeSpace1 is false until BadgePosition is
        /// assigned.
        /// </summary>
        private int _badgePosition = 1;
        public int BadgePosition
        {
            get
            {
                return _badgePosition;
            }
            set
            {
                // Each assignment only switches the matching flag on; nothing here switches a flag
                // off, values outside 1 to 4 change no flag, and no change notification is raised
                // for the flags.
                _badgePosition = value;
                switch (_badgePosition)
                {
                    case 4:
                        {
                            _badgeSpace4 = true;
                            break;
                        }
                    case 3:
                        {
                            _badgeSpace3 = true;
                            break;
                        }
                    case 2:
                        {
                            _badgeSpace2 = true;
                            break;
                        }
                    case 1:
                        {
                            _badgeSpace1 = true;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        private bool _badgeSpace1;
        public bool BadgeSpace1
        {
            get
            {
                return _badgeSpace1;
            }
        }

        private bool _badgeSpace2;
        public bool BadgeSpace2
        {
            get
            {
                return _badgeSpace2;
            }
        }

        private bool _badgeSpace3;
        public bool BadgeSpace3
        {
            get
            {
                return _badgeSpace3;
            }
        }

        private bool _badgeSpace4;
        public bool BadgeSpace4
        {
            get
            {
                return _badgeSpace4;
            }
        }

        public AwardOnShelf() : base()
        {
            _navigateToAward = new MvxAsyncCommand(NavigateToAwardTask);
            // With an empty suffix, earned badges show the bare counter and unearned non-event
            // badges fall back to "+".
            TresholdAddition = string.Empty;
        }

        /// <summary>
        /// Navigates only when this is not a friend's award, it is earned and a MemberAwardId is
        /// known; in any other case the command completes without doing anything. The navigation
        /// service is resolved from the MvvmCross IoC container at call time.
        /// </summary>
        private async Task NavigateToAwardTask()
        {
            if (!IsFriendAward)
            {
                if (HasEarned == true)
                {
                    if (MemberAwardId != null)
                    {
                        // The id is passed as the navigation parameter and arrives in
                        // AwardViewModel.Prepare.
                        await MvxSingleton<MvvmCross.IoC.IMvxIoCProvider>.Instance.Resolve<IMvxNavigationService>().Navigate<int>(typeof(AwardViewModel), MemberAwardId.Value).ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
