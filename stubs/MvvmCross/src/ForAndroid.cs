// Stands in for MvvmCross (core): the binding members the Android layer uses (binding modes and builder, binding
// contexts and fluent binding sets, target bindings and their factory registry) and the view-to-view-model name mapping.
// A fluent binding copies the source value to the target now and whenever the source raises PropertyChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }

    /// <summary>Registers the binding services: the target binding factory registry and the value converter registry.</summary>
    public class MvxBindingBuilder
    {
        /// <summary>
        /// Only these three services are registered; the MvvmCross builder also registers the
        /// binder, the binding description parsers, the source binding factories and more.
        /// </summary>
        public virtual void DoRegistration()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(new MvxTargetBindingFactoryRegistry());
            var converters = new MvxValueConverterRegistry();
            Mvx.IoCProvider.RegisterSingleton<IMvxValueConverterLookup>(converters);
            Mvx.IoCProvider.RegisterSingleton<IMvxValueConverterRegistry>(converters);
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        event EventHandler DataContextChanged;
        void RegisterBinding(object target, IDisposable binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext, IDisposable
    {
        readonly List<IDisposable> _bindings = new List<IDisposable>();
        object _dataContext;

        public MvxBindingContext(object dataContext = null) { _dataContext = dataContext; }

        public event EventHandler DataContextChanged;

        /// <summary>A new data context rebinds the registered bindings to it.</summary>
        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value)) return;
                _dataContext = value;
                // Only fluent bindings made by this file follow the new data context, and any
                // other registered disposable keeps its old source; MvvmCross hands the new
                // context to every registered binding.
                foreach (var binding in _bindings.OfType<MvxFluentBinding>())
                    binding.Bind(value);
                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The target is dropped here; MvvmCross keeps it with the binding so that ClearBindings
        /// can remove the bindings of one target.
        /// </summary>
        public void RegisterBinding(object target, IDisposable binding) => _bindings.Add(binding);

        public void ClearAllBindings()
        {
            _bindings.ForEach(b => b.Dispose());
            _bindings.Clear();
        }

        public void Dispose() => ClearAllBindings();
    }

    public class MvxTaskBasedBindingContext : MvxBindingContext
    {
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner)
            where TOwner : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        readonly TOwner _owner;
        readonly List<MvxFluentBinding> _bindings = new List<MvxFluentBinding>();

        public MvxFluentBindingDescriptionSet(TOwner owner) { _owner = owner; }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(target);
            _bindings.Add(description.Binding);
            return description;
        }

        public MvxFluentBindingDescription<TOwner, TSource> Bind() => Bind(_owner);

        public void Apply()
        {
            foreach (var binding in _bindings)
            {
                binding.Bind(_owner.BindingContext?.DataContext);
                _owner.BindingContext?.RegisterBinding(binding.Target, binding);
            }
            _bindings.Clear();
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        internal MvxFluentBindingDescription(TTarget target) { Binding = new MvxFluentBinding(target); }
        internal MvxFluentBinding Binding { get; }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty) { Binding.TargetPath = MvxFluentBinding.PathOf(targetProperty); return this; }
        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName) { Binding.TargetPath = targetPropertyName; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) { Binding.SourcePath = MvxFluentBinding.PathOf(sourceProperty); return this; }
        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePath) { Binding.SourcePath = sourcePath; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> OneWay() { Binding.Mode = MvxBindingMode.OneWay; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() { Binding.Mode = MvxBindingMode.TwoWay; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> OneWayToSource() { Binding.Mode = MvxBindingMode.OneWayToSource; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Binding.Converter = converter;
            Binding.ConverterParameter = converterParameter;
            return this;
        }
    }

    /// <summary>One binding: source path (dotted) on the data context to a property of the target.</summary>
    internal class MvxFluentBinding : IDisposable
    {
        readonly List<(INotifyPropertyChanged source, PropertyChangedEventHandler handler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object _dataContext;

        public MvxFluentBinding(object target) { Target = target; }
        public object Target { get; }
        public string TargetPath { get; set; }
        public string SourcePath { get; set; }
        public MvxBindingMode Mode { get; set; }
        public IMvxValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        public static string PathOf(LambdaExpression expression)
        {
            var names = new List<string>();
            var body = expression.Body is UnaryExpression u ? u.Operand : expression.Body;
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return string.Join(".", names);
        }

        public void Bind(object dataContext)
        {
            Unsubscribe();
            _dataContext = dataContext;
            // Only OneWayToSource is told apart, and it copies nothing either way; Default, TwoWay
            // and OneTime all act as OneWay, so TwoWay never writes target changes back and
            // OneTime keeps following the source, unlike MvvmCross, where TwoWay writes back,
            // OneTime copies once and OneWayToSource copies the target into the source.
            if (Mode == MvxBindingMode.OneWayToSource || dataContext == null)
                return;
            Subscribe(dataContext, SourcePath ?? string.Empty);
            Update();
        }

        void Subscribe(object source, string path)
        {
            if (source == null || path.Length == 0) return;
            var first = path.Split('.')[0];
            if (source is INotifyPropertyChanged inpc)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == first)
                        Bind(_dataContext);
                };
                inpc.PropertyChanged += handler;
                _subscriptions.Add((inpc, handler));
            }
            var rest = path.Length > first.Length ? path.Substring(first.Length + 1) : string.Empty;
            Subscribe(source.GetType().GetProperty(first)?.GetValue(source), rest);
        }

        void Update()
        {
            // The target property is found by reflection alone, so factories in
            // IMvxTargetBindingFactoryRegistry are never used for fluent bindings; MvvmCross looks
            // the target name up in that registry first.
            var property = Target.GetType().GetProperty(TargetPath ?? string.Empty, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite) return;
            object value = _dataContext;
            foreach (var name in (SourcePath ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            // After any conversion, a value that is neither null nor of the property's type is
            // skipped without notice; MvvmCross first tries to convert it to the target type.
            if (Converter != null)
                value = Converter.Convert(value, property.PropertyType, ConverterParameter, System.Globalization.CultureInfo.CurrentUICulture);
            // As MvvmCross does, a target that throws is reported and the binding goes on.
            try { if (value == null || property.PropertyType.IsInstanceOfType(value)) property.SetValue(Target, value); }
            catch (TargetInvocationException e) { Console.WriteLine($"[MvvmCross] Problem seen during binding execution for {TargetPath}: {e.InnerException?.Message}"); }
        }

        void Unsubscribe()
        {
            foreach (var (source, handler) in _subscriptions) source.PropertyChanged -= handler;
            _subscriptions.Clear();
        }

        public void Dispose() => Unsubscribe();
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { Target = target; }
        protected object Target { get; }
        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
        public void SetValue(object value) => SetValueImpl(Target, value);
        protected abstract void SetValueImpl(object target, object value);
        public virtual void SubscribeToEvents() { }
        protected void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool isDisposing) { }
    }

    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        /// <summary>
        /// This adds nothing to MvxTargetBinding here, so SetValueImpl gets the value as given; in
        /// MvvmCross this class first converts the value to TargetType.
        /// </summary>
        protected MvxConvertingTargetBinding(object target) : base(target) { }
    }

    /// <summary>Binds a property of the target by reflection.</summary>
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target) { TargetPropertyInfo = targetPropertyInfo; }
        protected PropertyInfo TargetPropertyInfo { get; }
        public override Type TargetType => TargetPropertyInfo.PropertyType;
        protected override void SetValueImpl(object target, object value) => TargetPropertyInfo.SetValue(target, value);
    }

    public class MvxPropertyInfoTargetBinding<TView> : MvxPropertyInfoTargetBinding where TView : class
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo) { }
        protected TView View => Target as TView;
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterFactory(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory);
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly List<(Type type, string name, Func<object, IMvxTargetBinding> factory)> _factories = new List<(Type, string, Func<object, IMvxTargetBinding>)>();

        public void RegisterFactory(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory) => _factories.Insert(0, (targetType, targetName, factory));

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            var match = _factories.FirstOrDefault(f => f.name == targetName && f.type.IsInstanceOfType(target));
            binding = match.factory?.Invoke(target);
            return binding != null;
        }
    }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
            => registry.RegisterFactory(typeof(TView), customName, target => creator((TView)target));

        public static void RegisterPropertyInfoBindingFactory(this IMvxTargetBindingFactoryRegistry registry, Type bindingType, Type targetType, string targetName)
            => registry.RegisterFactory(targetType, targetName, target => (IMvxTargetBinding)Activator.CreateInstance(bindingType, target, targetType.GetProperty(targetName)));
    }
}

namespace MvvmCross.ViewModels
{
    public interface IMvxNameMapping
    {
        string Map(string inputName);
    }

    /// <summary>Maps a view name to its view model name: "LoginView" / "LoginActivity" to "LoginViewModel".</summary>
    public class MvxPostfixAwareViewToViewModelNameMapping : IMvxNameMapping
    {
        readonly string[] _postfixes;
        public MvxPostfixAwareViewToViewModelNameMapping(params string[] postfixes) { _postfixes = postfixes; }
        public string Map(string inputName)
        {
            foreach (var postfix in _postfixes.Where(p => inputName.EndsWith(p, StringComparison.Ordinal)))
                return inputName.Substring(0, inputName.Length - postfix.Length) + "ViewModel";
            return inputName + "ViewModel";
        }
    }
}
