// Stands in for the MvvmCross Messenger plugin: publish/subscribe of messages by type. A weak subscription
// lives as long as its token is referenced; disposing the token ends it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    public enum MvxReference
    {
        Weak,
        Strong
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;
        private readonly object _keepAlive;

        internal MvxSubscriptionToken(Guid id, Action unsubscribe, object keepAlive)
        {
            Id = id;
            _unsubscribe = unsubscribe;
            _keepAlive = keepAlive;
        }

        public Guid Id { get; }

        public void Dispose() => _unsubscribe();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, Func<Action<object>>>> _subscriptions =
            new Dictionary<Type, Dictionary<Guid, Func<Action<object>>>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak)
            where TMessage : MvxMessage
        {
            Action<object> deliver = message => deliveryAction((TMessage)message);
            var id = Guid.NewGuid();
            var target = reference == MvxReference.Strong ? Strong(deliver) : Weak(deliver);
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                    _subscriptions[typeof(TMessage)] = byId = new Dictionary<Guid, Func<Action<object>>>();
                byId[id] = target;
            }
            return new MvxSubscriptionToken(id, () => Remove(typeof(TMessage), id), deliver);
        }

        private static Func<Action<object>> Strong(Action<object> deliver) => () => deliver;

        private static Func<Action<object>> Weak(Action<object> deliver)
        {
            var weak = new WeakReference<Action<object>>(deliver);
            return () => weak.TryGetTarget(out var alive) ? alive : null;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage
            => Remove(typeof(TMessage), subscriptionId.Id);

        private void Remove(Type messageType, Guid id)
        {
            lock (_subscriptions)
                if (_subscriptions.TryGetValue(messageType, out var byId)) byId.Remove(id);
        }

        // Delivered to the subscribers of the message's type and of the types it derives from; subscriptions
        // whose receiver is gone are dropped.
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            var deliveries = new List<Action<object>>();
            lock (_subscriptions)
            {
                // Base types match here too; MvvmCross delivers only to subscribers of the exact
                // type the message is published as.
                foreach (var entry in _subscriptions.Where(s => s.Key.IsInstanceOfType(message)))
                    foreach (var subscription in entry.Value.ToList())
                    {
                        var deliver = subscription.Value();
                        if (deliver == null) entry.Value.Remove(subscription.Key);
                        else deliveries.Add(deliver);
                    }
            }
            deliveries.ForEach(deliver => deliver(message));
        }
    }

    [MvxPlugin]
    public class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
    }
}
