/*
 * Base for ranking screens: holds the bindable list of ranking rows plus an error text and a flag
 * for showing it. The error text is filled in the constructor with the generic data-loading
 * message, so subclasses only toggle ShowErrorMessage when loading fails.
 */
using System.Collections.ObjectModel;
using MideNex.Helpers;

namespace MideNex
{
    public class BaseRankingViewModel : BaseLoadingViewModel
    {
        ObservableCollection<RankingListItemViewModel> _listItems { get; set; }

        public ObservableCollection<RankingListItemViewModel> ListItems
        {
            get
            {
                return _listItems;
            }
            set
            {
                _listItems = value;
                // Replacing the whole collection needs this notification; changes inside it are
                // reported by the ObservableCollection itself.
                RaisePropertyChanged(() => ListItems);
            }
        }

        string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        private bool _showErrorMessage;
        public bool ShowErrorMessage
        {
            get
            {
                return _showErrorMessage;
            }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        public BaseRankingViewModel() : base()
        {
            ErrorMessage = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetData);
        }
    }
}
