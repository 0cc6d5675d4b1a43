/*
 * Two view states: MyScores is 0 and ScoresOfMarkee is 1.
 */
namespace MideNex
{
    public enum ScoreCardViewState
    {
        MyScores,
        ScoresOfMarkee
    }
}
