// Stands in for MvvmCross (core): the IoC container. Registrations by type (a new instance per resolve),
// singletons (an instance, or a factory run on first resolve), constructor injection (the public constructor
// with the fewest parameters, each parameter resolved from the container) and property injection as the
// options say.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;
using MvvmCross.Exceptions;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Resolution has no circular-reference detection: a constructor chain that leads back to its
    /// own type recurses until the stack overflows, where MvvmCross, with its default options,
    /// throws MvxIoCResolveException.
    /// </summary>
    public class MvxIoCProvider : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        private static readonly object InitLock = new object();
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, List<Action>> _callbacks = new Dictionary<Type, List<Action>>();
        private IMvxIocOptions _options;
        private IMvxPropertyInjector _propertyInjector;

        private MvxIoCProvider(IMvxIocOptions options)
        {
            SetOptions(options);
        }

        // Creates the container once; a later call with options applies them to the existing container.
        public static IMvxIoCProvider Initialize(IMvxIocOptions options = null)
        {
            lock (InitLock)
            {
                if (Instance is MvxIoCProvider existing)
                {
                    // Options given to an already created container are applied here; MvvmCross
                    // returns the existing instance and ignores them.
                    if (options != null) existing.SetOptions(options);
                    return existing;
                }
                return new MvxIoCProvider(options);
            }
        }

        private void SetOptions(IMvxIocOptions options)
        {
            _options = options ?? new MvxIocOptions();
            _propertyInjector = _options.PropertyInjectorType == null
                ? null
                : (IMvxPropertyInjector)Activator.CreateInstance(_options.PropertyInjectorType);
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock) return _resolvers.ContainsKey(type);
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryGetResolver(type, out var resolver))
                throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}");
            return resolver();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            resolved = null;
            if (!TryGetResolver(type, out var resolver)) return false;
            resolved = resolver();
            return true;
        }

        private bool TryGetResolver(Type type, out Func<object> resolver)
        {
            lock (_lock) return _resolvers.TryGetValue(type, out resolver);
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                .OrderBy(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
                throw new MvxIoCResolveException($"Failed to find constructor for type {type.FullName}");

            var arguments = new List<object>();
            foreach (var parameter in constructor.GetParameters())
            {
                if (TryResolve(parameter.ParameterType, out var argument))
                    arguments.Add(argument);
                else if (parameter.IsOptional)
                    arguments.Add(parameter.DefaultValue);
                else
                    throw new MvxIoCResolveException(
                        $"Failed to resolve parameter {parameter.Name} of type {parameter.ParameterType.Name} when creating {type.FullName}");
            }

            object instance;
            try
            {
                instance = constructor.Invoke(arguments.ToArray());
            }
            catch (TargetInvocationException ex)
            {
                throw new MvxIoCResolveException(ex.InnerException ?? ex, $"Failed to construct {type.Name}");
            }

            _propertyInjector?.Inject(instance, _options.PropertyInjectorOptions);
            return instance;
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => RegisterType(typeof(TInterface), () => constructor());

        public void RegisterType(Type t, Func<object> constructor) => SetResolver(t, constructor);

        public void RegisterType(Type tFrom, Type tTo) => SetResolver(tFrom, () => IoCConstruct(tTo));

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => RegisterSingleton(typeof(TInterface), (object)theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
            => RegisterSingleton(typeof(TInterface), () => theConstructor());

        public void RegisterSingleton(Type tInterface, object theObject) => SetResolver(tInterface, () => theObject);

        public void RegisterSingleton(Type tInterface, Func<object> theConstructor)
            => SetResolver(tInterface, Once(theConstructor));

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>(IoCConstruct<TType>());

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => RegisterSingleton(constructor);

        public void CallbackWhenRegistered<T>(Action action) => CallbackWhenRegistered(typeof(T), action);

        public void CallbackWhenRegistered(Type type, Action action)
        {
            lock (_lock)
            {
                if (!_resolvers.ContainsKey(type))
                {
                    if (!_callbacks.TryGetValue(type, out var list)) _callbacks[type] = list = new List<Action>();
                    list.Add(action);
                    return;
                }
            }
            action();
        }

        // A factory that runs once, on the first resolve; a failed run is tried again on the next resolve.
        internal static Func<object> Once(Func<object> constructor)
        {
            var gate = new object();
            object instance = null;
            return () =>
            {
                lock (gate) return instance ??= constructor();
            };
        }

        private void SetResolver(Type type, Func<object> resolver)
        {
            List<Action> callbacks;
            lock (_lock)
            {
                _resolvers[type] = resolver;
                if (_callbacks.TryGetValue(type, out callbacks)) _callbacks.Remove(type);
            }
            callbacks?.ForEach(callback => callback());
        }
    }
}
