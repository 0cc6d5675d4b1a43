// Stands in for MvvmCross (core): the view presenter that navigation hands its requests to, a base for
// presenters (presentation hint handlers), and the page presentation hint.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
        void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint;
    }

    public abstract class MvxViewPresenter : IMvxViewPresenter
    {
        private readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _hintHandlers =
            new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();

        public abstract Task<bool> Show(MvxViewModelRequest request);

        public abstract Task<bool> Close(IMvxViewModel viewModel);

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint) => HandlePresentationChange(hint);

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
            => _hintHandlers[typeof(THint)] = hint => action((THint)hint);

        // Runs the handler added for the hint's type (or a base type); false when there is none.
        protected Task<bool> HandlePresentationChange(MvxPresentationHint hint)
        {
            for (var type = hint.GetType(); type != null; type = type.BaseType)
                if (_hintHandlers.TryGetValue(type, out var handler))
                    return handler(hint);
            return Task.FromResult(false);
        }
    }
}

namespace MvvmCross.Presenters.Hints
{
    public class MvxPagePresentationHint : MvxPresentationHint
    {
        public MvxPagePresentationHint(Type viewModel)
        {
            ViewModel = viewModel;
        }

        public Type ViewModel { get; set; }
    }
}

namespace MvvmCross.Presenters.Attributes
{
    // Base of the attributes that tell a presenter how to show a view.
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        public Type ViewType { get; set; }
        public Type ViewModelType { get; set; }
    }
}
