using MvvmCross.ViewModels;

namespace MideNex.Core.PresentationHints
{
    /// <summary>
    /// Keys for the presentation values of a navigation: CLOSE brings an existing screen back and
    /// closes the ones above it, CLEAR starts the new screen on an empty back stack.
    /// </summary>
    public class ClosePresentationHint : MvxPresentationHint
    {
        public const string CLOSE = "Close";
        public const string CLEAR = "Clear";
    }
}
