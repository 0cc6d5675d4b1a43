/*
 * Bindable score card row whose setters store card data and raise notifications. Every field that
 * feeds the subtitle (status, handicap, score differential, Stableford, qualifying flag) also
 * raises SubTitle and SubTitleColor, keeping the derived text and colour in step. FormattedDate
 * renders the date with Dutch culture. SubTitle picks either a status message or a summary line,
 * and SubTitleColor shows pending or marker-rejected cards in red.
 */
using System;
using System.Drawing;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MvvmCross.ViewModels;
using System.Globalization;


namespace MideNex
{
    public class MyScoreCardListItem : MvxNotifyPropertyChanged
    {
        public MyScoreCardListItem()
        { 
        }

        int _scoreCardId;
        public int ScoreCardId
        {
            get
            {
                return _scoreCardId;
            }
            set
            {
                _scoreCardId = value;
                RaisePropertyChanged(() => ScoreCardId);
            }
        }

        DateTime _date;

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
                // FormattedDate is computed from Date and has no setter, so it must be announced
                // together with it.
                RaisePropertyChanged(() => FormattedDate);
            }
        }

        string _courseName;

        public string CourseName
        {
            get
            {
                // The stored value stays as set, and decoding is repeated on every read.
                return System.Web.HttpUtility.HtmlDecode(_courseName);
            }
            set
            {
                _courseName = value;
                RaisePropertyChanged(() => CourseName);
            }
        }

        ScoreCardStatus _status;

        public ScoreCardStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
                // Status decides both which subtitle branch runs and which colour is used, so both
                // derived properties are raised.
                RaisePropertyChanged(() => SubTitle);
                RaisePropertyChanged( () => SubTitleColor);
            }
        }

        decimal? _handicap;

        public decimal? Handicap
        {
            get
            {
                return _handicap;
            }
            set
            {
                _handicap = value;
                RaisePropertyChanged(() => Handicap);
                RaisePropertyChanged(() => SubTitle);
                RaisePropertyChanged(() => SubTitleColor);
            }
        }

        decimal? _scoreDifferential;
        public decimal? ScoreDifferential
        {
            get
            {
                return _scoreDifferential;
            }
            set
            {
                _scoreDifferential = value;
                RaisePropertyChanged(() => ScoreDifferential);
                RaisePropertyChanged(() => SubTitle);
                RaisePropertyChanged(() => SubTitleColor);
            }
        }

        int _stableford;

        public int Stableford
        {
            get
            {
                return _stableford;
            }
            set
            {
                _stableford = value;
                RaisePropertyChanged(() => Stableford);
                RaisePropertyChanged(() => SubTitle);
                RaisePropertyChanged(() => SubTitleColor);
            }
        }

        bool _isQualifying;
        public bool IsQualiyfing
        {
            get
            {
                return _isQualifying;
            }
            set
            {
                _isQualifying = value;
                RaisePropertyChanged(() => IsQualiyfing);
                RaisePropertyChanged(() => SubTitle);
                RaisePropertyChanged(() => SubTitleColor);
            }
        }

        bool _isCompetition;
        public bool IsCompetition
        {
            get { return _isCompetition; }
            // SetProperty skips the notification when the value is unchanged. IsCompetition does
            // not feed the subtitle, so nothing else needs raising.
            set { SetProperty(ref _isCompetition, value); }
        }

        public string FormattedDate
        {
            get
            {
                // A new Dutch culture is created on each read. The pattern gives the day without a
                // leading zero, the full month name in Dutch and a four-digit year.
                var culture = new CultureInfo("nl");
                return Date.ToString("d MMMM yyyy", culture);
            }
        }

        public string SubTitle
        {
            get
            {
                // Status checks come first, so a rejected or pending card shows only its status
                // message regardless of its scores.
                if(Status == ScoreCardStatus.RejectedByMarker)
                {
                    return "Scorekaart afgekeurd door marker";
                }
                if (Status == ScoreCardStatus.RejectedByClub)
                {
                    return "Scorekaart afgekeurd door club";
                }
                if (Status == ScoreCardStatus.WaitingForApproval)
                {
                    return "Wachten op goedkeuring marker";
                }

                // Without a score differential a dash takes its place; for example, Stableford 36
                // on a qualifying card gives "SD -  |  STB 36  |  Qualifying".
                if(ScoreDifferential == null)
                {
                    return string.Format("SD -  |  STB {0}  |  {1}", Stableford, (IsQualiyfing?"Qualifying" : "Non-qualifying"));
                }

                // Same layout as above, but the differential is rendered through
                // NumberFormatter.FormatDecimal.
                return string.Format("SD {0}  |  STB {1}  |  {2}", NumberFormatter.FormatDecimal(ScoreDifferential.Value), Stableford, (IsQualiyfing ? "Qualifying" : "Non-qualifying"));
            }
        }

        public string IsCompetitionText
        {
            get
            {
                return "wedstrijdkaart";
            }
        }

        public Color SubTitleColor
        {
            get
            {
                // RejectedByClub is not part of this check, so it falls through to the light blue
                // used for every other status.
                if(Status == ScoreCardStatus.WaitingForApproval || Status == ScoreCardStatus.RejectedByMarker)
                {
                    return Colors.PrimaryRed;
                }

                return Colors.PrimaryBlueLight;
            }
        }
    }
}
