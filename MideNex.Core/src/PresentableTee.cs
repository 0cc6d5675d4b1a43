/*
 * A display wrapper for a tee choice, filled through the fluent Prepare call and read by bindings.
 * Its properties raise no change notifications, so values set by a later Prepare are not
 * announced.
 */
using MideNex.Shared.Enums;
using MideNex.Shared.Helpers;
using MideNex.Shared.Models;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

namespace MideNex
{
    public class PresentableTee : MvxNotifyPropertyChanged
    {
        public bool IsSuggested { get; private set; }

        public string IsSuggestedText { get; private set; }

        /// <summary>
        /// Without a wrapper the tee falls back to OnBaan, with playing handicap 0 and qualifying
        /// true.
        /// </summary>
        public Tee Tee => TeeWrapper == null ? Tee.OnBaan : TeeWrapper.Tee;

        public int PlayingHandicap => TeeWrapper == null ? 0 : TeeWrapper.PlayingHandicap;

        public string Name => TeeHelper.GetNameForTee(Tee);

        public string Image => $"icon_tee_{Tee.ToString().ToLower()}";

        public TeeWrapper TeeWrapper { get; private set; }

        public bool IsQualifying => TeeWrapper == null || TeeWrapper.IsQualifying;

        public string NonQualifyingLabel => IsQualifying ? "" : "non-qualifying";

        public PresentableTee Prepare(TeeWrapper tee, bool isSuggested)
        {
            TeeWrapper = tee;
            IsSuggested = isSuggested;
            // The text is fixed and is set whatever the value of isSuggested.
            IsSuggestedText = "Aanbevolen voor jou";

            return this;
        }
    }
}
