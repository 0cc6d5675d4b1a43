namespace Fenmenix.Plugin.Helpers.NetworkConnection
{
    /// <summary>
    /// MideNex.Shared imports this namespace (App, HttpClientFactory) but uses none of its types;
    /// this keeps the namespace present in the assembly.
    /// </summary>
    internal static class NetworkConnectionNamespace
    {
    }
}
