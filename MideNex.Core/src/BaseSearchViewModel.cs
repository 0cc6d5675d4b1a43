/*
 * Shared search logic: typing into SearchText is throttled and then runs PerformSearch.
 * PerformSearch cancels the previous run, checks the term length, and either calls the subclass
 * Search or, for an empty term, LoadRecentItems. Results land in Items or RecentItems, whose
 * setters keep ShowContent and the Has flags in step, while InformationText carries the hint,
 * progress, empty or error message. The text listener is attached in ViewAppearing and removed in
 * ViewDisappearing, so searches from typing only start while the view is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex
{
    public abstract class BaseSearchViewModel<TItem>
        : BaseLoadingViewModel
    {
        /// <summary>
        /// Token sources for the current search and the current recent-items load; each
        /// PerformSearch cancels both and creates new ones, so a slower earlier run sees its token
        /// cancelled.
        /// </summary>
        private CancellationTokenSource cts;
        private CancellationTokenSource ctsRecents;
        private IDisposable SearchDescription;         
        private Subject<string> _searchListener;        
        private string _searchText;
        private string _hintText;

        /// <summary>
        /// Terms shorter than this, but not empty, are never sent to Search.
        /// </summary>
        protected int _minimumCharacters = 3;                

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            PropertyChanged += BaseSearchViewModel_PropertyChanged;
            // Runs on each appearance with the current text, so an empty box loads recent items
            // straight away.
            MvxNotifyTask.Create(PerformSearch(_searchText));      
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            this.PropertyChanged -= BaseSearchViewModel_PropertyChanged;
            if (SearchDescription != null)
            {
                SearchDescription.Dispose();
            }
        }

        public BaseSearchViewModel()
        {
            ShowLoadingIndicator = false;
            ShowContent = false;
            InformationText = "";
            
            cts = new CancellationTokenSource();
            ctsRecents = new CancellationTokenSource();

            SelectItemCommand = new MvxCommand<TItem>(ItemSelected, CanSelectItem);
            ClearSearchCommand = new MvxCommand(async () => await SearchCleared());
            
            _searchListener = new Subject<string>();
            // Throttle waits until no new text has arrived for one second, so quickly typing "abc"
            // gives one search. The pushed value is ignored; the field is read when the timer
            // fires, which gives the latest text.
            _searchListener.Throttle(TimeSpan.FromSeconds(1)).Subscribe(x => { MvxNotifyTask.Create(PerformSearch(_searchText)); });
        }

        void BaseSearchViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchText")
            {
                // Only SearchText changes feed the throttle; other property changes on this view
                // model are ignored.
                _searchListener.OnNext(_searchText);
            }
        }

        protected abstract Task Search(string searchTerm, CancellationToken token);

        protected abstract void ItemSelected(TItem item);

        protected bool CanSelectItem(TItem item)
        {
            // Refuses the default value: null for reference types, or the zero value for value
            // types, so for int an item 0 cannot be selected.
            return !EqualityComparer<TItem>.Default.Equals(item, default(TItem));
        }

        public virtual string SearchText
        {
            get { return _searchText; }
            set
            {
                SetProperty(ref _searchText, value);
            }
        }

        protected virtual async Task PerformSearch(string searchTerm)
        {
            if (cts != null)
            {
                cts.Cancel();
            }

            if (ctsRecents != null)
            {
                ctsRecents.Cancel();
            }

            // Assigning an empty list runs the RecentItems setter but leaves Items alone, since
            // only a non-empty list is copied over.
            RecentItems = new List<TItem>();
            
            InformationText = string.Empty;

            cts = new CancellationTokenSource();
            ctsRecents = new CancellationTokenSource();

            // Example: "ab" has length 2, below 3, so the list is cleared and the hint shown
            // without calling the service; null or empty text skips this branch.
            if (!string.IsNullOrEmpty(SearchText) && SearchText.Length < _minimumCharacters)
            {
                Items = new List<TItem>();
                InformationText = "Voer minimaal 3 karakters in";
            }
            else
            {
                if (!string.IsNullOrEmpty(SearchText) && SearchText.Length >= _minimumCharacters)
                {
                    // The spinner and progress text appear only when no results are on screen;
                    // with earlier results visible, the list stays until the new ones arrive.
                    if (!ShowContent)
                    {
                        ShowLoadingIndicator = true;
                        InformationText = "Bezig met zoeken...";
                    }

                    bool searchFailed = false;
                    try
                    {
                        // The term passed in is searched, while the length checks above read
                        // SearchText; the callers here pass the same field.
                        await Search(searchTerm, cts.Token);
                    }
                    catch (OperationCanceledException ex)
                    {
                        // this exception is thrown by cancelling a task. 
                        // as this is expected seemingly no need to log
                    }
                    catch (Exception ex)
                    {

                        LogManager.Error(ex, nameof(BaseSearchViewModel<TItem>), nameof(PerformSearch), $"Occurrence 1");
                        // Keeps the error text: the finally block then neither overwrites nor
                        // clears it.
                        searchFailed = true;
                        InformationText = "Zoeken is niet gelukt. Probeer het later nog een keer.";
                    }

                    finally
                    {                        
                        // Uses "> 3", not the minimum, so a three-character term with no hits
                        // shows no "Geen resultaten" message. The else branch clears the message
                        // unless the search failed.
                        if (!searchFailed && Items != null && !Items.Any() && SearchText.Length > 3)
                        {
                            Items = new List<TItem>();
                            InformationText = "Geen resultaten";
                        }
                        else if (!searchFailed)
                        {
                            InformationText = string.Empty;
                        }

                        ShowLoadingIndicator = false;
                    }

                }
                else
                {
                    try
                    {
                        ShowLoadingIndicator = true;
                        // Reached for null or empty text; the default LoadRecentItems does
                        // nothing, so Items keeps whatever it held.
                        await LoadRecentItems(ctsRecents.Token);
                    }
                    catch (OperationCanceledException ex)
                    {
                        // this exception is thrown by cancelling a task. 
                        // as this is expected seemingly no need to log
                    }
                    catch (Exception ex)
                    {
                        LogManager.Error(ex, nameof(BaseSearchViewModel<TItem>), nameof(PerformSearch), $"Occurrence 2");
                        InformationText = "Er is een fout opgetreden. Probeer het later nog een keer";
                    }
                    finally
                    {
                        ShowLoadingIndicator = false;
                    }
                }
            }
            // Raised last because HasItems also depends on InformationText, which changed above.
            await RaisePropertyChanged(() => HasItems);
        }

        protected virtual async Task LoadRecentItems(CancellationToken token)
        { }

        private List<TItem> _items = new List<TItem>();
        public List<TItem> Items
        {
            get { return _items; }
            set
            {
                SetProperty(ref _items, value);
                ShowContent = Items != null && Items.Any();                
            }
        }

        private List<TItem> _recentItems = new List<TItem>();
        public List<TItem> RecentItems
        {
            get { return _recentItems; }
            set
            {
                SetProperty(ref _recentItems, value);

                // A non-empty recent list is shown through Items as well, which also sets
                // ShowContent.
                if (value != null && value.Any())
                {
                    Items = value;
                    RaisePropertyChanged(nameof(Items));
                }
                RaisePropertyChanged(nameof(HasRecentItems));
            }
        }

        public bool HasRecentItems
        {
            get
            {
                // Any information message hides the recent list, even when it has entries.
                return RecentItems != null && RecentItems.Any() && string.IsNullOrWhiteSpace(InformationText);
            }
        }

        public bool HasItems
        {
            get
            {
                return Items != null &&
                Items.Count > 0 && string.IsNullOrWhiteSpace(InformationText);
            }
        }

        public string HintText
        {
            get { return _hintText; }
            set { SetProperty(ref _hintText, value);}
        }

        public MvxCommand<TItem> SelectItemCommand { get; internal set; }

        public MvxCommand ClearSearchCommand { get; internal set; }

        protected virtual async Task SearchCleared()
        { }        
    }
}
