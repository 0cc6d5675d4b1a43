/*
 * Backs the screen for starting a new golf score card. This MvvmCross view model receives a course
 * id, loop, tee and playing handicap through Prepare, loads the course in Initialize via
 * GetSchedules, and then asks the score card manager whether the member may play a qualifying
 * round. The qualifying flags form a chain of setters: HasFetchedCanPlayQualifying,
 * CanMemberPlayQualifying and IsQualifying each recompute CanChooseMarker, and IsQualifying also
 * drives the remarks field and the competition switch. Until GetSchedules reaches the qualifying
 * check, IsQualifying ignores writes and StartCommand does nothing. StartCommand checks the marker
 * choice, asks for confirmation and then runs CreateNewScoreCard, which creates and pauses the
 * card on the server and moves to the score card screen, with a Dutch alert for each failure.
 */
using System;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Core.Models;
using MideNex.Core.PresentationHints;
using MideNex.Core.Services;
using MideNex.Core.ViewModels;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Golf
{
    /// <summary>
    /// Implements IMvxViewModel&lt;CourseParameter&gt;, so MvvmCross hands the parameter to Prepare
    /// before Initialize runs. GetSchedules depends on that order, because it reads the course id
    /// and the Tee and Loop that Prepare stores.
    /// </summary>
    public class ScoreCardCreateViewModel : BaseViewModel, IMvxViewModel<CourseParameter>
    {
        /// <summary>
        /// Course id taken from the navigation parameter; it is read only by GetSchedules to fetch
        /// the Course.
        /// </summary>
        int _courseId;

        bool _hasFetchedCanPlayQualifying;
        /// <summary>
        /// Becomes true in GetSchedules just before the qualifying check is awaited. Until then
        /// IsQualifying drops every write and StartCommand returns at once. Each set recomputes
        /// CanChooseMarker from the current qualifying flags.
        /// </summary>
        public bool HasFetchedCanPlayQualifying
        {
            get { return _hasFetchedCanPlayQualifying; }
            set
            {
                _hasFetchedCanPlayQualifying = value;
                RaisePropertyChanged(() => HasFetchedCanPlayQualifying);
                CanChooseMarker = IsQualifying && CanMemberPlayQualifying && HasFetchedCanPlayQualifying;
            }
        }

        bool _canMemberPlayQualifying;
        /// <summary>
        /// Holds the server's answer narrowed by the tee: the stored value is true only when the
        /// service allows it and Tee.IsQualifying is also true. Tee must therefore be set before
        /// this setter runs, which Prepare does.
        /// </summary>
        public bool CanMemberPlayQualifying
        {
            get { return _canMemberPlayQualifying; }
            set
            {
                _canMemberPlayQualifying = value && Tee.IsQualifying;
                // Sends the result through the IsQualifying setter with its checks, rather than
                // writing the field. Example: the service allows it and the tee qualifies, but
                // Loop.CanPlayQualifying is false, so false is passed in.
                IsQualifying = _canMemberPlayQualifying && Loop.CanPlayQualifying;
                // Reads the field _isQualifying directly, so it sees whatever the IsQualifying
                // setter ended up storing. A refused qualifying round therefore also turns off
                // marker choice and clears Marker.
                CanChooseMarker = _isQualifying && HasFetchedCanPlayQualifying;

                RaisePropertyChanged(() => CanMemberPlayQualifying);
                RaisePropertyChanged(() => ShowCompetitionSwitch);
                RaisePropertyChanged(() => IsCompetition);
            }
        }

        QualifyingReason _canMemberPlayQualifyingReason;
        public QualifyingReason CanMemberPlayQualifyingReason
        {
            get { return _canMemberPlayQualifyingReason; }
            set
            {
                _canMemberPlayQualifyingReason = value;
                RaisePropertyChanged(() => CanMemberPlayQualifyingReason);
            }
        }

        [MvxInject]
        public ICourseService CourseService { get; set; }

        [MvxInject]
        public IAccountService AccountService { get; set; }

        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }

        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        /// <summary>
        /// Null-safe check that both the selected loop and the selected tee allow a qualifying
        /// round. It is shared by the IsQualifying gate and ShowCompetitionSwitch.
        /// </summary>
        public bool LoopAndTeeAreQualifying => Loop != null && Tee != null && Loop.CanPlayQualifying && Tee.IsQualifying;

        bool _canChooseMarker = true;
        /// <summary>
        /// The field starts as true, but the constructor sets it to false straight away. Marker
        /// selection therefore stays off until a qualifying round is accepted.
        /// </summary>
        public bool CanChooseMarker
        {
            get { return _canChooseMarker; }
            set
            {
                _canChooseMarker = value;
                RaisePropertyChanged(() => CanChooseMarker);

                // Turning marker choice off wipes the displayed marker name.
                if (!value)
                {
                    Marker = string.Empty;
                }
            }
        }

        string _marker;
        public string Marker
        {
            get { return _marker; }
            set
            {
                _marker = value;
                RaisePropertyChanged(() => Marker);
            }
        }

        int? _markerId;
        public int? MarkerId
        {
            get { return _markerId; }
            set
            {
                _markerId = value;

                RaisePropertyChanged(() => MarkerId);
            }
        }

        string _markingFor;
        public string MarkingFor {
            get { return _markingFor; }
            set
            {
                _markingFor = value;

                RaisePropertyChanged(() => MarkingFor);
            }
        }

        int? _markingForId;
        public int? MarkingForId
        {
            get { return _markingForId; }
            set
            {
                _markingForId = value;

                RaisePropertyChanged(() => MarkingForId);
            }
        }

        string _teeImage;
        public string TeeImage
        {
            get { return _teeImage; }
            set
            {
                _teeImage = value;
                RaisePropertyChanged(() => TeeImage);
            }
        }

        DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                RaisePropertyChanged(() => Date);
                // Compares calendar days only, against the local current date. A Date of today at
                // 23:59 gives true; yesterday at any hour gives false.
                IsSelectedDateToday = Date.Date == DateTime.Now.Date;
            }
        }

        bool _isSelectedDateToday;
        public bool IsSelectedDateToday
        {
            get { return _isSelectedDateToday; }
            set
            {
                _isSelectedDateToday = value;
                RaisePropertyChanged(() => IsSelectedDateToday);
            }
        }

        string _courseText;
        public string CourseText
        {
            get { return _courseText; }
            set
            {
                _courseText = value;
                RaisePropertyChanged(() => CourseText);
            }
        }

        string _loopText;
        public string LoopText
        {
            get { return _loopText; }
            set
            {
                _loopText = value;
                RaisePropertyChanged(() => LoopText);
            }
        }

        string _teeText;
        public string TeeText
        {
            get { return _teeText; }
            set
            {
                _teeText = value;
                RaisePropertyChanged(() => TeeText);
            }
        }

        string _phcpTitleText;
        public string PhcpTitleText
        {
            get { return _phcpTitleText; }
            set => SetProperty(ref _phcpTitleText, value);
        }

        string _isQualifyingText;
        public string IsQualifyingText
        {
            get { return _isQualifyingText; }
            set => SetProperty(ref _isQualifyingText, value);
        }

        string _isCompetitionText;
        public string IsCompetitionText
        {
            get { return _isCompetitionText; }
            set => SetProperty(ref _isCompetitionText, value);
        }

        string _remarksHintText;
        public string RemarksHintText
        {
            get { return _remarksHintText; }
            set => SetProperty(ref _remarksHintText, value);
        }

        string _myMarkerButtonText;
        public string MyMarkerButtonText
        {
            get { return _myMarkerButtonText; }
            set
            {
                _myMarkerButtonText = value;
                RaisePropertyChanged(() => MyMarkerButtonText);
            }
        }

        string _markingForButtonText;
        public string MarkingForButtonText
        {
            get { return _markingForButtonText; }
            set
            {
                _markingForButtonText = value;
                RaisePropertyChanged(() => MarkingForButtonText);
            }
        }

        string _markingForOptionalButtonText;
        public string MarkingForOptionalButtonText
        {
            get { return _markingForOptionalButtonText; }
            set
            {
                _markingForOptionalButtonText = value;
                RaisePropertyChanged(() => MarkingForOptionalButtonText);
            }
        }

        string _startButtonText;
        public string StartButtonText
        {
            get { return _startButtonText; }
            set
            {
                _startButtonText = value;
                RaisePropertyChanged(() => StartButtonText);
            }
        }

        string _localRulesButtonText;
        public string LocalRulesButtonText
        {
            get { return _localRulesButtonText; }
            set
            {
                _localRulesButtonText = value;
                RaisePropertyChanged(() => LocalRulesButtonText);
            }
        }

        string _todayLabelText;
        public string TodayLabelText
        {
            get { return _todayLabelText; }
            set
            {
                _todayLabelText = value;
                RaisePropertyChanged(() => TodayLabelText);
            }
        }

        string _changeDateButtonText;
        public string ChangeDateButtonText
        {
            get { return _changeDateButtonText; }
            set
            {
                _changeDateButtonText = value;
                RaisePropertyChanged(() => ChangeDateButtonText);
            }
        }

        string _dateButtonChoose;
        public string DateButtonChoose
        {
            get { return _dateButtonChoose; }
            set => SetProperty(ref _dateButtonChoose, value);
        }

        string _dateButtonCancel;
        public string DateButtonCancel
        {
            get { return _dateButtonCancel; }
            set => SetProperty(ref _dateButtonCancel, value);
        }

        Course _course;
        public Course Course
        {
            get { return _course; }
            set
            {
                _course = value;
                RaisePropertyChanged(() => Course);
                // CourseText mirrors Course.Name, so a null course would throw here. GetSchedules
                // only assigns the result awaited from the course service.
                CourseText = Course.Name;
            }
        }

        Loop _loop;
        public Loop Loop
        {
            get { return _loop; }
            set
            {
                _loop = value;
                RaisePropertyChanged(() => Loop);
                // LoopText reads Loop.Name at once, so the loop that Prepare passes in must not be
                // null.
                LoopText = Loop.Name;
            }
        }

        TeeWrapper _tee;
        public TeeWrapper Tee
        {
            get { return _tee; }
            set
            {
                _tee = value;
                RaisePropertyChanged(() => Tee);
                // TeeText is "Tee " followed by TeeHelper's name for the tee in lower case.
                // TeeImage builds an icon name from the tee value's own text, so a value printing
                // as "Red" gives "icon-selected-tee-red".
                TeeText = $"Tee {TeeHelper.GetNameForTee(Tee.Tee).ToLower()}";
                TeeImage = $"icon-selected-tee-{Tee.Tee.ToString().ToLower()}";
            }
        }

        int _playingHandicap;
        public int PlayingHandicap
        {
            get { return _playingHandicap; }
            set => SetProperty(ref _playingHandicap, value);
        }

        bool _isQualifying;
        /// <summary>
        /// Works as a gate: every write leaves the field in line with the member and loop/tee
        /// rules. A refused write stores false and raises a change, so bound views re-read the
        /// value and the toggle flips back.
        /// </summary>
        public bool IsQualifying
        {
            get { return _isQualifying; }
            set
            {
                if (!HasFetchedCanPlayQualifying) return; // when the initial field value is true, this will be triggered / ignored

                if (!CanMemberPlayQualifying)
                {
                    _isQualifying = false; // reset value to false
                    RaisePropertyChanged(() => IsQualifying);  // to retrigger this procedure
                    // The alert appears only when a reason has been set. During GetSchedules the
                    // reason is assigned after CanMemberPlayQualifying, so the first pass through
                    // this branch shows no alert. Later toggles by the user show it whenever the
                    // reason is not null.
                    if (CanMemberPlayQualifyingReason != null)
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                            CanMemberPlayQualifyingReason.Content,
                            okCallback: () =>
                            {
                            },
                            title: CanMemberPlayQualifyingReason.Title,
                            okButton: "OK"
                        );
                } 
                else if (!LoopAndTeeAreQualifying)
                {
                    _isQualifying = false; // reset value to false
                    RaisePropertyChanged(() => IsQualifying);  // to retrigger this procedure
                    // The message names the loop ("lus") when the loop blocks qualifying, and the
                    // tee otherwise.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                        "Deze " + (!Loop.CanPlayQualifying ? "lus" : "tee") + " voldoet niet aan de voorwaarden om een qualifying ronde te spelen",
                        okCallback: () =>
                        {
                        },
                        title: "Je kan geen qualifying round spelen",
                        okButton: "OK"
                    );
                }
                else
                {
                    // This is the only branch that stores the requested value as given. Storing
                    // true enables marker choice and the remarks field together; storing false
                    // disables both.
                    SetProperty(ref _isQualifying, value);
                    CanChooseMarker = ShowRemarksInputField = IsQualifying && CanMemberPlayQualifying && LoopAndTeeAreQualifying && HasFetchedCanPlayQualifying; // show remarks field as well
                    // Refreshes every binding. This is how ShowCompetitionSwitch, which is
                    // computed rather than stored, reaches the view after a user toggle.
                    RaiseAllPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Computed on each read. It is true only when the qualifying round is on, the member is
        /// allowed, the loop and tee allow it, and the check has run.
        /// </summary>
        public bool ShowCompetitionSwitch => IsQualifying && CanMemberPlayQualifying && LoopAndTeeAreQualifying && HasFetchedCanPlayQualifying;

        bool _isCompetition;
        public bool IsCompetition {
            get { return _isCompetition; }
            set
            {
                // After the flag is stored, the remarks field follows it: turning competition on
                // shows the field and turning it off hides it, whatever IsQualifying set last.
                SetProperty(ref _isCompetition, value);

                if (!value)
                {
                    ShowRemarksInputField = false;
                }
                else
                {
                    ShowRemarksInputField = true;
                }
            }
        }

        bool _showRemarksInputField;
        public bool ShowRemarksInputField
        {
            get { return _showRemarksInputField; }
            set => SetProperty(ref _showRemarksInputField, value);
        }

        string _remarks;
        public string Remarks
        {
            get { return _remarks; }
            set => SetProperty(ref _remarks, value);
        }

        /// <summary>
        /// A plain synchronous command; the async creation runs from the confirm callback.
        /// </summary>
        IMvxCommand _startCommand;
        public IMvxCommand StartCommand => _startCommand;
        /// <summary>
        /// Bound to the date picker. It goes through the Date setter so that IsSelectedDateToday is
        /// refreshed.
        /// </summary>
        public MvxCommand<DateTime> SetDateCommand { get; internal set; }
        
        IMvxAsyncCommand _localRulesCommand;
        IMvxAsyncCommand _myMarkerCommand;
        IMvxAsyncCommand _markingForCommand;

        public IMvxAsyncCommand LocalRulesCommand => _localRulesCommand;  
        public IMvxAsyncCommand MyMarkerCommand => _myMarkerCommand;
        public IMvxAsyncCommand MarkingForCommand => _markingForCommand;  

        public ScoreCardCreateViewModel() : base()
        {
            TrackId = TrackView.ScoreCardAanmaken;
            
            PhcpTitleText = "Baanhandicap";
            IsQualifyingText = "Qualifying";
            IsCompetitionText = "Wedstrijdkaart";
            RemarksHintText = "Opmerkingen";

            MyMarkerButtonText = "Mijn marker is";
            MarkingForButtonText = "Ik ben marker voor";
            MarkingForOptionalButtonText = "optioneel";
            StartButtonText = "Beginnen";
            LocalRulesButtonText = "Plaatselijke regels";
            TodayLabelText = "vandaag";
            ChangeDateButtonText = "Pas aan";

            DateButtonCancel = "Annuleren";
            DateButtonChoose = "Kiezen";

            Title = "Nieuwe scorekaart";

            // Resetting the fetch flag first makes its setter recompute CanChooseMarker as false,
            // which also clears Marker.
            HasFetchedCanPlayQualifying = false;
            CanChooseMarker = false;

            // Defaults the round date to now, which makes IsSelectedDateToday true.
            Date = DateTime.Now;
            SetDateCommand = new MvxCommand<DateTime>(dateTime =>
            {
                Date = dateTime;
            });

            _startCommand = new MvxCommand(() =>
            {
                try
                {
                    // Ignored until GetSchedules has reached the qualifying check.
                    if (!HasFetchedCanPlayQualifying) return;
                        
                    // A qualifying round needs a chosen marker id, not just a name. Non-qualifying
                    // rounds skip this check.
                    if (IsQualifying && !MarkerId.HasValue)
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Om een qualifying round te spelen moet je eerst een marker selecteren",
                            okCallback: () =>
                            {
                                
                            },
                            title: "Selecteer een marker",
                            okButton: "OK"
                        );
                        return;
                    }
                    
                    // The card is created only from the confirm callback; cancelling leaves the
                    // form unchanged. CreateNewScoreCard catches its own exceptions, so they do
                    // not reach the catch below.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                        "Wanneer je je scorekaart bent begonnen, kun je deze gegevens niet meer wijzigen.",
                        async () => { await CreateNewScoreCard(ProgressIndicator); },
                        "Weet je zeker dat je alle velden juist hebt ingevuld?",
                        "OK",
                        "Annuleren");
                }
                catch (Exception e)
                {
                    // Logs the error, dismisses the progress indicator in case it was shown, then
                    // tells the user that creation is not possible right now.
                    LogManager.Error(e, new string[] { "ScoreCardCreateViewModel", "_startCommand" });
                    ProgressIndicator.Dismiss();

                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart aan te maken. Probeer het later nog een keer",
                        okCallback: () =>
                        {

                        },
                        title: "Er is een fout opgetreden",
                        okButton: "OK"
                    );
                }
            });

            _localRulesCommand = new MvxAsyncCommand(NavigateToContentPage);
            _myMarkerCommand = new MvxAsyncCommand(NavigateToMarker);
            _markingForCommand = new MvxAsyncCommand(NavigateToMarkingFor);
        }

        async Task NavigateToContentPage()
        {
            // Course stays null when loading failed in GetSchedules, and the local rules page is
            // then skipped.
            if (Course == null) return;
            await NavigationService.Navigate<ContentPageParameter>(typeof(ContentPageViewModel),
                new ContentPageParameter()
                {
                    Title = "Plaatselijke regels",
                    Text = Course.LocalRules
                }).ConfigureAwait(false);
        }

        async Task NavigateToMarker()
        {
            // Opens the marker picker and waits for the selected Member as its result.
            var result = await NavigationService.Navigate<SelectMyMarkerViewModel, Member>().ConfigureAwait(false);
            // A null result leaves the current marker untouched. Otherwise both the id and the
            // display name are replaced; StartCommand checks only MarkerId.
            if (result != null)
            {
                MarkerId = result.Id;
                Marker = result.FirstName;
            }
        }

        async Task NavigateToMarkingFor()
        {
            // Same flow as NavigateToMarker, but it fills the optional marking-for fields, which
            // StartCommand never checks.
            var result = await NavigationService.Navigate<SelectMarkingForViewModel, Member>().ConfigureAwait(false);
            if (result != null)
            {
                MarkingForId = result.Id;
                MarkingFor = result.FirstName;
            }
        }

        /// <summary>
        /// Runs before Initialize. The Loop and Tee setters read from their values at once, so both
        /// must be non-null in the parameter. The qualifying setters later read these same Tee and
        /// Loop values.
        /// </summary>
        public void Prepare(CourseParameter parameter)
        {
            _courseId = parameter.CourseId;
            Loop = parameter.Loop;
            Tee = parameter.Tee;
            PlayingHandicap = parameter.PlayingHandicap;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Uses the signed-in member id from Settings for the qualifying check.
            await GetSchedules(Settings.MemberId).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs two steps in order, each with its own error path: load the course, then ask whether
        /// the member may play qualifying. A failed first step returns before the second starts.
        /// When the user taps OK on a failure alert, the view is popped back to MainViewModel.
        /// </summary>
        public async Task GetSchedules(int memberId)
        {
            // Failing to load the course is logged and the user is sent back; no card can be made
            // without a course.
            try
            {
                Course = await CourseService.GetCourseAsync(_courseId);
            }
            catch (Exception e)
            {
                LogManager.Error(e, new string[] { "ScoreCardCreateViewModel", "Initialize", "Occurrence 1" });

                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart aan te maken. Probeer het later nog een keer",
                    okCallback: () =>
                    {
                        NavigationService.ChangePresentation(new PopToViewModelPresentationHint() { ViewModelType = typeof(MainViewModel) });
                    },
                    title: "Er is een fout opgetreden",
                    okButton: "OK"
                );
                return;
            }

            // WorldHandicap: check if qualifying is still possible
            try
            {
                // Set before the await, so that when CanMemberPlayQualifying is assigned below,
                // the IsQualifying setter passes its guard. It also enables StartCommand while the
                // request is still running.
                HasFetchedCanPlayQualifying = true;
                var canMemberPlayQualifyingResult = await ScoreCardService.CanMemberPlayQualifying(memberId);


                
                // Starts the setter chain: the tee filter, the IsQualifying gate, CanChooseMarker
                // and change notices for the competition switch.
                CanMemberPlayQualifying = canMemberPlayQualifyingResult.CanPlayQualifying;
                // Converts the raw reason in the result into the title and content that the
                // IsQualifying alert shows.
                CanMemberPlayQualifyingReason = ScoreCardService.GetReadableQualifyingReason(canMemberPlayQualifyingResult.Reason);
            }
            catch (Exception e)
            {
                LogManager.Error(e, new string[] { "ScoreCardCreateViewModel", "Initialize", "Occurrence 2" });

                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart aan te maken. Probeer het later nog een keer",
                    okCallback: () =>
                    {
                        NavigationService.ChangePresentation(new PopToViewModelPresentationHint() { ViewModelType = typeof(MainViewModel) });
                    },
                    title: "Er is een fout opgetreden",
                    okButton: "OK"
                );
                HasFetchedCanPlayQualifying = true;
                return;
            }
        }

        /// <summary>
        /// Takes the progress indicator as an argument. It is dismissed on every exit path: before
        /// navigation on success, or in whichever catch runs.
        /// </summary>
        async Task CreateNewScoreCard(IProgressIndicator progressIndicator)
        {
            try
            {
                progressIndicator.Show("Scorekaart wordt aangemaakt");

                // The profile is used only for the member's gender, which together with the tee
                // picks the category sent as gender.
                var profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);

                // Date is treated as local time and sent as UTC. With the device at UTC+2, 14:00
                // local becomes 12:00 UTC. SpecifyKind makes the conversion hold even when the
                // value's kind is Unspecified.
                var detailDate = DateTime.SpecifyKind(Date, DateTimeKind.Local).ToUniversalTime();

                // Sends the form as entered: the qualifying and competition flags, the optional
                // marker ids (null when none was chosen), and the remarks, which stay null if
                // nothing was typed.
                var scorecard = await ScoreCardService.CreateScoreCard(
                    memberId: Settings.MemberId,
                    courseId: Course.Id,
                    loopId: Loop.Id,
                    gender: TeeHelper.DetermineCategoryByTeeAndGender(Tee.Tee, profile.Gender),
                    isQualifying: IsQualifying,
                    isCompetition: IsCompetition,
                    markerId: MarkerId,
                    markingForId: MarkingForId,
                    date: detailDate,
                    remarks: Remarks );

                // Attaches a summary of the course to the returned card before it is paused and
                // passed on.
                scorecard.Course = new CourseSummary() { Name = Course.Name, Id = Course.Id};

                // Pauze de scorekaart om te voorkomen dat de invoer remote wordt geblokkeerd
                await ScoreCardService.PauseScoreCard(scorecard);

                // Dismissed before navigating away from this screen.
                progressIndicator.Dismiss();
                
                // The bundle carries the MainViewModel type name under the pop-to key. It is
                // passed as presentation data with the navigation to ScoreCardViewModel, which
                // receives true as its parameter.
                var bundle = new MvxBundle();
                bundle.Data.Add(PopToViewModelPresentationHint.POPTOVIEWMODELPRESENTATION, typeof(MainViewModel).ToString());

                await NavigationService.Navigate<bool>(
                    typeof(ScoreCardViewModel),
                    true,
                    bundle).ConfigureAwait(false);
            }
            catch (WebserviceException wsx)
            {
                progressIndicator.Dismiss();
                // Two server error codes each get their own message; any other code falls through
                // to the generic alert.
                if (wsx.ErrorCode == (int)ErrorCode.WHSInTransition)
                {
                    LogManager.Error(wsx, new string[] { "ScoreCardCreateViewModel", "CreateNewScoreCard", "Occurrence 5" });

                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("In verband met de omschakeling naar het Wereld Handicap Systeem is het tijdelijk niet mogelijk om een scorekaart in te dienen via de app.",
                        okCallback: () =>
                        {
                        },
                        title: "Je kunt nu geen scorekaart aanmaken",
                        okButton: "OK"
                    );
                } else if (wsx.ErrorCode == (int)ErrorCode.AppOutOfDate)
                {
                    LogManager.Error(wsx, new string[] { "ScoreCardCreateViewModel", "CreateNewScoreCard", "Occurrence 6" });
                    progressIndicator.Dismiss();

                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Deze app versie wordt niet meer ondersteund. Werk de app bij om een scorekaart te kunnen indienen",
                        okCallback: () =>
                        {
                            

                        },
                        title: "De Fairwayplus app moet bijgewerkt worden",
                        okButton: "OK"
                    );

                    return;
                }
                else
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart aan te maken. Probeer het later nog een keer",
                        okCallback: () =>
                        {

                        },
                        title: "Er is een fout opgetreden",
                        okButton: "OK"
                    );
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged and gets the generic alert. This includes failures
                // while loading the profile, pausing the card or navigating.
                LogManager.Error(ex, new string[] { "ScoreCardCreateViewModel", "CreateNewScoreCard", "Occurrence 7" });
                progressIndicator.Dismiss();

                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert("Het is op dit moment niet mogelijk om een scorekaart aan te maken. Probeer het later nog een keer",
                    okCallback: () =>
                    {

                    },
                    title: "Er is een fout opgetreden",
                    okButton: "OK"
                );
            }
        }
    }
}
