/*
 * Collects a written motivation for rejecting a scorecard and sends the rejection. Prepare stores
 * the scorecard and the member and marker ids it is given. The view binds Motivation, and
 * DeclineCommand runs Decline, which sends those stored values with the motivation. Decline then
 * refreshes the badge count and pops back either to the main view or to the notifications list,
 * depending on how the screen was reached. Motivation decides both whether the command may run and
 * what colour the button has.
 */
using System;
using System.Threading.Tasks;
using System.Drawing;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MideNex.Core.Interfaces;
using MideNex.Core.Services;
using MvvmCross.IoC;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.Core.PresentationHints;
using MideNex.Shared;
using MideNex.PresentationHints;

namespace MideNex
{
    public class DeclineScoreCardViewModel : BaseLoadingViewModel, IMvxViewModel<ScorecardParameter>
    {
        /// <summary>
        /// MvvmCross sets these properties by injection after the constructor has run, so neither
        /// injected service can be used inside the constructor.
        /// </summary>
        [MvxInject]
        public IScoreCardManager ScoreCardService { get; set; }
        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        private MideNex.Shared.Models.ScoreCard.ScoreCard _scoreCard;
        private string _heading;
        private string _motivation;
        private string _declineButtonText;
        private IMvxCommand _declineCommand;
        private int _memberId;
        private int _markerId;
        /// <summary>
        /// True when the screen was opened straight from a notification. Decline uses it to choose
        /// which screen to pop back to.
        /// </summary>
        private bool _directNavigationFromNotification;
        /// <summary>
        /// Becomes true only after a fully successful send. CanDecline then returns false, which
        /// stops a second rejection of the same scorecard.
        /// </summary>
        private bool _alreadySent;

        public DeclineScoreCardViewModel()
        {
            this.Title = "Scorekaart afwijzen";
            TrackId = TrackView.ScoreCardAfkeuren;

            this.Heading = "Motiveer je beslissing";
            this.DeclineButtonText = "Definitief afwijzen";

            // CanDecline is the command's can-execute check, so the command is available only when
            // a motivation has been typed and nothing has been sent yet.
            this._declineCommand = new MvxAsyncCommand(Decline, CanDecline);
            this._alreadySent = false;
        }

        /// <summary>
        /// Must run before Decline, which uses the values stored here. A null parameters object
        /// throws on the first line.
        /// </summary>
        public void Prepare(ScorecardParameter parameters) {
            _scoreCard = parameters.Scorecard;
            _memberId = parameters.MemberId;
            _markerId = parameters.MarkerId;
            _directNavigationFromNotification = parameters.DirectNavigationFromNotification;
        }

        private async Task Decline()
        {
            try
            {
                ProgressIndicator.Show("Jouw keuze wordt verstuurd");

                // Sends the stored scorecard, the current Motivation and both ids. Any exception
                // from here on jumps to a catch and leaves _alreadySent false, so the user can try
                // again.
                await this.ScoreCardService.DeclineScoreCard(this._scoreCard, Motivation, _memberId, _markerId);

                ProgressIndicator.Dismiss();

                await UpdateBadgeCount(true).ConfigureAwait(false);

                // If the screen was opened directly from a notification, the stack is popped to
                // MainViewModel; otherwise it is popped back to NotificationsViewModel.
                if (_directNavigationFromNotification)
                    await NavigationService.ChangePresentation(new PopToViewModelPresentationHint { ViewModelType = typeof(Core.ViewModels.MainViewModel) });
                else
                    await NavigationService.ChangePresentation(new PopToViewModelPresentationHint { ViewModelType = typeof(NotificationsViewModel) });

                _alreadySent = true;
            }
            catch (ForbiddenException ex2)
            {
                // ForbiddenException has its own message and must be caught before the general
                // Exception clause. Both clauses dismiss the progress indicator so it does not
                // stay visible after a failure.
                LogManager.Error(ex2, new[] { "DeclineScoreCardViewModel", "Decline" });
                ProgressIndicator.Dismiss();
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Je kan niet meer bij deze scorekaart. De marker is gewijzigd en de scorekaart hoeft niet meer bekeken te worden."
                                                                                                     , null, "", "OK");   
            }
            catch(Exception ex) {
                LogManager.Error(ex, new[] { "DeclineScoreCardViewModel", "Decline" });
                ProgressIndicator.Dismiss();
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is door een onbekende fout op dit moment niet mogelijk jouw keuze te versturen. Probeer het later nog eens.", 
                                                                                                     null, "Er is een fout opgetreden.", "OK");
            }
        }

        private bool CanDecline()
        {
            return !string.IsNullOrEmpty(Motivation) && !_alreadySent;
        }

        public string Heading
        {
            get { return _heading; }
            set
            {
                _heading = value;
                RaisePropertyChanged(() => Heading);
            }
        }

        /// <summary>
        /// Every change also notifies ButtonBackgroundColor and DeclineCommand, because both depend
        /// on whether a motivation has been typed.
        /// </summary>
        public string Motivation {
            get { return _motivation; }
            set {
                _motivation = value;
                RaisePropertyChanged(() => Motivation);
                RaisePropertyChanged(() => ButtonBackgroundColor);
                RaisePropertyChanged(() => DeclineCommand);
            }
        }

        public string DeclineButtonText {
            get { return _declineButtonText; }
            set {
                _declineButtonText = value;
                RaisePropertyChanged(() => DeclineButtonText);
            }
        }

        /// <summary>
        /// Red as soon as any motivation text exists and grey for null or empty text, the same
        /// check that CanDecline makes.
        /// </summary>
        public Color ButtonBackgroundColor {
            get {
                if (!string.IsNullOrEmpty(Motivation))
                    return Colors.PrimaryRed;

                return Colors.Grey;
            }
        }

        public IMvxCommand DeclineCommand => _declineCommand;
    }
}
