/*
 * Supplies the current environment used to filter attribute-driven service registration.
 */
namespace MideNex.Common
{
    public interface IAppEnvironmentProvider
    {
        AppEnvironment AppEnvironment { get; }
    }
}
