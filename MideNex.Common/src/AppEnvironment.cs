/*
 * Environments matched by registration attributes; All on an attribute matches any.
 */
namespace MideNex.Common
{
    public enum AppEnvironment
    {
        Development,
        Acceptance,
        Production,
        All
    }
}
