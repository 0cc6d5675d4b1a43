// Stands in for MvvmCross (core): platform-neutral visibility and colour, and the interfaces a platform
// registers to turn them into its own values.
using System.Drawing;

namespace MvvmCross.UI
{
    public enum MvxVisibility
    {
        Visible,
        Collapsed,
        Hidden
    }

    public interface IMvxNativeVisibility
    {
        object ToNative(MvxVisibility visibility);
    }

    public interface IMvxNativeColor
    {
        object ToNative(Color color);
    }
}
