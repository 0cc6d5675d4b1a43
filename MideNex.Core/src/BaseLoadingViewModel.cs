/*
 * Adds bindable state for loading screens: whether content, a loading indicator or an information
 * message is shown, plus a busy flag. Each setter goes through SetProperty, which raises a change
 * notification only when the value actually differs.
 */
using Acr.UserDialogs;
using Plugin.Connectivity.Abstractions;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MideNex
{
    public class BaseLoadingViewModel : BaseViewModel
    {
        private bool _showContent;
        private bool _showLoadingIndicator;
        private string _informationText;
        private bool _isBusy;

        public bool ShowContent
        {
            get { return _showContent; }
            set { SetProperty(ref _showContent, value); }
        }

        public bool ShowLoadingIndicator
        {
            get { return _showLoadingIndicator; }
            set { SetProperty(ref _showLoadingIndicator, value); }
        }

        public string InformationText
        {
            get { return _informationText; }
            set { SetProperty(ref _informationText, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

       public BaseLoadingViewModel() : base()
        {
        }
    }
}
