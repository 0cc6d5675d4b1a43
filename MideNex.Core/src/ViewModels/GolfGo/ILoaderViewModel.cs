/*
 * Exposes a read-only MvxNotifyTask Loader and an information text string.
 */
using MvvmCross.ViewModels;
namespace MideNex.ViewModels.GolfGo
{
    public interface ILoaderViewModel
    {
        MvxNotifyTask Loader
        {
            get;
        }

        string InformationText { get; }
    }
}
