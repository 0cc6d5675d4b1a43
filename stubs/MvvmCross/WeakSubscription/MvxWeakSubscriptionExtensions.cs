// Stands in for MvvmCross (core): weak event subscriptions. The source holds the handler only weakly, so the
// subscriber keeps it alive (e.g. in a field); disposing the subscription unhooks it.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace MvvmCross.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensions
    {
        public static IDisposable WeakSubscribe(this ICommand source, EventHandler<EventArgs> eventHandler)
        {
            // Only the delegate itself is held weakly, so a handler passed inline can be collected
            // and stop firing while its object still lives; MvvmCross holds the handler's target
            // object weakly instead.
            var weak = new WeakReference<EventHandler<EventArgs>>(eventHandler);
            EventHandler relay = null;
            relay = (sender, args) =>
            {
                if (weak.TryGetTarget(out var handler)) handler(sender, args);
                else source.CanExecuteChanged -= relay;
            };
            source.CanExecuteChanged += relay;
            return new Subscription(() => source.CanExecuteChanged -= relay);
        }

        public static IDisposable WeakSubscribe(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> eventHandler)
        {
            var weak = new WeakReference<EventHandler<PropertyChangedEventArgs>>(eventHandler);
            PropertyChangedEventHandler relay = null;
            relay = (sender, args) =>
            {
                if (weak.TryGetTarget(out var handler)) handler(sender, args);
                else source.PropertyChanged -= relay;
            };
            source.PropertyChanged += relay;
            return new Subscription(() => source.PropertyChanged -= relay);
        }

        private sealed class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe)
            {
                _unsubscribe = unsubscribe;
            }

            public void Dispose()
            {
                _unsubscribe?.Invoke();
                _unsubscribe = null;
            }
        }
    }
}
