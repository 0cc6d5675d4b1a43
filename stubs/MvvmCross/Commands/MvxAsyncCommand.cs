// Stands in for MvvmCross (core): asynchronous commands. Unless concurrent executions are allowed, a command
// cannot execute while a run is still going; Cancel cancels the token of the running executions.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
        void Cancel();
        bool IsRunning { get; }
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
        void Cancel();
        bool IsRunning { get; }
    }

    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly object _gate = new object();
        private readonly bool _allowConcurrentExecutions;
        private int _running;
        private CancellationTokenSource _cancellation;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected CancellationToken CancelToken => _cancellation?.Token ?? CancellationToken.None;

        public bool IsRunning => _running > 0;

        public bool CanExecute(object parameter) => (_allowConcurrentExecutions || !IsRunning) && CanExecuteImpl(parameter);

        public bool CanExecute() => CanExecute(null);

        public void Cancel()
        {
            lock (_gate) _cancellation?.Cancel();
        }

        public async void Execute(object parameter) => await ExecuteAsync(parameter, true).ConfigureAwait(false);

        public void Execute() => Execute(null);

        protected async Task ExecuteAsync(object parameter, bool hideCanceledException)
        {
            if (!CanExecuteImpl(parameter)) return;
            lock (_gate)
            {
                if (_running > 0 && !_allowConcurrentExecutions) return;
                if (_running++ == 0) _cancellation = new CancellationTokenSource();
            }
            RaiseCanExecuteChanged();
            try
            {
                await ExecuteAsyncImpl(parameter).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (hideCanceledException)
            {
            }
            finally
            {
                lock (_gate)
                {
                    if (--_running == 0) _cancellation = null;
                }
                RaiseCanExecuteChanged();
            }
        }

        protected abstract bool CanExecuteImpl(object parameter);
        protected abstract Task ExecuteAsyncImpl(object parameter);
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// Only Func&lt;Task&gt; delegates are accepted and none is handed CancelToken; MvvmCross
        /// also has constructors taking a Func&lt;CancellationToken, Task&gt;, whose token Cancel
        /// cancels.
        /// </summary>
        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public Task ExecuteAsync(object parameter = null) => ExecuteAsync(parameter, false);

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute();

        protected override Task ExecuteAsyncImpl(object parameter) => _execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxCommand, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public Task ExecuteAsync(T parameter) => ExecuteAsync(parameter, false);

        public Task ExecuteAsync(object parameter = null) => ExecuteAsync(parameter, false);

        public void Execute(T parameter) => Execute((object)parameter);

        public bool CanExecute(T parameter) => CanExecute((object)parameter);

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute(ToParameter<T>(parameter));

        protected override Task ExecuteAsyncImpl(object parameter) => _execute(ToParameter<T>(parameter));
    }
}
