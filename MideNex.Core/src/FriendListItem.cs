/*
 * Bindable data for one person in a friend list: id, name, city, photo address and home course,
 * plus a fixed label for the remove action.
 */
using MvvmCross.ViewModels;

namespace MideNex
{
    public class FriendListItem : MvxNotifyPropertyChanged
    {
        private int _id;
        private string _fullname;
        private string _city;
        private string _photoUrl;
        private int _clubId;

        public int Id 
        { 
            get { return _id; } 
            // Id and FullName use SetProperty and notify only on a real change; the other setters
            // notify on every assignment.
            set { SetProperty(ref _id, value); }
        }

        public string FullName
        {
            get { return _fullname; } 
            set { SetProperty(ref _fullname, value); }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string PhotoUrl
        {
            get { return _photoUrl; }
            set
            {
                _photoUrl = value;
                RaisePropertyChanged(() => PhotoUrl);
            }
        }

        public int HomeCourse
        {
            // HomeCourse is stored in the _clubId field.
            get { return _clubId; }
            set
            {
                _clubId = value;
                RaisePropertyChanged(() => HomeCourse);
            }
        }

        public string RemoveLabel
        {
            get { return "Verwijderen";}
        }
    }
}
