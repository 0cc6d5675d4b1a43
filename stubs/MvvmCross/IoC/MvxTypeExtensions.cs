// Stands in for MvvmCross (core): registering the types of an assembly by the interfaces they implement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        // The types that can be built: not abstract, with a public instance constructor.
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => !t.IsAbstract && !t.IsInterface)
                .Where(t => t.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Any());
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        // Each interface resolves to a new instance of the class.
        public static void RegisterAsDynamic(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.RegisterType(serviceType, pair.ImplementationType);
        }

        // One instance of the class, built on the first resolve, shared by all its interfaces.
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var instance = MvxIoCProvider.Once(() => Mvx.IoCProvider.IoCConstruct(implementationType));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.RegisterSingleton(serviceType, instance);
            }
        }
    }
}
