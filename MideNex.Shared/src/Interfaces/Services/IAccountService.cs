/*
 * Contract for account operations: login by password or by token, logout, registration and a
 * membership check, reading, updating and resetting a profile, password and username changes,
 * several token checks, and reading and writing member preferences.
 */
using MideNex.Shared.Models;
using MideNex.Shared.Responses.AccountService;
using System;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IAccountService
    {
        Task<LoginResponse> LoginAsync(string username, string password);
        Task<bool> LogoutAsync(string token);
        Task<RegistrationResponse> RegisterAsync(string cynelixNumber, string barcode, string username, string password);
        /// <summary>
        /// Takes cynelixNumber as int here, but as string in RegisterAsync.
        /// </summary>
        Task<GetRegisterCheckResponse> IsCynelixMemberAsync(int cynelixNumber, string barcode, string emailAdress);
        /// <summary>
        /// memberId and sessionToken are optional and default to null, and the result type is
        /// written out in full as Models.Profile.
        /// </summary>
        Task<MideNex.Shared.Models.Profile> GetProfileAsync(Guid memberGuid, int? memberId = null, string sessionToken = null);
        Task<TokenResponse> VerifyPasswordResetTokenAsync(string token);
        Task<bool> ForgotPasswordAsync(string username);
        Task ChangePasswordByTokenAsync(string token, string password);
        Task<string> ChangePasswordAsync(string oldPassword, string newPassword);
        /// <summary>
        /// A username change takes the current password, and a separate method verifies a
        /// change-username token.
        /// </summary>
        Task ChangeUsernameAsync(string password, string newUsername);
        Task VerifyChangeUsernameTokenAsync(string token);
        Task ActivateProfile(string token);
        Task UpdateProfileAsync(PutProfile profile);
        Task<System.Collections.Generic.IEnumerable<MemberPreference>> GetMemberPreferencesAsync();
        /// <summary>
        /// Returns a preference collection, of the same type the getter returns.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<MemberPreference>> PutMemberPreferencesAsync(System.Collections.Generic.IEnumerable<MemberPreference> preferences);
        Task UpdateEmailNotificationsSettingByGuidAsync(Guid memberId, bool receiveEmailNotifications);
		Task<bool> ResetProfile();
		/// <summary>
		/// GetLoginPassthroughTokenAsync returns a token string, and LoginByTokenAsync logs in with
		/// a token and gives the same LoginResponse type as LoginAsync.
		/// </summary>
		Task<string> GetLoginPassthroughTokenAsync();
		Task<LoginResponse> LoginByTokenAsync(string token);
	}
}
