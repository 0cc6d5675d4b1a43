/*
 * Drives a change-password form: three bindable password fields, each with a show/hide flag and a
 * text color, plus a submit command. Submit checks the input locally and turns each failing field
 * red. It then shows one alert for the first problem found. When the input passes, it calls the
 * account service, stores the session token that comes back, and reports success or failure in an
 * alert. A successful change closes the screen once the user dismisses the confirmation.
 */
using System;
using System.Drawing;
using MideNex.Core.Interfaces;
using MideNex.Shared;
using MideNex.Shared.Exceptions.Account;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Validators;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class ChangePasswordViewModel : BaseLoadingViewModel,
        IMvxViewModel<int>
    {
        /// <summary>
        /// Set by Prepare from the navigation parameter.
        /// </summary>
        private int _memberId;

        /// <summary>
        /// Filled in by MvvmCross property injection; submit uses it to send the old and new
        /// password.
        /// </summary>
        [MvxInject]
        public IAccountService AccountService { get; set; }

        private string _oldPassword;
        private string _newPassword;
        private string _repeatNewPassword;
        private bool _isValid;
        private bool _showOldPassword;
        private bool _showNewPassword;
        private bool _showRepeatNewPassword;
        /// <summary>
        /// The three colors start as Colors.PrimaryBlue through the reset commands in the
        /// constructor. Submit turns a field Colors.PrimaryRed when it fails a check.
        /// </summary>
        private Color _oldPasswordTextColor;
        private Color _newPasswordTextColor;
        private Color _repeatNewPasswordTextColor;

        private IMvxCommand _toggleOldPasswordVisibility;
        private IMvxCommand _toggleNewPasswordVisibility;
        private IMvxCommand _toggleRepeatNewPasswordVisibility;
        private IMvxCommand _submitCommand;

        public ChangePasswordViewModel()
        {
            Title = "Wachtwoord wijzigen";
            TrackId = TrackView.WachtwoordAanpassen;

            // Each reset command runs once straight away to set the field's starting color. It
            // stays reachable through its property, so a binding can restore blue later; submit
            // itself never turns a field blue again.
            ResetOldPasswordColorCommand = new MvxCommand(() =>
            {
                OldPasswordTextColor = Colors.PrimaryBlue;
            });

            ResetOldPasswordColorCommand.Execute();

            ResetNewPasswordColorCommand = new MvxCommand(() =>
            {
                NewPasswordTextColor = Colors.PrimaryBlue;
            });

            ResetNewPasswordColorCommand.Execute();

            ResetNewRepeatPasswordColorCommand = new MvxCommand(() =>
            {
                RepeatNewPasswordTextColor = Colors.PrimaryBlue;
            });

            ResetNewRepeatPasswordColorCommand.Execute();

            // Each toggle only flips its Show flag; the bound view decides how the flag masks or
            // reveals the text.
            _toggleOldPasswordVisibility = new MvxCommand(() =>
            {
                ShowOldPassword = !ShowOldPassword;
            });

            _toggleNewPasswordVisibility = new MvxCommand(() =>
            {
                ShowNewPassword = !ShowNewPassword;
            });

            _toggleRepeatNewPasswordVisibility = new MvxCommand(() =>
            {
                ShowRepeatNewPassword = !ShowRepeatNewPassword;
            });

            // IsValid is reset to true on every press and any failing check clears it. The alert
            // title and message start null so that only the first failing check writes them.
            _submitCommand = new MvxCommand(async () =>
            {
                IsValid = true;
                string alertTitle = null;
                string alertMessage = null;

                // A null or empty old password fails; whitespace alone passes this check.
                if (string.IsNullOrEmpty(OldPassword))
                {
                    OldPasswordTextColor = Colors.PrimaryRed;
                    IsValid = false;
                    alertTitle = "Je hebt geen wachtwoord ingevoerd";
                    alertMessage = "Voer je laatst gekozen wachtwoord in.";
                }

                // A syntax failure marks both new-password fields red. The message is only filled
                // in when no earlier check set one. Example: an empty old password plus an invalid
                // new one turns all three fields red, but the alert speaks only of the missing old
                // password.
                if (!PasswordSyntaxValidator.IsPasswordSyntaxValid(NewPassword))
                {
                    NewPasswordTextColor = Colors.PrimaryRed;
                    RepeatNewPasswordTextColor = Colors.PrimaryRed;
                    IsValid = false;

                    if (string.IsNullOrEmpty(alertMessage))
                    {
                        alertTitle = "Dit wachtwoord is niet geldig\u200B";
                        alertMessage = "Het wachtwoord dient tenminste 6 karakters lang te zijn en tenminste één cijfer of een speciaal teken (?!@#$%^&) te bevatten.";
                    }
                }

                // The match check runs only when every earlier check passed. With an empty old
                // password, a mismatch is neither colored nor reported. string.Equals compares
                // ordinally, so the two entries must match exactly, case included.
                if (IsValid && !NewPassword.Equals(RepeatNewPassword))
                {
                    NewPasswordTextColor = Colors.PrimaryRed;
                    RepeatNewPasswordTextColor = Colors.PrimaryRed;
                    IsValid = false;

                    if (string.IsNullOrEmpty(alertMessage))
                    {
                        alertTitle = "De nieuwe wachtwoorden komen niet overeen\u200B";
                        alertMessage = "Voer dezelfde wachtwoorden in.";
                    }
                }

                // Any failure stops here: the alert shows the first recorded problem and the
                // service is not called.
                if (!IsValid)
                {
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                        .Alert(alertMessage, null, alertTitle, "OK");
                }
                else
                {
                    try
                    {
                        // No finally block turns the indicator off, so the success path and each
                        // catch block reset it themselves.
                        ShowLoadingIndicator = true;
                        // The value the service returns replaces Helpers.Settings.SessionToken; if
                        // the call throws, the stored token stays as it was.
                        Helpers.Settings.SessionToken = await AccountService.ChangePasswordAsync(OldPassword, NewPassword);
                        ShowLoadingIndicator = false;
                        // The close happens in the alert callback, so the screen stays open until
                        // the user presses OK.
                        MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                            .Alert("Je hebt zojuist je wachtwoord gewijzigd. Let op, deze geldt voor zowel deze app, als voor MideNex", async () => { await NavigationService.Close(this); }, "Wachtwoord gewijzigd", "OK");
                    }
                    catch (InvalidUsernameOrPasswordException invalidUsernameOrPasswordException)
                    {
                        // Both credential exceptions lead to the same alert about a wrong old
                        // password. The log tags differ, so the logs still show which exception
                        // occurred. The fields keep their current colors.
                        LogManager.Error(invalidUsernameOrPasswordException, nameof(ChangePasswordViewModel), nameof(_submitCommand), "Occurrence 1");
                        ShowLoadingIndicator = false;
                        MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                            .Alert("Voer je oude wachtwoord in en probeer het nog een keer.", () => { }, "Je oude wachtwoord is niet correct\u200B", "OK");
                    }
                    catch (InvalidOldPasswordException invalidOldPasswordException)
                    {
                        LogManager.Error(invalidOldPasswordException, nameof(ChangePasswordViewModel), nameof(_submitCommand), "Occurrence 2");
                        ShowLoadingIndicator = false;
                        MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                            .Alert("Voer je oude wachtwoord in en probeer het nog een keer.", () => { }, "Je oude wachtwoord is niet correct\u200B", "OK");
                    }
                    catch (Exception e)
                    {
                        // Any other failure gets a generic alert. This catch must stay after the
                        // specific ones, or C# rejects the earlier, narrower catches as
                        // unreachable.
                        LogManager.Error(e, nameof(ChangePasswordViewModel), nameof(_submitCommand), "Occurrence 3");
                        ShowLoadingIndicator = false;
                        MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                            .Alert("Het is door een onbekende fout op dit moment niet mogelijk om je wachtwoord te wijzigen. Probeer het later nog eens", () => { }, "Er is een fout opgetreden", "OK");
                    }
                }
            });
        }

        /// <summary>
        /// MvvmCross calls Prepare with the navigation parameter before the view model is
        /// initialized.
        /// </summary>
        public void Prepare(int memberId)
        {
            _memberId = memberId;
        }

        /// <summary>
        /// Fixed Dutch labels for the form.
        /// </summary>
        public string OldPasswordTextLabel => "Huidig wachtwoord";

        public string RepeatNewPasswordTextField => "Herhaal nieuw wachtwoord";

        public string NewPasswordTextLabel => "Nieuw wachtwoord";

        public string SubmitButtonText => "Opslaan";

        /// <summary>
        /// These setters raise change notification on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public string OldPassword
        {
            get => _oldPassword;
            set
            {
                _oldPassword = value;
                RaisePropertyChanged(() => OldPassword);
            }
        }
        public string NewPassword
        {
            get => _newPassword;
            set
            {
                _newPassword = value;
                RaisePropertyChanged(() => NewPassword);
            }
        }
        public string RepeatNewPassword
        {
            get => _repeatNewPassword;
            set
            {
                _repeatNewPassword = value;
                RaisePropertyChanged(() => RepeatNewPassword);
            }
        }

        /// <summary>
        /// Public so the view can bind to the outcome of the last submit; only submit changes it.
        /// </summary>
        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public bool ShowOldPassword
        {
            get => _showOldPassword;
            set
            {
                _showOldPassword = value;
                RaisePropertyChanged(() => ShowOldPassword);
            }
        }

        public bool ShowNewPassword
        {
            get => _showNewPassword;
            set
            {
                _showNewPassword = value;
                RaisePropertyChanged(() => ShowNewPassword);
            }
        }

        public bool ShowRepeatNewPassword
        {
            get => _showRepeatNewPassword;
            set
            {
                _showRepeatNewPassword = value;
                RaisePropertyChanged(() => ShowRepeatNewPassword);
            }
        }

        public Color OldPasswordTextColor
        {
            get => _oldPasswordTextColor;
            set
            {
                _oldPasswordTextColor = value;
                RaisePropertyChanged(() => OldPasswordTextColor);
            }
        }

        public Color NewPasswordTextColor
        {
            get => _newPasswordTextColor;
            set
            {
                _newPasswordTextColor = value;
                RaisePropertyChanged(() => NewPasswordTextColor);
            }
        }

        public Color RepeatNewPasswordTextColor
        {
            get => _repeatNewPasswordTextColor;
            set
            {
                _repeatNewPasswordTextColor = value;
                RaisePropertyChanged(() => RepeatNewPasswordTextColor);
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the internal setter keeps views from replacing them.
        /// </summary>
        public IMvxCommand ResetOldPasswordColorCommand { get; internal set; }
        public IMvxCommand ResetNewPasswordColorCommand { get; internal set; }
        public IMvxCommand ResetNewRepeatPasswordColorCommand { get; internal set; }

        public IMvxCommand ToggleOldPasswordVisibility => _toggleOldPasswordVisibility;
        public IMvxCommand ToggleNewPasswordVisibility => _toggleNewPasswordVisibility;
        public IMvxCommand ToggleRepeatNewPasswordVisibility => _toggleRepeatNewPasswordVisibility;

        public IMvxCommand SubmitCommand => _submitCommand;
    }
}
