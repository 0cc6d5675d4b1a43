// Stands in for MvvmCross (core): a task whose completion is announced through property changes; a fault is
// handed to onException (or written out) instead of being thrown.
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public sealed class MvxNotifyTask : INotifyPropertyChanged
    {
        private readonly Action<Exception> _onException;

        private MvxNotifyTask(Task task, Action<Exception> onException)
        {
            _onException = onException;
            Task = task;
            TaskCompleted = task.IsCompleted ? Observe(task) : WatchTaskAsync(task);
        }

        public static MvxNotifyTask Create(Task task, Action<Exception> onException = null) => new MvxNotifyTask(task, onException);

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
            => Create(asyncAction(), onException);

        public event PropertyChangedEventHandler PropertyChanged;

        public Task Task { get; }
        public Task TaskCompleted { get; }
        public TaskStatus Status => Task.Status;
        public bool IsCompleted => Task.IsCompleted;
        public bool IsNotCompleted => !Task.IsCompleted;
        public bool IsSuccessfullyCompleted => Task.Status == TaskStatus.RanToCompletion;
        public bool IsCanceled => Task.IsCanceled;
        public bool IsFaulted => Task.IsFaulted;
        public AggregateException Exception => Task.Exception;
        public Exception InnerException => Exception?.InnerException;
        public string ErrorMessage => InnerException?.Message;

        private Task Observe(Task task)
        {
            if (task.IsFaulted) Report(task.Exception?.InnerException);
            return Task.CompletedTask;
        }

        private async Task WatchTaskAsync(Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Report(ex);
            }

            var handler = PropertyChanged;
            if (handler == null) return;
            foreach (var name in new[] { nameof(Status), nameof(IsCompleted), nameof(IsNotCompleted) })
                handler(this, new PropertyChangedEventArgs(name));
            if (task.IsCanceled)
                handler(this, new PropertyChangedEventArgs(nameof(IsCanceled)));
            else if (task.IsFaulted)
                foreach (var name in new[] { nameof(IsFaulted), nameof(Exception), nameof(InnerException), nameof(ErrorMessage) })
                    handler(this, new PropertyChangedEventArgs(name));
            else
                handler(this, new PropertyChangedEventArgs(nameof(IsSuccessfullyCompleted)));
        }

        private void Report(Exception ex)
        {
            if (ex == null || ex is OperationCanceledException) return;
            if (_onException != null) _onException(ex);
            else Console.WriteLine($"[MvvmCross] MvxNotifyTask faulted: {ex}");
        }
    }
}
