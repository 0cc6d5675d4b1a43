// Stands in for MvvmCross (core): value converters and the registry that finds them by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public static class MvxBindingConstant
    {
        public static readonly object UnsetValue = new object();
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => MvxBindingConstant.UnsetValue;

        /// <summary>
        /// Here ConvertBack gives UnsetValue; in MvvmCross this base method throws
        /// NotImplementedException.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => MvxBindingConstant.UnsetValue;
    }

    // A value of the wrong type gives UnsetValue.
    public abstract class MvxValueConverter<TFrom, TTo> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is TFrom || (value == null && default(TFrom) == null)
                ? Convert((TFrom)value, targetType, parameter, culture)
                : MvxBindingConstant.UnsetValue;

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value is TTo || (value == null && default(TTo) == null)
                ? ConvertBack((TTo)value, targetType, parameter, culture)
                : MvxBindingConstant.UnsetValue;

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string converterName);
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry, IMvxValueConverterLookup
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_converters) _converters[name] = converter;
        }

        public IMvxValueConverter Find(string converterName)
        {
            lock (_converters) return _converters.TryGetValue(converterName, out var converter) ? converter : null;
        }
    }

    public static class MvxValueConverterRegistryExtensions
    {
        // Registers every converter class of the assembly that has a parameterless constructor, under its
        // name without the "ValueConverter" or "Converter" ending.
        public static void AddOrOverwriteFrom(this IMvxValueConverterRegistry registry, Assembly assembly)
        {
            foreach (var type in assembly.CreatableTypes()
                         .Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var name = type.Name;
                foreach (var ending in new[] { "ValueConverter", "Converter" })
                {
                    if (!name.EndsWith(ending, StringComparison.Ordinal)) continue;
                    name = name.Substring(0, name.Length - ending.Length);
                    break;
                }
                registry.AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }
    }
}
