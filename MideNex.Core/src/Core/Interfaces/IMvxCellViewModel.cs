/*
 * Cell view model over a T item; Prepare takes the item and an isMyItem flag.
 */
using MideNex.Shared.Models.Notification;
using MvvmCross.ViewModels;
namespace MideNex.Core.Interfaces
{
    public interface IMvxCellViewModel<T>: IMvxViewModel
    {
        T CellModel { get; set; }

        IMvxCellViewModel<T> Prepare(T item, bool isMyItem);
    }
}
