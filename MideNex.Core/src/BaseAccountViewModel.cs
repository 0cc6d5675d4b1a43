/*
 * Base view model for account forms: it supplies a heading, a submit label, a validity flag and
 * Dutch terms and privacy labels, each raising a change notification so bound views refresh. The
 * terms and privacy commands are built once in the constructor and open external links through the
 * system browser. The submit command is left for subclasses to assign through the protected field.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MideNex
{
    public class BaseAccountViewModel : BaseLoadingViewModel
    {
        #region Fields

        private string _heading;
        private string _submitButtonText;
        private bool _isValid;
        private string _termsButtonText;
        private string _privacyButtonText;

        /// <summary>
        /// Never assigned in this class; SubmitCommand returns null until a subclass sets this
        /// field.
        /// </summary>
        protected MvxAsyncCommand _submitCommand;

        private MvxAsyncCommand _termsCommand;
        private MvxAsyncCommand _privacyCommand;

        #endregion Fields

        #region Constructors

        public BaseAccountViewModel()
        {
            TermsButtonText = "Voorwaarden";
            PrivacyButtonText = "Privacy";

            _termsCommand = new MvxAsyncCommand(async () =>
            {
                // ConfigureAwait(false) lets the command finish off the UI thread; nothing runs
                // after the await, so no UI work is affected.
                await Browser.OpenAsync(EnvironmentVariables.TermsAndConditionsLink).ConfigureAwait(false);
            });

            _privacyCommand = new MvxAsyncCommand(async () =>
            {
                await Browser.OpenAsync(EnvironmentVariables.PrivacyLink).ConfigureAwait(false);
            });
        }

        #endregion Constructors

        #region Properties

        public string Heading
        {
            get { return _heading; }
            set { _heading = value; RaisePropertyChanged(() => Heading); }
        }

        public string SubmitButtonText
        {
            get { return _submitButtonText; }
            set { _submitButtonText = value; RaisePropertyChanged(() => SubmitButtonText); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; RaisePropertyChanged(() => IsValid); }
        }

        public string TermsButtonText
        {
            get { return _termsButtonText; }
            set { _termsButtonText = value; RaisePropertyChanged(() => TermsButtonText); }
        }

        public string PrivacyButtonText
        {
            get { return _privacyButtonText; }
            set { _privacyButtonText = value; RaisePropertyChanged(() => PrivacyButtonText); }
        }

        #endregion Properties

        #region Commands

        public IMvxAsyncCommand SubmitCommand { get { return _submitCommand; } }

        public IMvxCommand TermsCommand { get { return _termsCommand; } }
        public IMvxCommand PrivacyCommand { get { return _privacyCommand; } }

        #endregion Commands

        #region OverrideProperties

        /// <summary>
        /// Reports false for every account view model, overriding the base class's value.
        /// </summary>
        public override bool ShouldCheckForBadgeCount
        {
            get
            {
                return false;
            }
        }

        #endregion OverrideProperties

    }
}
