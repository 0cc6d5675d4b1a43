/*
 * Backs the entry screen shown before login, with register and login buttons whose texts and
 * commands are fixed at construction. Initialize starts a system-notification check wrapped in
 * NotificationNotifier, notifies bindings, then runs the base initialization. It also returns
 * false for ShouldCheckForBadgeCount.
 */
using System;
using System.Threading.Tasks;
using MideNex.ViewModels.Account;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class IntroductionViewModel : BaseViewModel
    {
        public MvxNotifyTask NotificationNotifier { get; set; }

        private string _registerButtonText = "Account aanmaken";
        private string _loginButtonText = "Ik heb al een account";
        private MvxAsyncCommand _registerCommand;
        private MvxAsyncCommand _loginCommand;

        public override bool ShouldCheckForBadgeCount => false;

        public IntroductionViewModel()
        {
            // Both commands are created once, and the read-only properties below always return
            // these same instances to bindings.
            _registerCommand = new MvxAsyncCommand(NavigateToRegistration);
            _loginCommand = new MvxAsyncCommand(NavigateToLogin);
        }

        public override async Task Initialize()
        {
            // The notifier is assigned before the change is raised, so bindings read the new task.
            // Create starts CheckNotifications without awaiting it, so base.Initialize does not
            // wait for the check to finish.
            NotificationNotifier = MvxNotifyTask.Create(CheckNotifications);
            await RaisePropertyChanged(() => NotificationNotifier).ConfigureAwait(false);
            await base.Initialize();
        }

        private async Task CheckNotifications()
        {
            await NotificationManager.CheckForSystemNotifications().ConfigureAwait(false);
        }

        private async Task NavigateToRegistration()
        {
            // Navigating by type resolves a fresh RegistrationViewModel on each tap; login works
            // the same way.
            await NavigationService.Navigate<RegistrationViewModel>().ConfigureAwait(false);
        }


        private async Task NavigateToLogin()
        {
            await NavigationService.Navigate<LoginViewModel>().ConfigureAwait(false);
        }


        public string RegisterButtonText
        {
            get { return _registerButtonText; }
        }

        public string LoginButtonText
        {
            get { return _loginButtonText; }
        }

        public IMvxAsyncCommand RegisterCommand
        {
            get { return _registerCommand; }
        }

        public IMvxAsyncCommand LoginCommand
        {
            get { return _loginCommand; }
        }
    }
}
