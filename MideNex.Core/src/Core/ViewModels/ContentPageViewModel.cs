/*
 * Shows a title and body text passed in through navigation. Prepare copies both from the
 * parameter, and every Text assignment notifies bindings.
 */
using MideNex.PresentationHints;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class ContentPageViewModel : BaseViewModel, IMvxViewModel<ContentPageParameter>
    {
        private string _text;
        public ContentPageViewModel()
        {
        }

        /// <summary>
        /// A null parameter throws NullReferenceException here.
        /// </summary>
        public void Prepare(ContentPageParameter parameter)
        {
            Title = parameter.Title;
            Text = parameter.Text;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }
    }
}
