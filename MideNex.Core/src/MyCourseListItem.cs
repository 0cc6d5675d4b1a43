/*
 * Bindable list entry for a course, where each setter stores its value and raises a change
 * notification. The name is HTML-decoded on every read. The nullable last-played date drives a
 * derived display string that is announced again whenever the date changes.
 */
namespace MideNex
{
    public class MyCourseListItem : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        int _id;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged(() => Id);
            }
        }

        string _name;

        public string Name
        {
            get
            {
                // Decoding happens on read, so _name keeps the raw value exactly as it was set and
                // the decoded text is produced fresh each time.
                return System.Web.HttpUtility.HtmlDecode(_name);
            }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        System.Nullable<System.DateTime> _dateLastPlayed;
        public System.Nullable<System.DateTime> DateLastPlayed
        {
            get
            {
                return _dateLastPlayed;
            }
            set
            {
                _dateLastPlayed = value;
                RaisePropertyChanged(() => DateLastPlayed);
                // FormattedDateLastPlayed has no setter of its own, so it has to be raised here or
                // bound views would keep showing the old text.
                RaisePropertyChanged(() => FormattedDateLastPlayed);
            }
        }

        public string FormattedDateLastPlayed
        {
            get
            {
                // A missing date gives fixed text. Otherwise the relative text from
                // GetRelativeDate is placed in front of a fixed suffix.
                if (!DateLastPlayed.HasValue)
                {
                    return "Je hebt nog niet op deze golfbaan gespeeld";
                }

                return string.Format("{0} gespeeld", MideNex.Shared.RelativeDate.GetRelativeDate(DateLastPlayed.Value, false));
            }
        }

        public string RemoveLabel
        {
            get
            {
                return "Verwijderen";
            }
        }
    }
}
