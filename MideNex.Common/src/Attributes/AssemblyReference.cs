/*
 * Registers the creatable classes of the assembly holding the concrete subclass under each
 * interface they implement, keeping only those whose attribute matches the given platform and the
 * current environment.
 */
using MvvmCross;
using MvvmCross.IoC;
using System.Linq;
using System.Reflection;
using MvvmCross.Exceptions;

namespace MideNex.Common.Attributes
{
    public abstract class AssemblyReference
    {
        public void RegisterServicesForAssembly(IoCPlatform platform)
        {
            // The environment provider must already be registered in the container before this
            // runs.
            var appEnvironment = Mvx.IoCProvider.Resolve<IAppEnvironmentProvider>().AppEnvironment;

            var availableTypes = GetType()
                .GetTypeInfo()
                .Assembly
                .CreatableTypes()
                .ToList();

            availableTypes
                .WithPlatformAttribute<RegisterInterfaceAsDynamicAttribute>(platform, appEnvironment)
                .AsInterfaces()
                .RegisterAsDynamic();

            availableTypes
                .WithPlatformAttribute<RegisterInterfaceAsLazySingletonAttribute>(platform, appEnvironment)
                .AsInterfaces()
                .RegisterAsLazySingleton();
        }
    }
}
