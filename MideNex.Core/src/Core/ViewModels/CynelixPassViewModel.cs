/*
 * Loads the member's cards from the injected service, renders each one into an SVG document, and
 * shows them one at a time with previous and next commands. GetCynelixPasses runs once during
 * Initialize. When the service reports no error but yields no cards, it falls back to SVG strings
 * cached under a fixed key. Cards that load successfully are written back to that same key.
 * HasError maps response codes to user messages. Every change to the list or the index goes
 * through UpdatePass, so bindings re-read the current pass and the navigation flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;

using MideNex.Interfaces;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.MemberCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Services;
using MideNex.ViewModels.Profile;

namespace MideNex.Core.ViewModels
{
    public class CynelixPassViewModel : BaseLoadingViewModel
    {
        public CynelixPassViewModel()
			: base()
        {
			TrackId = TrackView.ProfielCynelixPas;
        }

        [MvxInject]
        public IMemberCardService MemberCardService { get; set; }

        [MvxInject]
		public ICache Cache { get; set; }

        public static readonly string StoredCynelixCardsKey = "storedCynelixCards";
        /// <summary>
        /// Index of the shown card within Passes; it starts at 0 and only the guarded navigation
        /// methods change it.
        /// </summary>
        private int _currentCard;
        private List<CardViewModel> _passes;

        /// <summary>
        /// Each read of these properties builds a new command instance around the same private
        /// method.
        /// </summary>
        public MvxCommand NavigateToNextCardCommand => new MvxCommand(() => NavigateToNextCard());
        public MvxCommand NavigateToPreviousCardCommand => new MvxCommand(() => NavigateToPreviousCard());

        #region properties

        /// <summary>
        /// Example: with 3 passes, next is enabled at indexes 0 and 1 and disabled at index 2.
        /// </summary>
        public bool CanNavigateToNext => Passes != null && _currentCard < Passes.Count - 1;
        public bool CanNavigateToPrevious => Passes != null && _currentCard > 0;
        public bool ShowCardNavigation => Passes != null && Passes.Count > 1;

        public CardViewModel CurrentPass
        {
            get
            {
                // A null or empty list yields null, so index 0 is never read from an empty list.
                if (Passes == null || !Passes.Any())
                {
                    return null;
                }

                return Passes[_currentCard];
            }
        }

        private List<CardViewModel> Passes
        {
            get
            {
                return _passes;
            }
            set
            {
                _passes = value;
                // Raising notifications in the setter means replacing the list, even with null,
                // refreshes every bound flag.
                UpdatePass();
            }
        }

        #endregion

        public async override Task Initialize()
        {
            await base.Initialize();
            // The result is null after a fatal code or a failed load, and the bound properties
            // then report no pass and no navigation.
            Passes = await GetCynelixPasses();
            UpdatePass();
        }

        private void NavigateToPreviousCard()
        {
            if (!CanNavigateToPrevious)
            {
                return;
            }

            _currentCard -= 1;
            UpdatePass();
        }

        private void NavigateToNextCard()
        {
            if (!CanNavigateToNext)
            {
                return;
            }

            _currentCard += 1;
            UpdatePass();
        }

        private void UpdatePass()
        {
            RaisePropertyChanged(nameof(CurrentPass));
            RaisePropertyChanged(nameof(CanNavigateToNext));
            RaisePropertyChanged(nameof(CanNavigateToPrevious));
            RaisePropertyChanged(nameof(ShowCardNavigation));
        }
        
        private async Task<List<CardViewModel>> GetCynelixPasses()
        {
            var passes = new List<CardViewModel>();
            InformationText = "Passen worden opgehaald...";

            ShowLoadingIndicator = true;
            IsBusy = true;

            bool isCardValid = true;
            try
            {
                var cards = await MemberCardService.GetMemberCardsAsync().ConfigureAwait(false);
                // HasError returns true for the no-valid-cards code and for both fatal codes. The
                // fatal ones have already set the message, removed the cache and ended loading, so
                // returning null here just stops.
                isCardValid = !HasError(cards.ErrorCode, out var isFatal);
                if (isFatal)
                {
                    return null;
                }

                if (isCardValid)
                {
                    try
                    {
                        foreach (var card in cards.Cards)
                        {
                            // Find returns null when no template has this id, and that value is
                            // passed to the renderer unchanged.
                            var template = GetTamplate(card.TemplateId, cards.Templates.ToList());
                            CardViewModel pass = new CardViewModel() { Svg = MideNex.Shared.Services.MemberCardService.RenderCard(card, template) };
                            passes.Add(pass);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.Error(ex, nameof(CynelixPassViewModel), "GetCynelixPassesFromCache - Render");
                        // A render failure on any card marks the whole result invalid, so partly
                        // rendered cards are dropped and the cache is removed below.
                        isCardValid = false;
                    }
                }
            }
            catch (WebserviceException wse)
            {
                // Errors thrown as WebserviceException go through the same code mapping as error
                // codes returned in the response.
                isCardValid = !HasError(wse.ErrorCode, out var isFatal); 
                if (isFatal)
                {
                    return null;
                }
            }
            catch (Exception) { }

            // The fallback runs only when no error code was hit but nothing was rendered. For
            // example, a failed request that ends in the generic catch shows the last stored
            // cards.
            if (isCardValid && (passes == null || passes.Count <= 0))
            {
                try
                {
                    // Stored entries are SVG markup strings saved by the success branch below, and
                    // each one is parsed back into an XDocument.
                    var storedCards = await Cache.GetAsync<List<string>>(StoredCynelixCardsKey).ConfigureAwait(false);
                    if (storedCards == null)
                    {
                        storedCards = new List<string>();
                    }

                    foreach (var storedCard in storedCards)
                    {
                        CardViewModel pass = new CardViewModel() { Svg = System.Xml.Linq.XDocument.Parse(storedCard) };
                        passes.Add(pass);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, nameof(CynelixPassViewModel), "GetCynelixPassesFromCache");
                }
            }

            // When nothing usable was loaded, the stored cards are removed as well, so a later
            // fallback shows no old passes, and null is returned.
            if (!isCardValid || (passes == null || passes.Count <= 0))
            {
                await Cache.RemoveAsync<List<string>>(StoredCynelixCardsKey);
                passes = null;
                InformationText = "We konden geen CYNELIX pas ophalen. Probeer het later nogmaals.";
            }
            else
            {
                InformationText = string.Empty;

                try
                {
                    var toAdd = passes.Select(p => p.Svg.ToString()).ToList();
                    // The cards are kept for 999 days, so they serve as the fallback until they
                    // are overwritten or removed.
                    await Cache.SetAsync<List<string>>(StoredCynelixCardsKey, toAdd, new TimeSpan(999, 0, 0, 0)).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, nameof(NotificationManager), "CheckForSystemNotifications");
                }
            }

            ShowLoadingIndicator = false;
            IsBusy = false;
            return passes;
        }

        private bool HasError(int errorCode, out bool isFatal)
        {
            // Both fatal codes follow the same steps: set the message, remove the cache without
            // awaiting, clear Passes, and end the loading state, because the caller returns null
            // at once.
            if (errorCode == ResponseCode.BondPersonNotFound)
            {
                InformationText = "Binnenkort verschijnt hier jouw digitale ledenpas.";
                Cache.RemoveAsync<List<string>>(StoredCynelixCardsKey);

                Passes = null;
                UpdatePass();
                isFatal = true;
                ShowLoadingIndicator = false;
                IsBusy = false;
                return true;
            }

            if (errorCode == ResponseCode.BondPersonNotValid)
            {
                InformationText = "Je digitale CYNELIX-pas kan niet getoond worden. Informeer bij jouw golfclub naar de reden.";
                Cache.RemoveAsync<List<string>>(StoredCynelixCardsKey);

                Passes = null;
                UpdatePass();
                isFatal = true;
                ShowLoadingIndicator = false;
                IsBusy = false;
                return true;

            }

            isFatal = false;
            // This code counts as an error but not a fatal one: the caller skips rendering and the
            // fallback, then shows the generic failure message.
            return errorCode == (int)ErrorCode.MemberHasNoValidMemberCards;
        }

        private CardTemplate GetTamplate(string id, List<CardTemplate> templates)
        {
            // Returns the first template whose Id equals the card's template id, or null if none
            // does.
            return templates.Find(obj => obj.Id.Equals(id));
        }
    }
}
