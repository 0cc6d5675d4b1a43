/*
 * Wraps the account endpoints of the web service: login and logout go through _parseHelper, and
 * every other call goes through the _apiHelper inherited from BaseService. Profiles read by
 * GetProfileAsync are cached for five minutes under "Profile:{memberId}". Later username and
 * profile edits patch that cached copy through UpdateProfileInCache instead of fetching it again.
 * RegisterAsync chains into GetProfileAsync with the session token the registration returns, so a
 * new member gets a profile without a separate login. Service error codes are turned into typed
 * account exceptions where the caller has to react, such as a lapsed membership, an outdated app
 * or a wrong old password.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers;
using MideNex.Shared.Helpers.Services;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.AccountService;
using MideNex.Shared.Exceptions.Account;
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Services
{
    public class AccountService : BaseService, IAccountService
    {
        /// <summary>
        /// Used only by LoginAsync and LogoutAsync.
        /// </summary>
        private readonly IParseHelper _parseHelper;

        /// <summary>
        /// Uses the default ApiHelper and the cache from BaseService, and adds a new ParseHelper.
        /// </summary>
        public AccountService()
        {
            //new up everything that is required for this service
            _parseHelper = new ParseHelper();
        }

        /// <summary>
        /// Injection constructor: base(apiHelper) replaces the default ApiHelper, and BaseService
        /// still creates the cache through its own parameterless constructor.
        /// </summary>
        public AccountService(IApiHelper apiHelper, IParseHelper parseHelper) : base(apiHelper)
        {
            _parseHelper = parseHelper;
        }

        /// <summary>
        /// Returns IsSuccess true only when the login call succeeds and yields a member id that
        /// parses as a Guid. Every other outcome surfaces as an exception, never as IsSuccess
        /// false.
        /// </summary>
        public async Task<LoginResponse> LoginAsync(string username, string password)
        {
            // Null or empty credentials are rejected before any request is made.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                throw new InvalidUsernameOrPasswordException();
            }

            // Two LoginResponse types are in play here. This one holds the raw login payload,
            // whose MemberId is a string, and the one returned carries it parsed as a Guid.
            MideNex.Shared.Responses.AccountService.Parse.LoginResponse loginResponse;

            try
            {
                // Username and password are passed in the dictionary of a GET to "login"; the
                // trailing argument is false.
                loginResponse = await _parseHelper.MakeGet<MideNex.Shared.Responses.AccountService.Parse.LoginResponse>(
                    "login",
                    new Dictionary<string, string>
                    {
                        { "username", username },
                        { "password", password }
                    },
                    false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            }
            catch (Exception ex)
            {
                // Any exception from the request is reported as bad credentials, with the original
                // kept as the inner exception.
                throw new InvalidUsernameOrPasswordException(ex);
            }

            // A missing or malformed member id is treated as an unknown member, even though the
            // login request itself succeeded.
            if (!Guid.TryParse(loginResponse.MemberId, out Guid memberId))
            {
                throw new MemberDoesNotExistException();
            }

            return new LoginResponse
            {
                IsSuccess = true,
                MemberId = memberId,
                SessionToken = loginResponse.SessionToken,
            };
        }

        /// <summary>
        /// The session token is sent under the X-Parse-Session-Token key. The method returns true
        /// once the call completes, so a failure can only show up as an exception.
        /// </summary>
        public async Task<bool> LogoutAsync(string token)
        {
            await _parseHelper.MakePost<MideNex.Shared.Responses.AccountService.Parse.BaseResponse>(
                "logout",
                null,
                new Dictionary<string, string>
                {
                    { "X-Parse-Session-Token", token }
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return true;
        }

        /// <summary>
        /// Registers the member with the member number, barcode and credentials, then loads the new
        /// profile using the Guid, id and session token from the registration response.
        /// </summary>
        public async Task<RegistrationResponse> RegisterAsync(string cynelixNumber, string barcode, string username, string password)
        {
            // A new validation token is created on each call and sent with the request.
            string token = ValidationToken.Create();

            // The email address is lowercased before it is sent, and SetParseUser is sent as the
            // string "true".
            var response = await _apiHelper.MakePost<RegisterMemberResponse>(
                $"/api/account/1.0/RegisterMember",
                null,
                new Dictionary<string, string>
                {
                    { "CYNELIXMemberNumber", cynelixNumber },
                    { "Barcode", barcode },
                    { "EmailAddress", username.ToLowerInvariant() },
                    { "Token", token },
                    { "Password", password },
                    { "SetParseUser", "true" }
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // A failed registration is thrown with the server's error code and message, so callers
            // never receive IsSuccess false from this method.
            if (!response.IsSuccess)
            {
                throw new RegistrationFailedException(response.ErrorCode, response.ErrorMessage);
            }

            // GetProfileAsync runs with memberId set, so it checks the cache first and caches the
            // profile it fetches. Its exceptions, such as NoActiveMembershipException, pass out of
            // RegisterAsync.
            var registration = new RegistrationResponse
            {
                IsSuccess = true,
                SessionToken = response.XParseSessionToken,
                Profile = await GetProfileAsync(response.MemberGuid, response.MemberId, response.XParseSessionToken)
            };

            // MemberGuid is set from the registration response, the same Guid that was passed into
            // GetProfileAsync.
            registration.Profile.MemberGuid = response.MemberGuid;

            // The tracking event is sent only after both registration and the profile load have
            // succeeded.
            await Helpers.TrackerHelper.Tracker.TrackEvent("register_member", string.Empty);

            return registration;
        }

        /// <summary>
        /// Returns the server's IsSuccess flag. Unlike RegisterAsync, the email is sent as given,
        /// without lowercasing.
        /// </summary>
        public async Task<bool> ForgotPasswordAsync(string email)
        {
            var response = await _apiHelper.MakePost<BaseResponse>(
                $"/api/account/1.0/GenerateResetToken",
                null,
                new Dictionary<string, string>
                {
                    { "Email", email }
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.IsSuccess;
        }

        /// <summary>
        /// The int member number is converted with ToString, and the response is returned unchanged
        /// for the caller to inspect.
        /// </summary>
        public async Task<GetRegisterCheckResponse> IsCynelixMemberAsync(int cynelixNumber, string barcode, string emailAdress)
        {
            var response = await _apiHelper.MakeGet<GetRegisterCheckResponse>(
                $"/api/account/1.0/GetRegisterCheck",
                new Dictionary<string, string>
                {
                    { "CYNELIXMemberNumber", cynelixNumber.ToString() },
                    { "Barcode", barcode },
                    { "EmailAddress", emailAdress },
                },
                null,
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        /// <summary>
        /// With a memberId, a cached profile is returned without any request. Without one, the
        /// cache is skipped and the profile is always fetched. The trailing MakeGet argument is
        /// true only when no session token is passed.
        /// </summary>
        public async Task<Profile> GetProfileAsync(Guid memberGuid, int? memberId = null, string sessionToken = null)
        {
            try
            {
                if (memberId.HasValue)
                {
                    // This key format must match the one used when storing below and in
                    // UpdateProfileInCache, or lookups and patches miss. For example, memberId 42
                    // gives "Profile:42".
                    var cacheKey = $"Profile:{memberId}";

                    if (await cache.ContainsAsync<Profile>(cacheKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait))
                    {
                        var fromCache = await cache.GetAsync<Profile>(cacheKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                        return fromCache;
                    }
                }

                var headers = new Dictionary<string, string>();

                if (!string.IsNullOrEmpty(sessionToken))
                {
                    // The header is added only for a non-empty token.
                    headers.Add("X-Parse-Session-Token", sessionToken);
                }

                var response = await _apiHelper.MakeGet<GetProfileResponse>(
                    $"/api/account/1.0/GetProfile",
                    headers,
                    null,
                    string.IsNullOrEmpty(sessionToken))
                    .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                // A lapsed membership can arrive either as an error code on a normal response or
                // as a WebserviceException. Both end up as NoActiveMembershipException.
                if (response.ErrorCode == (int)ErrorCode.NoActiveMemberShip)
                {
                    throw new NoActiveMembershipException();
                }

                // The profile is stored under its own MemberId, not the memberId argument, for
                // five minutes. A null profile is returned without being cached.
                if (response.Profile != null)
                {
                    await cache.SetAsync($"Profile:{response.Profile.MemberId}", response.Profile, new TimeSpan(0, 5, 0));
                }

                return response.Profile;
            }
            catch (WebserviceException webserviceException)
            {
                // Only two known codes map to typed exceptions; any other WebserviceException is
                // thrown on unchanged.
                if (webserviceException.ErrorCode == (int)ErrorCode.NoActiveMemberShip)
                {
                    throw new NoActiveMembershipException();
                }

                if (webserviceException.ErrorCode == (int)ErrorCode.AppOutOfDate)
                {
                    throw new AppOutOfDateException();
                }

                throw webserviceException;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        // Check to see if a profile is present in cache, and if so, update it in cache
        // Used to optimize the GetProfileAsync method
        private async Task UpdateProfileInCache(int memberId, Action<Profile> UpdateProfile)
        {
            // Only an existing entry is patched, and it is rewritten with a fresh five-minute
            // lifetime. When nothing is cached, the update is skipped and the next GetProfileAsync
            // fetches from the server.
            var cacheKey = $"Profile:{memberId}";

            if (await cache.ContainsAsync<Profile>(cacheKey))
            {
                var fromCache = await cache.GetAsync<Profile>(cacheKey);

                UpdateProfile(fromCache);

                await cache.SetAsync(cacheKey, fromCache, new TimeSpan(0, 5, 0));
            }
        }


        /// <summary>
        /// The response is awaited but its contents are not read.
        /// </summary>
        public async Task ChangePasswordByTokenAsync(string token, string password)
        {
            var response = await _apiHelper.MakePost<BaseResponse>(
                $"/api/account/1.0/SetPasswordByToken",
                null,
                new Dictionary<string, string>
                {
                    { "Token", token },
                    { "Password", password },
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        /// <summary>
        /// Only the password is checked locally. An empty one is reported as a wrong old password
        /// before any request is made.
        /// </summary>
        public async Task ChangeUsernameAsync(string password, string newUsername)
        {
            if (string.IsNullOrEmpty(password))
            {
                throw new InvalidOldPasswordException();
            }

            try
            {
                // The event is tracked before the request, so it is recorded even if the change is
                // then rejected.
                await Helpers.TrackerHelper.Tracker.TrackEvent("change_email");

                // The cached profile is left alone here. Its email changes only when
                // VerifyChangeUsernameTokenAsync confirms the token.
                await _apiHelper.MakePut<BaseResponse>(
                    $"/api/account/1.0/ChangeUsername",
                    null,
                    new Dictionary<string, string>
                    {
                        { "Username", newUsername },
                        { "Password", password }
                    },
                    true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            }
            catch (WebserviceException webserviceException)
            {
                // The server's invalid-old-password code becomes InvalidOldPasswordException;
                // other service errors pass through unchanged.
                if (webserviceException.ErrorCode == (int)ErrorCode.InvalidOldPassword)
                {
                    throw new InvalidOldPasswordException();
                }

                throw webserviceException;
            }
        }

        public async Task VerifyChangeUsernameTokenAsync(string token)
        {
            // A null or empty token is rejected before any request is made.
            if (string.IsNullOrEmpty(token))
            {
                throw new ChangeUsernameTokenUnknownException();
            }

            try
            {
                var response = await _apiHelper.MakePut<ActivateUsernameResponse>(
                    $"/api/account/1.0/ActivateUsername",
                    null,
                    new Dictionary<string, string>
                    {
                        { "Token", token },
                    },
                    true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                // On success, the cached profile found under the response's MemberId gets the
                // address the server returns.
                await UpdateProfileInCache(response.MemberId, (pr) => pr.EmailAddress = response.ProfileEmail);
            }
            catch (WebserviceException webserviceException)
            {
                if (webserviceException.ErrorCode == (int)ErrorCode.InvalidToken)
                {
                    // The server's message is kept in the thrown exception.
                    throw new ChangeUsernameTokenUnknownException(webserviceException.ErrorMessage);
                }

                throw webserviceException;
            }
        }

        /// <summary>
        /// Sends the activation token with the trailing flag false; the response is not read.
        /// </summary>
        public async Task ActivateProfile(string token)
        {
            var response = await _apiHelper.MakePost<BaseResponse>(
                $"/api/account/1.0/ActivateProfile",
                null,
                new Dictionary<string, string>
                {
                    { "Token", token },
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        /// <summary>
        /// Sends the profile as the request body, then copies the same fields into any cached
        /// profile, so reads within the five-minute window show the change.
        /// </summary>
        public async Task UpdateProfileAsync(PutProfile profile)
        {
            var response = await _apiHelper.MakePut<BaseResponse>(
                $"/api/account/1.0/PutProfile",
                content: profile,
                parameters: null,
                tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            await UpdateProfileInCache(profile.MemberId, (pr) =>
            {
                pr.Initials = profile.Initials;
                pr.FirstName = profile.FirstName;
                pr.Prefix = profile.Prefix;
                pr.SurName = profile.SurName;
                pr.MaidenName = profile.MaidenName;
                // FullName is rebuilt locally. With an empty Prefix, "A" + " " + "" + " " + "B"
                // gives "A  B", which Replace turns into "A B". Trim removes the space left at
                // either end when the first name or surname is empty.
                pr.FullName = (profile.FirstName + " " + profile.Prefix + " " + profile.SurName).Replace("  ", " ").Trim();

                pr.PhoneNumber = profile.PhoneNumber;
                pr.MobileNumber = profile.MobileNumber;
                pr.ContactEmailAddress = profile.ContactEmailAddress;

                pr.StreetName = profile.StreetName;
                pr.HouseNumber = profile.HouseNumber;
                pr.HouseNumberAddition = profile.HouseNumberAddition;
                pr.ZipCode = profile.ZipCode;
                pr.City = profile.City;

                pr.IsSubscribedToGolfMagazine = profile.IsSubscribedToGolfMagazine;
            });
        }

        /// <summary>
        /// Returns the session token carried by the password-change response.
        /// </summary>
        public async Task<string> ChangePasswordAsync(string oldPassword, string newPassword)
        {
            try
            {
                // Tracked before the request, as in ChangeUsernameAsync.
                await Helpers.TrackerHelper.Tracker.TrackEvent("change_password");

                var changePasswordResponse = await _apiHelper.MakePut<ChangePasswordResponse>(
                    $"/api/account/1.0/ChangePassword",
                    content: null,
                    new Dictionary<string, string>
                    {
                            { "OldPassword", oldPassword },
                            { "NewPassword", newPassword }
                    },
                    true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                return changePasswordResponse.SessionToken;
            }
            catch (WebserviceException webserviceException)
            {
                // The same mapping as in ChangeUsernameAsync.
                if (webserviceException.ErrorCode == (int)ErrorCode.InvalidOldPassword)
                {
                    throw new InvalidOldPasswordException();
                }

                throw webserviceException;
            }
        }

        /// <summary>
        /// Sends the reset token with the trailing flag false and returns the server's
        /// TokenResponse unchanged.
        /// </summary>
        public async Task<TokenResponse> VerifyPasswordResetTokenAsync(string token)
        {
            var response = await _apiHelper.MakeGet<TokenResponse>(
                $"/api/account/1.0/ValidateResetToken",
                new Dictionary<string, string>
                {
                    { "Token", token },
                },
                null,
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<IEnumerable<MemberPreference>> GetMemberPreferencesAsync()
        {
            // The current session token is read from a newly created session-token manager and
            // passed as the Token entry.
            var response = await _apiHelper.MakeGet<MemberPreferencesResponse>(
                $"/api/account/1.0/GetMemberPreferences",
                new Dictionary<string, string>
                {
                    { "Token", SessionTokenManagerFactory.Create().SessionToken }
                },
                null,
                true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.MemberPreferences;
        }

        public async Task<IEnumerable<MemberPreference>> PutMemberPreferencesAsync(IEnumerable<MemberPreference> preferences)
        {
            // Returns the preference list from the server's response, not the list that was passed
            // in.
            var response = await _apiHelper.MakePut<MemberPreferencesResponse>(
                $"/api/account/1.0/PutMemberPreferences",
                content: preferences,
                null,
                true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.MemberPreferences;
        }

        public async Task<bool> ResetProfile()
        {
            // The event is tracked before the delete request. The method returns the server's
            // IsSuccess flag.
            await Helpers.TrackerHelper.Tracker.TrackEvent("reset_member");

            var response = await _apiHelper.MakeDelete<BaseResponse>(
                $"/api/account/1.0/ResetAccount",
                null,
                true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.IsSuccess;
        }

        public async Task UpdateEmailNotificationsSettingByGuidAsync(Guid memberId, bool receiveEmailNotifications)
        {
            // Both values are sent as strings; bool.ToString gives "True" or "False".
            var response = await _apiHelper.MakePost<BaseResponse>(
                $"/api/account/1.0/UpdateEmailNotificationsSettingByGuid",
                null,
                new Dictionary<string, string>
                {
                        { "MemberId", memberId.ToString() },
                        { "NotifyEmail", receiveEmailNotifications.ToString() },
                },
                false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        public async Task<string> GetLoginPassthroughTokenAsync()
        {
            try
            {
                // Requests a login token for the current session and returns only its Token field.
                var response = await _apiHelper.MakeGet<LoginPassthroughTokenResponse>(
                    $"/api/account/1.0/GetLoginToken",
                    null,
                    null,
                    true
                ).ConfigureAwait(false);

                return response.Token;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<LoginResponse> LoginByTokenAsync(string token)
        {
            Guid testGuid;
            // Only a token in Guid format is sent to the server. For example, "abc" fails TryParse
            // and throws InvalidLoginTokenException without any request.
            if (Guid.TryParse(token, out testGuid))
            {
                try
                {
                    var response = await _apiHelper.MakeGet<LoginResponse>(
                        $"/api/account/1.0/ValidateLoginToken",
                        new Dictionary<string, string>
                        {
                            { "Token", token }
                        },
                        null,
                        false
                    ).ConfigureAwait(false);

                    return response;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                throw new InvalidLoginTokenException();
            }
        }
    }
}
