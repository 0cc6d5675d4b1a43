/*
 * Shows the details of one course, loaded by the id passed in before initialization. Initialize
 * fetches the course once, with a loading indicator and a status or error text. Assigning
 * CourseInformation then drives everything else: it refreshes every derived text and visibility
 * property and re-evaluates both commands. The call and email commands each check again that their
 * contact value is present before using the native phone or email task.
 */
using System;
using System.Threading.Tasks;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Email;
using MvvmCross.ViewModels;
using System.Web;
using MideNex.Shared.Models.Course;

namespace MideNex.Core.ViewModels
{
    public class CourseDetailViewModel : BaseLoadingViewModel, IMvxViewModel<int>
    {
        [MvxInject]
        public ICourseService CourseService
        {
            get;
            set;
        }

        [MvxInject]
        public INativeFunctions NativeFunctions
        {
            get;
            set;
        }

        [MvxInject] public IMvxComposeEmailTaskEx EmailTask { get; set; }
        private int _courseId;
        private CourseInformation _courseInformation;

        public CourseDetailViewModel()
        {
            // Both commands get a can-execute predicate, so bound buttons stay disabled until a
            // course with the matching contact value arrives; the CourseInformation setter prompts
            // them to re-query.
            TrackId = TrackView.BaanDetail;
            MakeCallCommand = new MvxCommand(DoMakeCall, () => CanMakeCall);
            EmailCommand = new MvxCommand(DoEmail, () => CanEmail);
        }

        /// <summary>
        /// MvvmCross calls this with the navigation parameter before Initialize, so the id is set
        /// when the fetch below runs.
        /// </summary>
        public void Prepare(int courseId)
        {
            _courseId = courseId;
        }

        /// <summary>
        /// The indicator is cleared in finally, so it goes away on both success and failure; on
        /// failure CourseInformation stays null and the error text replaces the loading text.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ShowLoadingIndicator = true;
            InformationText = "Baaninformatie wordt opgehaald...";

            try
            {
                var courseInformation = await CourseService.GetCourseInformationAsync(_courseId)
                    .ConfigureAwait(false);

                // Assigning the property rather than the field is what raises the change
                // notifications for all derived properties.
                CourseInformation = courseInformation;

                InformationText = String.Empty;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "CourseDetailViewModel", "Initialize");
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionShowCourseInfo);
            }
            finally
            {
                ShowLoadingIndicator = false;
            }
        }

        public CourseInformation CourseInformation
        {
            get => _courseInformation;
            // Every property read by the view is computed from the field, so each one is re-raised
            // here. The command notices let buttons pick up changes to CanMakeCall and CanEmail.
            set
            {
                _courseInformation = value;
                RaisePropertyChanged(() => PhoneNumberText);
                RaisePropertyChanged(() => EmailAddressText);
                RaisePropertyChanged(() => DescriptionText);
                RaisePropertyChanged(() => TitleText);
                RaisePropertyChanged(() => ShowFirstDelimiter);
                RaisePropertyChanged(() => ShowContactBlock);
                RaisePropertyChanged(() => ShowDescription);
                RaisePropertyChanged(() => CanEmail);
                RaisePropertyChanged(() => CanMakeCall);

                // Content is shown for any non-null result, even when phone, email and description
                // are all empty.
                ShowContent = value != null;
                MakeCallCommand.RaiseCanExecuteChanged();
                EmailCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand MakeCallCommand { get; private set; }

        public string PhoneNumberTitle => "Telefoon";

        public string PhoneNumberText => _courseInformation?.Phone;

        /// <summary>
        /// A null or empty phone number disables calling.
        /// </summary>
        public bool CanMakeCall
            => _courseInformation != null && !String.IsNullOrEmpty(_courseInformation.Phone);

        private void DoMakeCall()
        {
            // Checked again because Execute can be called directly, bypassing the can-execute
            // state.
            if (CanMakeCall)
            {
                NativeFunctions.MakeCall(_courseInformation.Name, _courseInformation.Phone);
            }
        }
        public IMvxCommand EmailCommand { get; private set; }

        public string EmailAddressTitle => "E-mailadres";

        public string EmailAddressText => _courseInformation?.EmailAddress;

        /// <summary>
        /// Email also needs the platform to report that it can send mail, so a course with an
        /// address still disables the button on a device without email.
        /// </summary>
        public bool CanEmail
            => _courseInformation != null && !String.IsNullOrEmpty(_courseInformation.EmailAddress) && EmailTask.CanSendEmail;

        private void DoEmail()
        {
            if (CanEmail)
            {
                // Passes the address, null, and a greeting built from the course name.
                EmailTask.ComposeEmail(_courseInformation.EmailAddress, null, "Beste " + _courseInformation.Name);
            }
        }

        public string DescriptionText => CourseInformation?.Description;

        /// <summary>
        /// Only true when both actions are available, e.g. phone and email both present gives a
        /// separator between them; phone alone shows the contact block but no separator.
        /// </summary>
        public bool ShowFirstDelimiter
            => _courseInformation != null && CanMakeCall && CanEmail;

        public bool ShowContactBlock
            => _courseInformation != null && (CanMakeCall || CanEmail);

        public bool ShowDescription
            => _courseInformation != null && !String.IsNullOrEmpty(_courseInformation.Description);

        /// <summary>
        /// Names may arrive HTML-encoded, e.g. "A &amp;amp; B" is shown as "A &amp; B"; a null
        /// course yields a null title.
        /// </summary>
        public string TitleText => HttpUtility.HtmlDecode(CourseInformation?.Name);
    }
}
