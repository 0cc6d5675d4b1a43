// Stands in for MvvmCross (core): a root namespace Mvx (the Mvx.Plugin.Style plugin declares one) hides the
// class MvvmCross.Mvx, so "Mvx.IoCProvider.X" reaches this class instead; it forwards to the same container.
using System;
using MvvmCross.IoC;

namespace Mvx
{
    /// <summary>
    /// Only the members listed here can be called as Mvx.IoCProvider.X where this namespace hides
    /// the class, so any other container member, such as the Type-based RegisterType overloads,
    /// must be reached as MvvmCross.Mvx.IoCProvider.
    /// </summary>
    public static class IoCProvider
    {
        private static IMvxIoCProvider Container => MvvmCross.Mvx.IoCProvider;

        public static T Resolve<T>() where T : class => Container.Resolve<T>();
        public static object Resolve(Type type) => Container.Resolve(type);
        public static bool TryResolve<T>(out T resolved) where T : class => Container.TryResolve(out resolved);
        public static bool CanResolve<T>() where T : class => Container.CanResolve<T>();
        public static T IoCConstruct<T>() where T : class => Container.IoCConstruct<T>();
        public static void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => Container.RegisterType<TFrom, TTo>();
        public static void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class => Container.RegisterType(constructor);
        public static void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class => Container.RegisterSingleton(theObject);
        public static void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class => Container.RegisterSingleton(theConstructor);
        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Container.LazyConstructAndRegisterSingleton<TInterface, TType>();
        public static void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Container.LazyConstructAndRegisterSingleton(constructor);
        public static void CallbackWhenRegistered<T>(Action action) => Container.CallbackWhenRegistered<T>(action);
    }
}
