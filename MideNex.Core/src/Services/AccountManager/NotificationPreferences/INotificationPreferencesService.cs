/*
 * Loads and updates member preferences. GetMemberPreferenceEnabled is synchronous and checks one
 * Preferences value inside a list the caller passes in, so that list must be fetched first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Models;

namespace MideNex.Services.AccountManager.NotificationPreferences
{
    public interface INotificationPreferencesService
    {
      Task<MemberPreference> UpdateMemberPreference(MemberPreference preference);
      Task<List<MemberPreference>> GetMemberPreferences();
      bool GetMemberPreferenceEnabled(List<MemberPreference> preferences, Preferences preference);
    }
}
