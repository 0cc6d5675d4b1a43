/*
 * Shows the detail page for one earned award. The navigation parameter arrives in Prepare and is
 * stored, then Initialize loads that award for the current member from AchievementService and
 * copies its fields into bindable properties while a loading indicator and status text are shown.
 * Several properties are computed from others and are raised by hand once loading ends.
 * ShareCommand opens the platform share sheet with the award's title and share URL, so it relies
 * on Initialize having loaded Award.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Enums.Awards;
using MideNex.Shared.Models.Achievements.Awards;
using MideNex.Helpers;

namespace MideNex
{
    public class AwardViewModel : BaseLoadingViewModel, IMvxViewModel<int>
    {
        /// <summary>
        /// Loaded award kept for CounterDescription and sharing; null until Initialize has fetched
        /// it.
        /// </summary>
        private Award Award { get; set; }

        private int _awardId;

        private string _subTitle;
        public string SubTitle
        {
            get
            {
                return _subTitle;
            }
            set
            {
                _subTitle = value;
                RaisePropertyChanged(() => SubTitle);
            }
        }

        private DateTime _date;
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                RaisePropertyChanged(() => Date);
                // Both formatted strings are derived from Date, so they are raised together with
                // it.
                RaisePropertyChanged(() => FormattedDate);
                RaisePropertyChanged(() => FormattedMetaDate);
            }
        }

        public string FormattedDate
        {
            get
            {
                return RelativeDate.GetRelativeDate(Date, false);
            }
        }


        public string FormattedMetaDate
        {
            get {
                // Uses a fixed Dutch culture, so the month name is written in Dutch whatever the
                // device language is.
                return Date.ToString("dd MMMM yyyy", new CultureInfo("nl-NL"));
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public bool HasMetaData
        {
            get
            {
                return !string.IsNullOrWhiteSpace(MetaDescription);
            }
        }

        public bool HasCounterDescription
        {
            get
            {
                return !string.IsNullOrWhiteSpace(CounterDescription);
            }
        }

        public string CounterDescription
        {
            get
            {
                // A counter line appears only with meta text, a loaded award, a non-zero counter
                // and a non-event type; e.g. Counter 1 gives "1 punt" and Counter 3 gives "3
                // punten". Otherwise the empty string turns HasCounterDescription off.
                if (HasMetaData && Award != null)
                {
                    if (Award.Counter != 0 && Award.Type != AwardType.Event)
                    {
                        string points = Award.Counter == 1 ? "punt" : "punten";
                        return string.Format("{0} {1}", Award.Counter, points);
                    }
                }
                return string.Empty;
            }
        }

        private string _metaDescription;
        public string MetaDescription
        {
            get
            {
                return _metaDescription;
            }
            set
            {
                _metaDescription = value;
                RaisePropertyChanged(() => MetaDescription);
            }
        }

        private string _image;
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                SetProperty(ref _image, value, "Image");
            }
        }

        private string _imageWithoutExtension;
        public string ImageWithoutExtension
        {
            get
            {
                return _imageWithoutExtension;
            }
            set
            {
                _imageWithoutExtension = value;
                // Builds the full image name by appending .jpg, e.g. "badge" becomes "badge.jpg".
                Image = string.Format("{0}.jpg", _imageWithoutExtension);
                RaisePropertyChanged(() => ImageWithoutExtension);
                RaisePropertyChanged(() => Image);
            }
        }

        private string _shareText;
        public string ShareText
        {
            get
            {
                return _shareText;
            }
            set
            {
                _shareText = value;
                RaisePropertyChanged(() => ShareText);
            }
        }

        private IMvxCommand _shareCommand;
        public IMvxCommand ShareCommand
        {
            get
            {
                return _shareCommand;
            }
        }

        private bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get
            {
                return _showErrorMessage;
            }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        [MvvmCross.IoC.MvxInject]
        public IAchievementService AchievementService { get; set; }

        public AwardViewModel() : base()
        {
            Title = "Award";
            ShareText = "Deel";
            TrackId = TrackView.PrestatiesAward;

            _shareCommand = new MvxAsyncCommand(NavigateToShareViewModel);
        }

        /// <summary>
        /// Called by MvvmCross with the navigation parameter before Initialize; it only stores the
        /// id.
        /// </summary>
        public void Prepare(int awardId)
        {
            _awardId = awardId;
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            try
            {
              // Content stays hidden until every field is filled; on failure it is not shown and
              // only the error text appears.
              ShowLoadingIndicator = true;
              ShowContent = false;
              
              InformationText = "Jouw award wordt opgehaald...";

              // Looks the award up by the signed-in member's id from Settings together with the
              // member award id stored by Prepare.
              Award = await AchievementService.GetAwardByMemberAwardIdAsync(Helpers.Settings.MemberId, _awardId);

              SubTitle = Award.Title;

              Date = Award.Date;

              // Remaps the type of handicap progression awards before the derived properties read
              // it.
              if (Award.ShelfType == AwardShelfType.HandicapProgression)
                Award.Type = AwardType.Handicap;

              // The URL is used as given; ImageWithoutExtension and its .jpg suffix are not
              // involved here.
              Image = Award.AwardImageURL;

              Description = Award.InformationText;
              MetaDescription = Award.AwardDescription;

              // These three are computed from MetaDescription and Award and have no setters, so
              // they are raised once both are in place.
              await RaisePropertyChanged(() => HasMetaData).ConfigureAwait(false);
              await RaisePropertyChanged(() => HasCounterDescription).ConfigureAwait(false);
              await RaisePropertyChanged(() => CounterDescription).ConfigureAwait(false);

              InformationText = string.Empty;

              ShowContent = true;
            }
            catch (Exception ex)
            {
              // Any failure while loading or mapping ends up here, and the user gets the generic
              // award error text.
              LogManager.Error(ex, "AwardViewModel", "Initialize");
              ShowErrorMessage = true;
              InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionShowAward);
            }
            finally
            {
              // Runs on both success and failure, so the indicator is switched off either way.
              ShowLoadingIndicator = false;
            }
        }

        private async Task NavigateToShareViewModel()
        {
            // Asterisks are stripped from the title before sharing, and the share URL is sent as
            // the link.
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Award delen",
                Text = Award.Title.Replace("*", ""),
                Uri = Award.ShareUrl
            }).ConfigureAwait(false);
        }
    }
}
