/*
 * Two-way MvvmCross target binding that mirrors a bound boolean onto a CustomSwitchDataRow's
 * CheckButton switch and reports the user's toggles back to the source. SubscribeToEvents hooks
 * the switch's CheckedChange event and records this in _subscribed. Dispose checks that flag, so
 * it only unhooks a handler that was actually attached.
 */
using System.Reflection;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace MideNex.Droid
{
    public class MvxCustomSwitchRowBinding : MvxPropertyInfoTargetBinding<CustomSwitchDataRow>
    {
        private bool _subscribed;
        
        public MvxCustomSwitchRowBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            SwitchCompat switchButton = View.CheckButton;
            
            if (switchButton == null)
            {
                return;
            }
            
            _subscribed = true;
            switchButton.CheckedChange += CompoundButtonOnCheckedChange;
        }

        protected override void SetValueImpl(object target, object value)
        {
            base.SetValueImpl(target, value);

            // The value is converted through its string form; text that does not parse as true or
            // false leaves temp false, which unchecks the switch.
            bool.TryParse(value.ToString(), out var temp);

            View.CheckButton.Checked = temp;
        }

        private void CompoundButtonOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
        {
            // Pushes the switch's current Checked state to the source, read from the view rather
            // than from the event args.
            FireValueChanged(View.CheckButton.Checked);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // The handler is removed only on explicit disposal, not on the finalizer path.
            if (!isDisposing)
            {
                return;
            }

            SwitchCompat switchButton = View.CheckButton;

            if (switchButton == null)
            {
                return;
            }
            
            if (!_subscribed)
            {
                return;
            }

            switchButton.CheckedChange -= CompoundButtonOnCheckedChange;
            _subscribed = false;
        }
    }
}
