/*
 * Bindable text and image pair for one scorecard result, tagged with a ScoreCardResultType.
 */
using MvvmCross.ViewModels;

namespace MideNex
{
    public class ScoreCardResultItem : MvxNotifyPropertyChanged
    {
        private string _text;
        private string _image;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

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
        /// A plain auto-property, so changing it raises no change notification, unlike Text and
        /// Image.
        /// </summary>
        public ScoreCardResultType ResultType { get; set; }
    }
}
