/*
 * Android IUIHelpersPlugin implementation with an empty body, registered as the plugin singleton.
 */
namespace Way.Xam.Mvx.Plugin.UIHelpers.Droid {
    public class DroidUIHelpersPlugin : IUIHelpersPlugin {
    }
}
