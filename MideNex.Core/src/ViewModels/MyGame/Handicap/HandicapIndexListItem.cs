/*
 * Provides a list row for one handicap summary: Prepare stores the summary and returns this, and
 * every property reads straight through to it, so Prepare must come first.
 */
namespace MideNex.ViewModels.MyGame.Handicap
{
    using MideNex.Shared.Models.ScoreCard;
    using MvvmCross.ViewModels;
    using System;
    using System.Globalization;

    public class HandicapIndexListItem : MvxNotifyPropertyChanged
    {
        public HandicapSummary Summary { get; private set; }

        /// <summary>
        /// Formats with Dutch culture, so the month appears as its full Dutch name between the day
        /// and the four-digit year.
        /// </summary>
        public string FormattedDate => Summary.Date.ToString("d MMMM yyyy", new CultureInfo("nl"));

        public int ScoreCardId => Summary.ScoreCardId;
        public bool IsUsedInCalculation => Summary.IsUsedInCalculation;
        public DateTime Date => Summary.Date;
        public string CourseName => Summary.CourseName;
        public decimal ScoreDifferential => Summary.ScoreDifferential;
        public int AdjustedGrossScore => Summary.AdjustedGrossScore;
        public string PCC => Summary.PCC;
        public decimal HandicapIndex => Summary.HandicapIndex;
        public bool IsExceptional => Summary.IsExceptional;

        public HandicapIndexListItem Prepare(HandicapSummary summary)
        {
            Summary = summary;
            return this;
        }
    }
}
