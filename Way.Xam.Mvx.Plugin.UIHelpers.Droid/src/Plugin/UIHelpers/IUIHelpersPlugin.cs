namespace Way.Xam.Mvx.Plugin.UIHelpers
{
    /// <summary>
    /// The UI helpers plugin as registered in the container; the Android plugin adds no members.
    /// </summary>
    public interface IUIHelpersPlugin
    {
    }
}
