/*
 * Bindable row for a game list, where the title, subtitle and image strings each raise change
 * notifications on every set. The row exposes a selection command and an arrow flag that starts
 * out true.
 */
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Commands;

namespace MideNex
{
    public class MyGameListItemViewModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The setter is public and nothing here assigns it, so whoever builds the row must supply
        /// the command or it stays null.
        /// </summary>
        public IMvxAsyncCommand SelectCommand { get; set; }


        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        string _subTitle;
        public string SubTitle
        {
            get { return _subTitle; }
            set
            {
                _subTitle = value;
                RaisePropertyChanged(() => SubTitle);
            }
        }

        string _image;
        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                RaisePropertyChanged(() => Image);
            }
        }
        /// <summary>
        /// Starts true, so the arrow shows unless a caller turns it off. SetProperty notifies only
        /// when the value changes, while the other setters here notify on every assignment.
        /// </summary>
        bool _showBlueArrow = true;
        public bool ShowBlueArrow
        {
            get { return _showBlueArrow ; }
            set { SetProperty(ref _showBlueArrow , value); }
        }
    }
}
