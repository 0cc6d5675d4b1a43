/*
 * Loads further items asynchronously; the call takes no page or offset argument.
 */
using System.Threading.Tasks;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Notification;
using MvvmCross.ViewModels;
namespace MideNex
{
    public interface ICustomIncrementalCollection
    {
        Task LoadMoreItemsByIdAsync();
    }
}
