/*
 * Backs a form for entering a golf score card played abroad. Bound properties write straight into
 * a ForeignScoreCard created in Prepare, text fields are parsed into numbers, and pickers for
 * country, marker, date, tee and holes fill in the rest. Submitting resets every field label to
 * its normal color and sends the card through the injected use case. On a validation failure it
 * colors the labels whose property names match the failed rules and shows a message chosen by the
 * first rule's numeric code. A successful submit passes the same card on to the result screen, and
 * LabelError at the end holds one label's error state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MideNex.ForeignScorecard.Application.Contracts;
using MideNex.ForeignScorecard.Application.UseCases.Requests;
using MideNex.ForeignScorecard.Domain.Entities;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;
using MideNex.ViewModels.Golf.ScoreCardResult;
using MideNex.ViewModels.GolfGo.AddPlayerViewModels;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Golf.Foreign
{
    public class ForeignScoreCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Maps each tee to the text shown in the tee action sheet and by FormattedTee; ShowTee
        /// offers exactly these five keys, so any tee it selects can be looked up here.
        /// </summary>
        private Dictionary<Tee, string> _tees = new Dictionary<Tee, string>
        {
            {Tee.White, "Wit"},
            {Tee.Yellow, "Geel"},
            {Tee.Blue, "Blauw"},
            {Tee.Red, "Rood"},
            {Tee.Orange, "Oranje"}
        };
        /// <summary>
        /// The keys are the only hole counts ShowHoles can set, and FormattedHole looks the stored
        /// count up here.
        /// </summary>
        private Dictionary<int, string> _holes = new Dictionary<int, string>
        {
            {9, "9 Holes"},
            {18, "18 Holes"},
        };
        private string _cancel = "Annuleren";
        /// <summary>
        /// _courseRateText, _par, _slopeRate and _stableford hold the text shown in the entry
        /// fields, while the parsed numbers go into ScoreCard; after a failed parse the text is
        /// cleared and the number is set to zero.
        /// </summary>
        private string _courseRateText;
        private string _par;
        private string _slopeRate;
        private string _stableford;
        /// <summary>
        /// Holds all ten LabelError objects so SubmitScoreCard can reset them in one pass and test
        /// each failed rule against every one of them.
        /// </summary>
        private List<LabelError> _labelErrors;

        /// <summary>
        /// Filled by MvvmCross property injection; SubmitScoreCard calls it without a null check.
        /// </summary>
        [MvxInject]
        public ISubmitForeignScoreCardUseCase SubmitForeignScoreCardUseCase { get; set; }

        public MvxCommand NavigateToCountrySelectionCommand { get; set; }
        public MvxAsyncCommand SelectDateCommand { get; set; }
        public MvxCommand SwitchQualifyingCommand { get; set; }
        public MvxCommand TeeCommand { get; set; }
        public MvxCommand HolesCommand { get; set; }

        public MvxAsyncCommand STBInfoCommand { get; set; }
        public MvxAsyncCommand SRInfoCommand { get; set; }
        public MvxAsyncCommand CRInfoCommand { get; set; }
        public MvxAsyncCommand PARInfoCommand { get; set; }
        public MvxAsyncCommand SubmitCommand { get; set; }
        public MvxCommand NavigateToMarkerCommand { get; set; }

        public ForeignScoreCardViewModel()
        {
            Title = "Buitenlandse scorekaart";
            TrackId = TrackView.ScoreCardAanmakenBuitenland;
            // The navigation is awaited inside an async lambda because this is a plain MvxCommand;
            // NavigateToMarkerCommand below is built the same way.
            NavigateToCountrySelectionCommand = new MvxCommand(async () => await NavigateToCountrySelection());
            SelectDateCommand = new MvxAsyncCommand(ShowDateDialog);
            TeeCommand = new MvxCommand(ShowTee);
            SwitchQualifyingCommand = new MvxCommand(SwitchQualifying);
            HolesCommand = new MvxCommand(ShowHoles);
            SRInfoCommand = new MvxAsyncCommand(() => ShowInfo("Vul hier de sloperating van de golfbaan in"));
            PARInfoCommand = new MvxAsyncCommand(() => ShowInfo("Vul hier de totale Par van de golfbaan in"));
            CRInfoCommand = new MvxAsyncCommand(() => ShowInfo("Vul hier de courserating van de golfbaan in"));
            STBInfoCommand = new MvxAsyncCommand(() => ShowInfo("Vul hier het aantal stablefordpunten in"));
            SubmitCommand = new MvxAsyncCommand(SubmitScoreCard);
            NavigateToMarkerCommand = new MvxCommand(async () => await NavigateToMarkers());
            // Each string passed here must equal a validation rule's PropertyName for that label
            // to be marked; the comparison is exact and case-sensitive.
            CountryLabelError = new LabelError("Country");
            CourseLabelError = new LabelError("CourseName");
            LoopLabelError = new LabelError("LoopName");
            HolesLabelError = new LabelError("Holes");
            TeeLabelError = new LabelError("Tee");
            CRLabelError = new LabelError("CourseRate");
            SRLabelError = new LabelError("SlopeRate");
            PARLabelError = new LabelError("Par");
            MarkerLabelError = new LabelError("Marker");
            STBLabelError = new LabelError("Stableford");
            _labelErrors = new List<LabelError>
            {
                CountryLabelError, CourseLabelError, LoopLabelError, HolesLabelError, TeeLabelError, CRLabelError,
                SRLabelError, PARLabelError, MarkerLabelError, STBLabelError
            };
        }

        public string ChangeDateButtonText => "Pas aan";

        public string CountryTitle => "Land";
        public string CourseTitle => "Baan";
        public string LoopTitle => "Lus";
        public string HolesTitle => "Holes";
        public string TeeTitle => "Tee";
        public string CRTitle => "CR";
        public string SRTitle => "SR";
        public string PARTitle => "Par";
        public string QualifyingTitle => "Qualifying";
        public string MarkerTitle => "Marker";
        public string STBTitle => "STB";
        public string PlayHeader => "SPEELINFO";
        public string CourseHandicapHeader => "BAANHANDICAP";
        public string QualifyingHeader => "QUALIFYING";
        public string ScoreHeader => "SCORE";
        public string SubmitTitle => "Indienen";

        public override void Prepare()
        {
            base.Prepare();
            // Creates the card the whole form writes into, dated today. Most bound properties read
            // ScoreCard without a null check, so they rely on this having run first.
            ScoreCard = new ForeignScoreCard
            {
                Date = DateTime.Today
            };
            // Goes through SelectTee so FormattedTee is raised and the tee field shows white at
            // once.
            SelectTee(Tee.White);
        }

        private void SwitchQualifying()
        {
            IsQualifying = !IsQualifying;
        }

        private async Task NavigateToCountrySelection()
        {
            var country = await NavigationService.Navigate<SelectCountryViewModel, Country>()
                .ConfigureAwait(false);
            // The country is the result SelectCountryViewModel closes with; the Country setter
            // stores it on the card and refreshes CountryName.
            Country = country;
        }

        private async Task NavigateToMarkers()
        {
            var marker = await NavigationService.Navigate<ForeignScoreCardAddMarkerViewmodel, Member>().ConfigureAwait(false);
            // A null result means no marker was chosen, so any marker already on the card is kept.
            if (marker == null)
            {
                return;
            }
            ScoreCard.Marker = new MemberSummary
            {
                Id = marker.Id,
                FullName = marker.FullName
            };
            // A marker added by name has no id: it goes to the server as CustomMarker.
            ScoreCard.CustomMarker = marker.Id == 0 ? marker.FullName : null;
            // The view binds to the computed Marker property, which only reads ScoreCard.Marker,
            // so the change has to be raised by hand.
            await RaisePropertyChanged("Marker").ConfigureAwait(false);
        }

        private async Task ShowInfo(string content)
        {
            await UserDialogs.Instance.AlertAsync(new AlertConfig
            {
                OkText = "Ok",
                Message = content
            });
        }
        
        private async Task ShowDateDialog()
        {

            // The picker opens on the card's current date; the Date setter then replaces the time
            // of day, as described there.
            var date = await UserDialogs.Instance.DatePromptAsync(new DatePromptConfig
            {
                CancelText = _cancel,
                OkText = "Ok",
                SelectedDate = Date,
                iOSPickerStyle = iOSPickerStyle.Wheels
                
            }).ConfigureAwait(false);
            // On cancel the card keeps its previous date.
            if (date.Ok)
            {
                Date = date.SelectedDate;
            }
        }
        
        private void SelectTee(Tee tee)
        {
            SelectedTee = tee;
        }

        private void ShowTee()
        {
            // The sheet is shown without waiting. A choice calls SelectTee from its option
            // callback, and Cancel has no action, so the tee stays as it was.
            UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Options = new List<ActionSheetOption>
                {
                    new ActionSheetOption(_tees[Tee.White], () => SelectTee(Tee.White)),
                    new ActionSheetOption(_tees[Tee.Yellow], () => SelectTee(Tee.Yellow)),
                    new ActionSheetOption(_tees[Tee.Blue], () => SelectTee(Tee.Blue)),
                    new ActionSheetOption(_tees[Tee.Red], () => SelectTee(Tee.Red)),
                    new ActionSheetOption(_tees[Tee.Orange], () => SelectTee(Tee.Orange))
                },
                UseBottomSheet = true,
                Cancel = new ActionSheetOption(_cancel)
            });
        }

        private void SelectHole(int holes)
        {
            SelectedHole = holes;
        }

        private void ShowHoles()
        {
            // Same pattern as ShowTee; only 9 and 18 can be picked.
            UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Options = new List<ActionSheetOption>
                {
                    new ActionSheetOption(_holes[9], () => SelectHole(9)),
                    new ActionSheetOption(_holes[18], () => SelectHole(18))
                },
                UseBottomSheet = true,
                Cancel = new ActionSheetOption(_cancel)
            });
        }
        
        public LabelError CountryLabelError { get; set; }
        public LabelError CourseLabelError { get; set; }
        public LabelError LoopLabelError { get; set; }
        public LabelError HolesLabelError { get; set; }
        public LabelError TeeLabelError { get; set; }
        public LabelError CRLabelError { get; set; }
        public LabelError SRLabelError { get; set; }
        public LabelError PARLabelError { get; set; }
        public LabelError MarkerLabelError { get; set; }
        public LabelError STBLabelError { get; set; }
        
        private async Task SubmitScoreCard()
        {
            // Colors from an earlier attempt are cleared first, so after this run only the fields
            // named by the new rules are red.
            foreach (var labelError in _labelErrors)
            {
                labelError.ResetError();
            }
            
            // The card is sent as it stands; no field is checked here, and all validation comes
            // back in the response.
            var response = await SubmitForeignScoreCardUseCase.Do(new SubmitForeignScoreCardRequest(ScoreCard)).ConfigureAwait(false);
            if (!response.Success)
            {
                var exception = response.Exception;
                if (exception is ForeignCardValidationException error)
                {
                    // Every label whose property name matches this rule is marked, so several
                    // rules can mark several labels.
                    foreach (var rule in error.Rules)
                    {
                        foreach (var labelError in _labelErrors)
                        {
                            if (labelError.SetError(rule.PropertyName))
                            {
                                await RaisePropertyChanged("CountryLabelError");
                            }
                        }
                        
                        // The code stored on the exception is always taken from the first rule. It
                        // stays unset when that code is not a whole number.
                        if(int.TryParse(error.Rules.FirstOrDefault().ErrorCode, out var errorCode))
                        {
                            error.ErrorCode = errorCode;
                        }
                    }

                    // Without a numeric code the fields are marked and the generic message below
                    // is shown, as it is for failures that are not validation errors.
                    if (error.ErrorCode.HasValue)
                    {
                        string message = string.Empty;
                        // Known codes map to fixed messages and any other number to the generic
                        // one. For example, a first rule with ErrorCode "902" stores 902 and shows
                        // the SR range message.
                        switch (error.ErrorCode.Value)
                        {
                            case 935:
                                message = "Scorekaart mag niet voor een aanpassing van de handicap commissie worden ingediend";
                                break;
                            case 936:
                                message = "Par komt niet overeen met het aantal holes";
                                break;
                            case 937:
                                message = "Stableford score komt niet overeen met het aantal holes";
                                break;
                            case 908:
                                message = "Land is verplicht";
                                break;
                            case 907:
                                message = "Baan is verplicht";
                                break;
                            case 906:
                                message = "Lus is verplicht"; 
                                break;
                            case 901:
                                message = "CR moet tussen 20 en 90 zijn";
                                break;
                            case 902:
                                message = "SR moet tussen 55 en 155 zijn";
                                break;
                            case 903:
                                message = "PAR moet tussen 27 en 90 zijn";
                                break;
                            case 904:
                                message = "Wanneer je qualifying speelt is een marker verplicht";
                                break;
                            case 905:
                                message = "Stableford is verplicht";
                                break;
                            default:
                                message = "Er is helaas iets misgegaan";
                                break;
                        }

                        await UserDialogs.Instance.AlertAsync(new AlertConfig
                        {
                            Message = message,
                            OkText = "Ok"
                        }).ConfigureAwait(false);
                        // Returning here keeps the generic alert below from following the specific
                        // one.
                        return;
                    }
                }

                // Reached for any failure that is not a ForeignCardValidationException, or for a
                // validation failure whose first rule has no numeric code.
                await UserDialogs.Instance.AlertAsync(new AlertConfig
                {
                    Message = "Er is helaas iets misgegaan",
                    OkText = "Ok"
                }).ConfigureAwait(false);
            }
            else
            {
                // The result screen gets the same ForeignScoreCard instance this form edited.
                await NavigationService.Navigate<ForeignScoreCardResultViewModel, ForeignScoreCard>(ScoreCard)
                    .ConfigureAwait(false); 
            }

        }

        public ForeignScoreCard ScoreCard { get; set; }

        /// <summary>
        /// Write-only: the view reads the country through CountryName, so the setter raises that
        /// name instead of its own.
        /// </summary>
        private Country Country
        {
            set
            {
                ScoreCard.Country = value;
                RaisePropertyChanged("CountryName");
            }
        }

        public string CountryName
        {
            // Null-conditional, so the field reads null instead of throwing when no card or no
            // country is set yet.
            get => ScoreCard?.Country?.CountryName;
        }
        public DateTime Date
        {
            get => ScoreCard.Date;
            set
            {
                // Keeps the picked day but takes the hour and minute from the clock at the moment
                // of setting, with seconds at zero. Picking a day while the clock reads 14:27:45
                // stores that day at 14:27:00.
                ScoreCard.Date = new DateTime(value.Year, value.Month, value.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                RaisePropertyChanged("Date");
                // FormattedDate is derived from Date, so both names are raised.
                RaisePropertyChanged("FormattedDate");
            } 
        }

        public string FormattedTee
        {
            get
            {
                // With no tee stored on the card, the field shows no text.
                if (!SelectedTee.HasValue)
                {
                    return string.Empty;
                }

                return _tees[SelectedTee.Value];
            }
        }

        /// <summary>
        /// Private, so only SelectTee sets it. A null value leaves ScoreCard.Tee unchanged but
        /// still refreshes FormattedTee.
        /// </summary>
        private Tee? SelectedTee
        {
            get => ScoreCard.Tee;
            set
            {
                if (value.HasValue)
                {
                    ScoreCard.Tee = value.Value;
                }
                RaisePropertyChanged("FormattedTee");
            }
        }

        public string FormattedHole
        {
            get
            {
                if (!SelectedHole.HasValue)
                {
                    return string.Empty;
                }
                return _holes[SelectedHole.Value];
            }
        }

        /// <summary>
        /// Same shape as SelectedTee: null keeps the stored hole count, and FormattedHole is raised
        /// either way.
        /// </summary>
        private int? SelectedHole
        {
            get => ScoreCard.Holes;
            set
            {
                if (value.HasValue)
                {
                    ScoreCard.Holes = value.Value;
                }

                RaisePropertyChanged("FormattedHole");
            }
        }

        public string CourseName
        {
            get => ScoreCard.CourseName;
            set
            {
                ScoreCard.CourseName = value;
                RaisePropertyChanged("CourseName");
            }
        }
        
        public string CourseRate
        {
            get => _courseRateText;
            set
            {
                // Commas become dots before an invariant-culture parse, so "72,4" and "72.4" both
                // store 72.4 while the field keeps the text as typed. Text that doesn't parse
                // empties the field and sets the rating to zero.
                if (decimal.TryParse(value.Replace(',', '.'),NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
                {
                    _courseRateText = value;
                    ScoreCard.CourseRate = result;
                }
                else
                {
                    _courseRateText = "";
                    ScoreCard.CourseRate = decimal.Zero;
                }

                // Raised even when nothing changed, so a rejected entry is cleared on screen.
                RaisePropertyChanged("CourseRate");
            }
        }
        
        public bool IsQualifying
        {
            get => ScoreCard.IsQualifying;
            set
            {
                ScoreCard.IsQualifying = value;
                RaisePropertyChanged("IsQualifying");
            }
        }
        
        public string LoopName
        {
            get => ScoreCard.LoopName;
            set
            {
                ScoreCard.LoopName = value;
                RaisePropertyChanged("LoopName");
            }
        }
        
        public string Marker => ScoreCard.Marker?.FullName;
        
        public string Par
        {
            get => _par;
            set
            {
                // Parsed with the current culture. The field then shows the parsed number's own
                // text, so "072" displays as "72". Text that doesn't parse empties the field and
                // stores zero, and SlopeRate and Stableford below follow the same rule.
                if (int.TryParse(value, out var result))
                {
                    _par = result.ToString();
                    ScoreCard.Par = result;
                }
                else
                {
                    _par = "";
                    ScoreCard.Par = 0;
                }

                RaisePropertyChanged("Par");
            }
        }
        
        public string SlopeRate
        {
            get => _slopeRate;
            set
            {
                if (int.TryParse(value, out var result))
                {
                    _slopeRate = result.ToString();
                    ScoreCard.SlopeRate = result;
                }
                else
                {
                    _slopeRate = "";
                    ScoreCard.SlopeRate = 0;
                }

                RaisePropertyChanged("SlopeRate");            }
        }
        
        public string Stableford
        {
            get => _stableford;
            set
            {
                if (int.TryParse(value, out var result))
                {
                    _stableford = result.ToString();
                    ScoreCard.Stableford = result;
                }
                else
                {
                    _stableford = "";
                    ScoreCard.Stableford = 0;
                }
                RaisePropertyChanged("Stableford");            }
        }
        
        public string FormattedDate
        {
            get
            {
                // Only the day is compared with today's local date; other days are shown as day,
                // abbreviated month and year in the current culture.
                if (Date.Date == DateTime.Now.Date)
                {
                    return "Vandaag";
                }

                return Date.ToString("dd MMM yyyy");
            }
        }
    }

    /// <summary>
    /// Tracks whether one form label shows an error and exposes the resulting color for binding;
    /// SetError matches against the property name given at construction.
    /// </summary>
    public class LabelError : MvxNotifyPropertyChanged
    {
        private bool _error = false;
        private readonly string _property;

        public Color LabelColor
        {
            get
            {
                // The color is computed on each read, so ResetError and SetError raise LabelColor
                // to make the view read it again.
                if (_error)
                {
                    return Colors.PrimaryRed;
                }
                return Colors.PrimaryBlueDark;
            }
        }

        public LabelError(string property)
        {
            _property = property;
        }

        public void ResetError()
        {
            _error = false;
            RaisePropertyChanged("LabelColor");
        }

        /// <summary>
        /// Marks the label only on an exact match with the rule's property name and reports whether
        /// it did, so the caller can raise a change. A call that doesn't match leaves an earlier
        /// error in place.
        /// </summary>
        public bool SetError(string ruleProperty)
        {
            if (ruleProperty == _property)
            {
                _error = true;
                RaisePropertyChanged("LabelColor");
                return true;
            }

            return false;
        }
    }
}
