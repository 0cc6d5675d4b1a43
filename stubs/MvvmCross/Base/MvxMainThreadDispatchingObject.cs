// Stands in for MvvmCross (core): runs work "on the main thread"; off a phone there is no UI thread, so the
// action runs in place, and with maskExceptions an exception is written out instead of thrown.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public abstract class MvxMainThreadDispatchingObject
    {
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (maskExceptions)
            {
                Console.WriteLine($"[MvvmCross] Exception masked during main thread dispatch: {ex}");
            }
        }

        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            InvokeOnMainThread(action, maskExceptions);
            return Task.CompletedTask;
        }
    }
}
