/*
 * Presents a fixed sequence of five onboarding pages and tracks which one is shown through
 * CurrentPage. Initialize fills Pages and sets CurrentPage to 0. NextCommand advances the index
 * and is disabled on the last page, while SkipCommand records that onboarding was seen and
 * navigates to the introduction. Every change of CurrentPage re-raises IsLastPage and the
 * can-execute state of NextCommand, so the view can switch buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using MideNex.Models;
using MvvmCross.Commands;

namespace MideNex.Core.ViewModels
{
    public class OnBoardingViewModel : BaseViewModel
    {
        public OnBoardingViewModel()
        {
            SkipCommand = new MvxAsyncCommand(DoSkip);
            // The predicate reads IsLastPage. The command is created in the constructor so the
            // CurrentPage setter can call RaiseCanExecuteChanged when Initialize sets the first
            // page.
            NextCommand = new MvxCommand(DoGoNext, () => CanGoNext);
        }

        public override async Task Initialize()
        {
            // Pages are appended in display order to the list created by the field initializer,
            // and each page's index is its CurrentPage value.
            Pages.Add(new OnBoardingPage {
                Title = "Speel op elke Nederlandse golfbaan een *(qualifying) scorekaart*",
                MainImage = "onboarding_asset_screen_1",
                SmallImage = "onboarding_asset_icon_1",
                PageColor = Colors.SecondaryGreen
            });
            
            Pages.Add(new OnBoardingPage
            {
                Title = "Voer je *scorekaarten* in en zie direct je *nieuwe handicap*",
                MainImage = "onboarding_asset_screen_2",
                SmallImage = "onboarding_asset_icon_2",
                PageColor = Colors.SecondaryGreen
            });
            
            Pages.Add(new OnBoardingPage
            {
                Title = "*Vergelijk jouw handicap* met je vrienden en de rest van Nederland",
                MainImage = "onboarding_asset_screen_3",
                SmallImage = "onboarding_asset_icon_3",
                PageColor = Color.FromArgb(255, 201, 40)
            });
            
            Pages.Add(new OnBoardingPage
            {
                Title = "*Verdien awards* voor behaalde resultaten en verbeter je spel",
                MainImage = "onboarding_asset_screen_4",
                SmallImage = "onboarding_asset_icon_4",
                PageColor = Color.FromArgb(255, 201, 40)
            });
            
            Pages.Add(new OnBoardingPage
            {
                Title = "Bekijk de *activiteit van je vrienden* en motiveer elkaar",
                MainImage = "onboarding_asset_screen_5",
                SmallImage = "onboarding_asset_icon_5",
                PageColor = Colors.SecondaryBlue
            });
            
            CurrentPage = 0;
            
            await base.Initialize();
        }

        public IMvxAsyncCommand SkipCommand { get; private set; }
        public MvxCommand NextCommand { get; private set; }
        
        public string SkipText => "Overslaan";
        public string NextText => "Volgende";
        public string GetToWorkText => "Aan de slag!";

        /// <summary>
        /// With five pages this is true only at index 4. With an empty list, Count - 1 is -1, so
        /// index 0 is not treated as the last page.
        /// </summary>
        public bool IsLastPage => CurrentPage == Pages.Count - 1;

        
        private int _currentPage;
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                // IsLastPage and NextCommand are refreshed on every set because both depend on
                // CurrentPage.
                SetProperty(ref _currentPage, value);
                RaisePropertyChanged(() => IsLastPage);
                NextCommand.RaiseCanExecuteChanged();
            }
        }

        private List<OnBoardingPage> _pages = new List<OnBoardingPage>();
        public List<OnBoardingPage> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }

        private async Task DoSkip()
        {
            // The flag is set before navigation is awaited, so it is stored whatever the
            // navigation result.
            SettingsService.HasSeenOnBoarding = true;
            
            await NavigationService.Navigate<IntroductionViewModel>().ConfigureAwait(false);
        }

        private bool CanGoNext => !IsLastPage;

        private void DoGoNext()
        {
            // This guards direct calls to Execute that bypass the can-execute check, so
            // CurrentPage never goes past the last index.
            if (!IsLastPage)
            {
                CurrentPage = CurrentPage + 1;
            }
        }

        public override bool ShouldCheckForBadgeCount => false;
    }
}
