// Stands in for MvvmCross's Android binding: the Android binding context and BindingInflate, the Android target binding
// base, MvxGridView, the Android binding builder, and the colour plugin's native colour.
using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding
{
    /// <summary>
    /// Adds nothing to MvxBindingBuilder in this stub, unlike MvvmCross, whose Android builder
    /// registers the Android view target bindings and value converters.
    /// </summary>
    public class MvxAndroidBindingBuilder : MvxBindingBuilder
    {
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        LayoutInflater LayoutInflater { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        readonly object _owner;

        public MvxAndroidBindingContext(object owner, object dataContext = null) : base(dataContext)
        {
            _owner = owner;
        }

        Context Context => _owner as Context ?? (_owner as Fragment)?.Activity ?? global::Android.App.Application.Context;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        /// <summary>Inflates the layout; its views are found (and made) on lookup, the layout's own bindings are not read.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup) => LayoutInflater.Inflate(resourceId, viewGroup);
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => owner.BindingContext is IMvxAndroidBindingContext context
                ? context.BindingInflate(resourceId, viewGroup)
                : LayoutInflater.From(owner as Context ?? (owner as Fragment)?.Activity).Inflate(resourceId, viewGroup);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxGridView : global::Android.Widget.GridView
    {
        public MvxGridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// These are plain properties in this stub: the items reach no adapter and clicks never run
        /// the command, unlike MvvmCross's MvxGridView.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public ICommand ItemClick { get; set; }
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public static class MvxAndroidColorExtensions
    {
        public static global::Android.Graphics.Color ToNativeColor(this System.Drawing.Color color)
            => new global::Android.Graphics.Color(color.R, color.G, color.B, color.A);
    }
}
