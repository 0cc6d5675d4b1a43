using MvvmCross.ViewModels;

namespace MideNex.Core.PresentationHints
{
    /// <summary>
    /// Clears the back stack, so the next screen shown becomes the root.
    /// </summary>
    public class SetRootViewPresentationHint : MvxPresentationHint
    {
    }
}
