// Stands in for MvvmCross (core): one instance per interface, reachable through MvxSingleton<T>.Instance.
using System;
using System.Collections.Generic;

namespace MvvmCross.Base
{
    public abstract class MvxSingleton : IDisposable
    {
        private static readonly List<MvxSingleton> Singletons = new List<MvxSingleton>();

        protected MvxSingleton()
        {
            lock (Singletons) Singletons.Add(this);
        }

        public static void ClearAllSingletons()
        {
            lock (Singletons)
            {
                foreach (var singleton in Singletons.ToArray()) singleton.Dispose();
                Singletons.Clear();
            }
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    public abstract class MvxSingleton<TInterface> : MvxSingleton where TInterface : class
    {
        public static TInterface Instance { get; private set; }

        protected MvxSingleton()
        {
            if (Instance != null)
                throw new MvvmCross.Exceptions.MvxException("You cannot create more than one instance of MvxSingleton");
            Instance = this as TInterface;
        }

        protected override void Dispose(bool isDisposing)
        {
            // Instance is cleared only when it still refers to this object; MvvmCross clears it on
            // any disposing call.
            if (isDisposing && ReferenceEquals(Instance, this)) Instance = null;
            base.Dispose(isDisposing);
        }
    }
}
