/*
 * Acts as the main screen's view model, starting background work on initialization and on the
 * first time the view appears. Initialize starts the event service and fires off a
 * system-notification check without waiting for it. The first ViewAppeared runs two jobs in
 * parallel: setting tracking user properties and fetching member cards, rendering each to SVG and
 * caching the results. A membership error from either the response or a thrown exception clears
 * the cached cards instead of storing new ones. A command opens the notifications screen.
 */
using System;
using System.Threading.Tasks;
using Way.Xam.Plugin.Notifications.Abstractions;
using MideNex.Core.Services;
using MideNex.Helpers;
using MideNex.Models;
using MideNex.PresentationHints;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared;
using MideNex.Shared.Models;
using MideNex.Shared.Models.MemberCard;
using MideNex.ViewModels.Profile;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Responses;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.Commands;
using MvvmCross.IoC;
using Settings = MideNex.Helpers.Settings;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class MainViewModel : BaseViewModel, IMvxViewModel<int?>
    {
        [MvxInject] public INotificationHandleService NotificationHandleService { get; set; }
        [MvxInject] public IMemberCardService MemberCardService { get; set; }

        [MvxInject] public ICache Cache { get; set; }
        [MvxInject] public ITracker TrackingService { get; set; }
        [MvxInject] public IConfigurationService ConfigurationService { get; set; }
        [MvxInject] public IEventService EventService { get; set; }

        public static int? TabPosition;

        /// <summary>
        /// Guards ViewAppeared so the card fetch and tracking setup run only once per instance, not
        /// on every reappearance.
        /// </summary>
        private bool _initialized;

        public MainViewModel()
        {
            ShowNotificationsViewCommand = new MvxAsyncCommand(DoShowNotifications);
        }

        public void Prepare(int? index)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The notification check runs inside MvxNotifyTask rather than being awaited, so
            // Initialize finishes without waiting for it.
            try
            {
                EventService.Start();
                MvxNotifyTask.Create(CheckForSystemNotifications);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(MainViewModel), nameof(Initialize));
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (!_initialized)
            {
                // The flag is set right after the task is created, not after it completes, so a
                // failed run is not retried on later appearances.
                MvxNotifyTask.Create(InitializeFireBaseAndPassAndConfig());
                _initialized = true;
            }
        }

        private async Task InitializeFireBaseAndPassAndConfig()
        {
            // Both jobs start together; the combined task finishes when both complete.
            await Task.WhenAll(
                SetFireBaseUserProperties(),
                GetCynelixPassesAndPutThemInCache()
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// The flag starts true, so only the membership error codes or a render failure clear the
        /// cache. Other WebserviceException codes leave it true with no passes, which leaves the
        /// cache untouched. Exceptions of other types from the fetch are not caught here.
        /// </summary>
        private async Task GetCynelixPassesAndPutThemInCache()
        {
            var passes = new List<CardViewModel>();
            bool isCardValid = true;
            try
            {
                var response = await MemberCardService.GetMemberCardsAsync().ConfigureAwait(false);

                // The service can report a missing or invalid membership through the response's
                // error code as well as by throwing; both paths end in the cache being cleared.
                isCardValid = response.ErrorCode != ResponseCode.BondPersonNotFound &&
                              response.ErrorCode != ResponseCode.BondPersonNotValid;

                try
                {
                    foreach (var memberCard in response.Cards)
                    {
                        // Each card is matched to its template by id before rendering.
                        var template = GetTemplate(memberCard.TemplateId, response.Templates.ToList());

                        var cardViewModel = new CardViewModel
                        {
                            Svg = MideNex.Shared.Services.MemberCardService.RenderCard(memberCard, template)
                        };

                        passes.Add(cardViewModel);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, nameof(MainViewModel), nameof(GetCynelixPassesAndPutThemInCache) + " - Render");
                    // A failure rendering any card discards the whole set: the cache is cleared
                    // rather than holding a partial list.
                    isCardValid = false;
                }
            }
            catch (WebserviceException ex)
            {
                if (ex.ErrorCode == ResponseCode.BondPersonNotFound || ex.ErrorCode == ResponseCode.BondPersonNotValid)
                {
                    isCardValid = false;
                }
            }

            // An empty card list with no error does nothing, so cards already cached stay in
            // place.
            if(!isCardValid)
            {
                await this.Cache.RemoveAsync<List<string>>(CynelixPassViewModel.StoredCynelixCardsKey);
            }
            else if (passes != null && passes.Count > 0)
            {
                try
                {
                    // Only the SVG strings are stored, under the key the pass view model reads
                    // back.
                    var svgs = passes.Select(p => p.Svg.ToString()).ToList();

                    await this.Cache.SetAsync(CynelixPassViewModel.StoredCynelixCardsKey, svgs, TimeSpan.FromDays(999))
                    .ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, nameof(MainViewModel), nameof(GetCynelixPassesAndPutThemInCache));
                }
            }
        }

        /// <summary>
        /// Tracks the dashboard view, skipped when no tracker is available.
        /// </summary>
        protected async Task Resume()
        {
            if (Tracker != null)
                await Tracker.TrackView(TrackView.Dashboard)
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the first template whose Id equals the card's template id, or null when none
        /// matches.
        /// </summary>
        private CardTemplate GetTemplate(string hash, List<CardTemplate> templates)
        {
            return templates.Find(obj => obj.Id.Equals(hash));
        }

        private async Task CheckForSystemNotifications()
        {
            await NotificationManager.CheckForSystemNotifications()
               .ConfigureAwait(false);
        }

        private async Task SetFireBaseUserProperties()
        {
            await TrackingService.SetFirebaseUserProperties()
                .ConfigureAwait(false);
        }

        public IMvxCommand ShowNotificationsViewCommand { get; private set; }

        private async Task DoShowNotifications()
        {
            // The parameter flags that the notifications screen was opened from this view model.
            await NavigationService.Navigate<NotificationsViewModel, NotificationParameter>(new NotificationParameter() { NavigateFromVm = true });      
        }
    }
}
