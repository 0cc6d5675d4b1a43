/*
 * Keeps a score card view state and, each time that state is set, recomputes whether the control's
 * first segment is open from it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace MideNex.Droid
{
    [Register("midenex.droid.ScoreCardSegmentedControl")]
    public class ScoreCardSegmentedControl : BaseSegmentedControl
    {
        private ScoreCardViewState _viewState;

        /// <summary>
        /// Layout inflation passes no style attribute, so 0 is forwarded as the default style.
        /// </summary>
        public ScoreCardSegmentedControl(Context context, IAttributeSet attrs)
            : base(context, attrs, 0)
        {
        }

        public ScoreCardSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The first segment is open only for the Card state.
        /// </summary>
        public ScoreCardViewState CurrentViewState
        {
            get => _viewState;
            set
            {
                _viewState = value;
                // True only for MyScores; any other value closes the segment, and assigning the
                // same value again reapplies it.
                FirstSegmentOpen = value == ScoreCardViewState.MyScores;
            }
        }
    }
}
