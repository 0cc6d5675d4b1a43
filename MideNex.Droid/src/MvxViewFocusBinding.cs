/*
 * Binds an ICommand to an Android view so that the command runs when the view is clicked or gains
 * focus. The view's Enabled state follows the command's CanExecute. A new command value replaces
 * the weak CanExecuteChanged subscription. Disposing the binding unhooks the view events and drops
 * the subscription.
 */
using System;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.WeakSubscription;

namespace MideNex.Droid
{
    public class MvxViewFocusBinding : MvxAndroidTargetBinding
    {
        private ICommand _command;
        private IDisposable _canExecuteSubscription;
        /// <summary>
        /// Held in a field so each WeakSubscribe call gets the same delegate instance, which lives
        /// as long as the binding.
        /// </summary>
        private readonly EventHandler<EventArgs> _canExecuteEventHandler;

        protected View View => (View)Target;

        public MvxViewFocusBinding(View view)
            : base(view)
        {
            _canExecuteEventHandler = OnCanExecuteChanged;
            view.FocusChange += ViewOnFocus;
            view.Click += ViewOnClick;
        }

        void ViewOnFocus(object sender, View.FocusChangeEventArgs args)
        {
            // FocusChange fires on both gaining and losing focus, and only gaining focus should
            // run the command.
            if (!View.HasFocus)
                return;
            CheckCommand();
        }

        void ViewOnClick(object sender, EventArgs args)
        {
            CheckCommand();
        }

        /// <summary>
        /// The command runs only when it is set and CanExecute(null) returns true. Both focus and
        /// click use this same path.
        /// </summary>
        void CheckCommand()
        {
            if (_command == null)
                return;

            if (!_command.CanExecute(null))
                return;

            _command.Execute(null);
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The old subscription is disposed first so a previously bound command can no longer
            // change this view's enabled state.
            if (_canExecuteSubscription != null)
            {
                _canExecuteSubscription.Dispose();
                _canExecuteSubscription = null;
            }

            _command = value as ICommand;
            if (_command != null)
            {
                _canExecuteSubscription = _command.WeakSubscribe(_canExecuteEventHandler);
            }

            RefreshEnabledState();
        }

        private void RefreshEnabledState()
        {
            var view = View;
            if (view == null)
                return;

            // With no command bound, the view is disabled.
            bool enabled = false;
            if (_command != null)
                enabled = _command.CanExecute(null);

            view.Enabled = enabled;
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            RefreshEnabledState();
        }

        public override MvxBindingMode DefaultMode
        {
            get
            {
                // Values only flow from the view model to the view.
                return MvxBindingMode.OneWay;
            }
        }

        public override Type TargetType
        {
            get { return typeof(ICommand); }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                var view = View;
                if (view != null)
                {
                    view.FocusChange -= ViewOnFocus;
                    view.Click -= ViewOnClick;
                }

                if (_canExecuteSubscription != null)
                {
                    _canExecuteSubscription.Dispose();
                    _canExecuteSubscription = null;
                }
            }

            base.Dispose(isDisposing);
        }
    }
}
