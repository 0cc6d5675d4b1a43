/*
 * Wires infinite scrolling onto a list. A scroll listener raises a load-more event, and the
 * handler reads the current fetch task and runs the fetch command only when no fetch is running.
 * One overload listens on an enclosing NestedScrollView, for lists placed inside one, and returns
 * the listener. The other listens on the RecyclerView itself.
 */
using System;
using System.Windows.Input;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using MideNex.Droid.Controls;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;

namespace MideNex.Droid.Helpers
{
    public static class MvxRecyclerViewExtensions
    {
        public static NestedScrollListener AddOnScrollFetchItemsListener(this NestedScrollView content, MvxRecyclerView recyclerView, LinearLayoutManager linearLayoutManager, Func<MvxNotifyTask> fetchItemsTaskCompletionFunc, Func<ICommand> fetchItemsCommandFunc)
        {
            var listener = new NestedScrollListener(linearLayoutManager, recyclerView);
            listener.LoadMoreEvent += (sender, e) =>
            {
                // The task is read through a delegate when the event fires, so the latest fetch is
                // checked. A null or finished task allows a new fetch, and a running one blocks
                // overlapping fetches from repeated scroll events.
                var task = fetchItemsTaskCompletionFunc();
                if (task == null || !task.IsNotCompleted)
                {
                    fetchItemsCommandFunc().Execute(null);
                }
            };
            // SetOnScrollChangeListener replaces any listener the NestedScrollView already had.
            content.SetOnScrollChangeListener(listener);
            return listener;
        }

        public static void RemoveScrollFetchItemsListener(this NestedScrollView content, NestedScrollListener listener)
        {
        }


        public static void AddOnScrollFetchItemsListener(this MvxRecyclerView recyclerView,
                                                             LinearLayoutManager                                 linearLayoutManager,
                                                             Func<MvxNotifyTask>  fetchItemsTaskCompletionFunc,
                                                             Func<ICommand>       fetchItemsCommandFunc)
        {
            var listener = new RecyclerViewOnScrollListener(linearLayoutManager);
            listener.LoadMoreEvent += (sender, e) =>
            {
                // Same guard as above: a null or completed task lets the fetch command run.
                var task = fetchItemsTaskCompletionFunc();
                if(task == null || !task.IsNotCompleted)
                {
                    fetchItemsCommandFunc().Execute(null);
                }
            };
            // AddOnScrollListener adds rather than replaces, so calling this twice on one
            // RecyclerView attaches two listeners and two fetch attempts per scroll.
            recyclerView.AddOnScrollListener(listener);
        }
    }
}
