/*
 * Wraps the injected account service for member notification preferences: it fetches the full
 * list, updates one preference and reports whether a given preference is enabled. MvvmCross fills
 * AccountService through property injection, so every method depends on that injection having
 * happened first.
 */
using MideNex.Common.Attributes;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MvvmCross.IoC;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex.Services.AccountManager.NotificationPreferences
{
    [RegisterInterfaceAsLazySingleton]
    public class NotificationPreferencesService : INotificationPreferencesService
    {
        [MvxInject]
        public IAccountService AccountService { get; set; }

        public async Task<List<MemberPreference>> GetMemberPreferences()
        {
            return (await AccountService.GetMemberPreferencesAsync().ConfigureAwait(false)).ToList();
        }
        public async Task<MemberPreference> UpdateMemberPreference(MemberPreference preference)
        {
            // Sends a one-element list, then picks the returned entry with the same PreferenceId;
            // the result is null if the response holds no match.
            return (await AccountService.PutMemberPreferencesAsync(new List<MemberPreference>() { preference}).ConfigureAwait(false)).ToList().FirstOrDefault(cw => cw.PreferenceId == preference.PreferenceId);
        }
        public bool GetMemberPreferenceEnabled(List<MemberPreference> preferences, Preferences preference)
        {
            // The Any check guards the Enabled read, so an absent preference gives false instead
            // of a null dereference; if there are duplicates, the first match decides.
            return preferences.Any(cw => cw.PreferenceId == preference) && preferences.FirstOrDefault(cw => cw.PreferenceId == preference).Enabled;
        }
    }
}
