/*
 * Kinds of timeline entry are numbered 1 to 5, so 0 names none.
 */
namespace MideNex.Shared.Enums.Timeline
{
    public enum TimelineType
    {
        Text = 1,
        Award = 2,
        Round = 3,
        FirstTimeApp = 4,
        CallToAction = 5
    }
}
