/*
 * Holds a bindable selected flag; SetProperty raises change notification when the assigned value
 * differs.
 */
using MvvmCross.ViewModels;

namespace Way.Xam.Mvx.Plugin.UIHelpers
{
    public class ButtonState : MvxNotifyPropertyChanged
    {
        private bool _selected;

        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }
    }
}
