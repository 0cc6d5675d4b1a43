/*
 * A bindable row for one ranking, holding a title, a rank, a group size and an image name. Each
 * property raises a change notification on every assignment, even when the value is unchanged.
 * BirdieRankingViewModel builds these rows and sets all four properties in an object initializer.
 */
namespace MideNex
{
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;

    public class RankingListItemViewModel : MvxNotifyPropertyChanged
    {
        private string _title;
        private int _ranking;
        private int _total;
        private string _image;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public int Ranking
        {
            get => _ranking;
            set
            {
                _ranking = value;
                RaisePropertyChanged(() => Ranking);
            }
        }

        /// <summary>
        /// Filled from the group's total, which the builder only uses when it is above zero.
        /// </summary>
        public int Total
        {
            get => _total;
            set
            {
                _total = value;
                RaisePropertyChanged(() => Total);
            }
        }

        public string Image
        {
            get => _image;
            set
            {
                _image = value;
                RaisePropertyChanged(() => Image);
            }
        }


    }
}
