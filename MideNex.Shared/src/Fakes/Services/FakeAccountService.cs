/*
 * Implements IAccountService entirely in memory with canned results and no network or storage.
 * LoginAsync succeeds only for one hard-coded username and password pair, while every other method
 * ignores its inputs to return fixed success data, echoes its input back, or completes without
 * effect. No state is kept between calls, so updates never show up in later reads and each call
 * builds fresh objects.
 */
using System;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Club;
using MideNex.Shared.Responses.AccountService;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MideNex.Shared.Fakes;


namespace MideNex.Shared.Fakes.Services
{
    public class FakeAccountService : IAccountService
    {

        public async Task<LoginResponse> LoginAsync(string username, string password)
        {
            // The null-or-empty checks run first so ToLower is never called on null. The username
            // is lowercased before comparison, so it matches in any letter case, but the password
            // must match exactly.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password) && username.ToLower() == "alex.devries@mail.example" && password == "<demo-password>")
            {
                // A new Guid is made on each successful login, so two logins give different ids,
                // and none matches the int MemberId of 1 in the returned profiles.
                return new LoginResponse
                {
                    IsSuccess = true,
                    MemberId = Guid.NewGuid()
                };
            }

            // Failure sets only IsSuccess, leaving MemberId at its default.
            return new LoginResponse
            {
                IsSuccess = false
            };
        }

        public async Task<bool> LogoutAsync(string token)
        {
            // The token is not checked, so every logout reports success.
            return true;
        }

        public async Task<RegistrationResponse> RegisterAsync(string cynelixNumber, string barcode, string username, string password)
        {
            // All four arguments are ignored, and the same fixed profile is returned for any
            // input.
            return new RegistrationResponse
            {
                IsSuccess = true,
                Profile = new Profile
                {
                    MemberId = 1,
                    FirstName = "Alex",
                    SurName = "de Vries",
                    Gender = Gender.Male
                }
            };
        }

        public async Task<bool> ForgotPasswordAsync(string username)
        {
            return true;
        }

        public async Task ChangePasswordByTokenAsync(string token, string password)
        {
        }

        /// <summary>
        /// Returns null whatever passwords are given.
        /// </summary>
        public async Task<string> ChangePasswordAsync(string oldPassword, string newPassword)
        {
            return null;
        }

        public async Task ChangeUsernameAsync(string password, string newUsername)
        {
        }

        public async Task VerifyChangeUsernameTokenAsync(string token)
        {
        }

        /// <summary>
        /// Not async, so it hands back an already completed task directly.
        /// </summary>
        public Task ActivateProfile(string token)
        {
            return Task.CompletedTask;
        }

        public Task UpdateProfileAsync(PutProfile profile)
        {
            return Task.CompletedTask;
        }

        public async Task<IEnumerable<MemberPreference>> GetMemberPreferencesAsync()
        {
            // The list is rebuilt on each call, so values sent to PutMemberPreferencesAsync never
            // appear here. It holds four fixed entries: the newsletter and push notifications are
            // enabled, and the magazine and email notifications are disabled.
            return new List<MemberPreference>
            {
                new MemberPreference { Enabled = true, PreferenceId = Preferences.ReceiveRalbeNiaEmailNewsletter },
                new MemberPreference { Enabled = false, PreferenceId = Preferences.ReceiveRalbeNiaMagazine },
                new MemberPreference { Enabled = false, PreferenceId = Preferences.ReceiveNotificationsByEmail },
                new MemberPreference { Enabled = true, PreferenceId = Preferences.ReceivePushNotifications }
            }.AsEnumerable();
        }

        public async Task<IEnumerable<MemberPreference>> PutMemberPreferencesAsync(IEnumerable<MemberPreference> preferences)
        {
            // Returns the caller's own sequence unchanged and stores nothing.
            return preferences;
        }

        public async Task<GetRegisterCheckResponse> IsCynelixMemberAsync(int cynelixNumber, string barcode, string emailAddress)
        {
            // Only the newsletter flag is set, so the other response properties keep their
            // defaults.
            return new GetRegisterCheckResponse
            {
                IsSubscribedToNewsLetter = false
            };
        }

        public async Task<UsernameAvailableResponse> IsUsernameAvailableAsync(string username)
        {
            // Reports every username as available, including null or empty ones.
            return new UsernameAvailableResponse
            {
                IsAvailable = true,
                IsSuccess = true
            };
        }

        public async Task<Profile> GetProfileAsync(Guid memberGuid, int? memberId = null, string sessionToken = null)
        {
            // memberGuid, memberId and sessionToken are all ignored, so every member gets this
            // same profile.
            return new Profile
            {
                MemberId = 1,
                FullName = "Alex de Vries",
                FirstName = "Alex",
                SurName = "de Vries",
                Gender = Gender.Male,
                Club = new ClubSummary { Id = 1, Name = "Golfclub Voorbeeld" },
                MemberSince = new DateTime(2012, 2, 12),
                CynelixNumber = "12345678"
            };
        }

        public async Task<RegisterMemberResponse> RegisterMemberAsync(string cynelixNumber, string barcode, string username)
        {
            // Like LoginAsync, a new Guid is made on each call.
            return new RegisterMemberResponse
            {
                IsSuccess = true,
                MemberGuid = Guid.NewGuid()
            };
        }

        /// <summary>
        /// This and the setting updates below discard their arguments, so nothing changes what
        /// later reads return.
        /// </summary>
        public async Task UpdateEmailNotificationsSettingAsync(int memberId, bool receiveEmailNotifications)
        {
        }

        public async Task UpdateEmailNotificationsSettingByGuidAsync(Guid memberId, bool receiveEmailNotifications)
        {
        }

        public async Task UpdateAvailableInSearchSettingAsync(int memberId, bool availableInSearch)
        {
        }

        public async Task UpdateReceivePushNotificationsSettingAsync(int memberId, bool receivePushNotifications)
        {
        }

        public async Task SubscribeToNewsletter(int memberId, bool subscribeToNewsletter)
        {
        }

        public async Task UpdateProfilePhotoAsync(int memberId, byte[] imageData, string fileName, string mimeType)
        {
        }

        public async Task<TokenResponse> VerifyPasswordResetTokenAsync(string token)
        {
            // Any token, even null, is accepted as valid.
            return new TokenResponse { IsSuccess = true };
        }

        public async Task<bool> ResetProfile()
        {
            return true;
        }

        public async Task<string> GetLoginPassthroughTokenAsync()
        {
            // Returns the same fixed string on every call rather than a new Guid.
            return Guid.Empty.ToString();
        }

        public async Task<LoginResponse> LoginByTokenAsync(string token)
        {
            // Unlike LoginAsync, the argument is never checked, so any token succeeds.
            return new LoginResponse
            {
                IsSuccess = true,
                MemberId = Guid.NewGuid()
            };
        }
    }
}
