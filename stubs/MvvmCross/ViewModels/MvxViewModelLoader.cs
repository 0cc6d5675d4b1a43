// Stands in for MvvmCross (core): builds a view model for a request (through the IoC, or the instance the
// request carries) and runs its lifecycle: Prepare(), Prepare(param), then Initialize as a notify task.
using MvvmCross.Exceptions;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
        IMvxViewModel<TParameter> LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        /// <summary>
        /// savedState is ignored in this stub, unlike MvvmCross, which passes a non-null saved
        /// state to the view model's ReloadState before starting it.
        /// </summary>
        public virtual IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            var viewModel = Create(request);
            viewModel.Prepare();
            viewModel.InitializeTask = MvxNotifyTask.Create(() => viewModel.Initialize());
            return viewModel;
        }

        public virtual IMvxViewModel<TParameter> LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState)
        {
            if (!(Create(request) is IMvxViewModel<TParameter> viewModel))
                throw new MvxException($"{request.ViewModelType.Name} does not take a parameter of type {typeof(TParameter).Name}");
            viewModel.Prepare();
            viewModel.Prepare(param);
            viewModel.InitializeTask = MvxNotifyTask.Create(() => viewModel.Initialize());
            return viewModel;
        }

        protected virtual IMvxViewModel Create(MvxViewModelRequest request)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;
            return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
        }
    }
}
