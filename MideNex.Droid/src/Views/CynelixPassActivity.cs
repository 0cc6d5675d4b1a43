using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.Core.ViewModels;
using MideNex.Droid.Controls;
using MvvmCross.Binding.BindingContext;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The member's pass, one card at a time; the card's SVG is loaded into the web view whenever
    /// the current pass changes, the rest comes from the layout and its bindings.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CynelixPassActivity : BaseActivity<CynelixPassViewModel>
    {
        private CustomNoScrollWebView _passView;

        /// <summary>
        /// Used only as a binding target; no pass loads an empty page.
        /// </summary>
        public XDocument PassSvg
        {
            get { return null; }
            set { _passView.LoadDataWithBaseURL(null, value?.ToString() ?? string.Empty, "image/svg+xml", "UTF-8", null); }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_cynelix_pass);
            SetupToolbar(true);
            SetupStatusBar();

            _passView = FindViewById<CustomNoScrollWebView>(Resource.Id.passContainer);
            var bindingSet = this.CreateBindingSet<CynelixPassActivity, CynelixPassViewModel>();
            bindingSet.Bind(this).For(v => v.PassSvg).To(vm => vm.CurrentPass.Svg);
            bindingSet.Apply();
        }
    }
}
