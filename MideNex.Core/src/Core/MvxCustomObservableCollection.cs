using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MideNex.Core
{
    /// <summary>
    /// Observable collection that a list can ask for its next batch through
    /// ICustomIncrementalCollection; without a loader it has nothing more to load.
    /// </summary>
    public class MvxCustomObservableCollection<T> : MvxObservableCollection<T>, ICustomIncrementalCollection
    {
        private readonly Func<Task> _loadMoreItems;

        public MvxCustomObservableCollection(Func<Task> loadMoreItems = null)
        {
            _loadMoreItems = loadMoreItems;
        }

        public Task LoadMoreItemsByIdAsync()
        {
            return _loadMoreItems?.Invoke() ?? Task.CompletedTask;
        }
    }
}
