// Stands in for MvvmCross (core): synchronous commands, with or without a parameter.
using System;
using System.Globalization;
using System.Windows.Input;
using MvvmCross.Base;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    public abstract class MvxCommandBase : MvxMainThreadDispatchingObject
    {
        /// <summary>
        /// Handlers are held by a plain event, so strongly; MvvmCross by default holds them through
        /// a weak-reference command helper.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => InvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));

        // A bound argument arrives as an object: taken as is when it already is a T, else converted (text to
        // numbers, enums, ...).
        protected static T ToParameter<T>(object parameter)
        {
            if (parameter == null) return default;
            if (parameter is T typed) return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum) return (T)Enum.Parse(type, parameter.ToString(), true);
            return (T)Convert.ChangeType(parameter, type, CultureInfo.InvariantCulture);
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public bool CanExecute() => CanExecute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) _execute();
        }

        public void Execute() => Execute(null);
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => CanExecute(ToParameter<T>(parameter));

        public bool CanExecute() => CanExecute(null);

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => Execute(ToParameter<T>(parameter));

        public void Execute() => Execute(null);

        public void Execute(T parameter)
        {
            if (CanExecute(parameter)) _execute(parameter);
        }
    }
}
