// Stands in for MvvmCross (core): the IoC options and the property injector ([MvxInject] properties).
using System;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public interface IMvxIocOptions
    {
        Type PropertyInjectorType { get; }
        IMvxPropertyInjectorOptions PropertyInjectorOptions { get; }
    }

    /// <summary>
    /// Only the property injector settings exist here; the MvvmCross options also hold switches for
    /// detecting circular references, on by default.
    /// </summary>
    public class MvxIocOptions : IMvxIocOptions
    {
        public Type PropertyInjectorType { get; set; } = typeof(MvxPropertyInjector);
        public IMvxPropertyInjectorOptions PropertyInjectorOptions { get; set; } = new MvxPropertyInjectorOptions();
    }

    public enum MvxPropertyInjection
    {
        None,
        MvxInjectInterfaceProperties,
        AllInterfaceProperties
    }

    public interface IMvxPropertyInjectorOptions
    {
        MvxPropertyInjection InjectIntoProperties { get; }
        bool ThrowIfPropertyInjectionFails { get; }
    }

    public class MvxPropertyInjectorOptions : IMvxPropertyInjectorOptions
    {
        public MvxPropertyInjection InjectIntoProperties { get; set; } = MvxPropertyInjection.None;
        public bool ThrowIfPropertyInjectionFails { get; set; }

        public static IMvxPropertyInjectorOptions MvxInject =>
            new MvxPropertyInjectorOptions { InjectIntoProperties = MvxPropertyInjection.MvxInjectInterfaceProperties };

        public static IMvxPropertyInjectorOptions All =>
            new MvxPropertyInjectorOptions { InjectIntoProperties = MvxPropertyInjection.AllInterfaceProperties };
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MvxInjectAttribute : Attribute
    {
    }

    public interface IMvxPropertyInjector
    {
        void Inject(object target, IMvxPropertyInjectorOptions options = null);
    }

    // Sets the public settable properties of interface type (with MvxInject: only those marked [MvxInject])
    // to what the container resolves; a type the container cannot resolve is skipped unless the options say throw.
    public class MvxPropertyInjector : IMvxPropertyInjector
    {
        public virtual void Inject(object target, IMvxPropertyInjectorOptions options = null)
        {
            options ??= new MvxPropertyInjectorOptions();
            if (options.InjectIntoProperties == MvxPropertyInjection.None) return;

            var properties = target.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .Where(p => p.PropertyType.IsInterface && p.CanWrite && p.SetMethod != null && p.SetMethod.IsPublic)
                .Where(p => options.InjectIntoProperties == MvxPropertyInjection.AllInterfaceProperties
                            || p.GetCustomAttributes(typeof(MvxInjectAttribute), true).Any());

            foreach (var property in properties)
            {
                if (Mvx.IoCProvider.TryResolve(property.PropertyType, out var value))
                    property.SetValue(target, value);
                else if (options.ThrowIfPropertyInjectionFails)
                    throw new Exceptions.MvxIoCResolveException(
                        $"IoC property injection failed for {property.Name} on {target.GetType().Name}");
            }
        }
    }
}
