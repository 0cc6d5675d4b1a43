/*
 * Static access to persisted app settings split across two stores. Login state, session token,
 * member ids and the notification token go to secure storage as strings and are parsed back on
 * read. Everything else goes through an ISettings instance with typed defaults. CreatorFunc lets
 * that ISettings source be replaced and is filled lazily with CrossSettings.Current if unset.
 * ResetSettings returns the login-related values to their signed-out defaults.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.SecureStorage;
using System;

namespace MideNex.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Calls CreatorFunc on every access, so a function assigned before first use wins. If
        /// CreatorFunc is later set to null, the next access restores the CrossSettings.Current
        /// default.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                if (CreatorFunc == null)
                {
                    CreatorFunc = () => CrossSettings.Current;
                }
                return CreatorFunc();
            }
        }

        public static Func<ISettings> CreatorFunc { get; set; }

        public static bool IsLoggedIn
        {
            get
            {
                try
                {
                    // The value is stored via bool.ToString as "True" or "False", and a missing
                    // key reads as "False". A parse failure or any exception from secure storage
                    // reads as not logged in.
                    var isLoggedValueString = CrossSecureStorage.Current.GetValue(nameof(IsLoggedIn),false.ToString());
                    return bool.TryParse(isLoggedValueString, out var isLoggedOut) && isLoggedOut;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                CrossSecureStorage.Current.SetValue(nameof(IsLoggedIn),value.ToString());
            }
        }

        public static bool IsFirstRun
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsFirstRun), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsFirstRun),value); }
        }

        public static int NotificationCount
        {
            get { return AppSettings.GetValueOrDefault(nameof(NotificationCount),0); }
            set { AppSettings.AddOrUpdateValue(nameof(NotificationCount),value); }
        }

        public static string SessionToken
        {
            get
            {
                // A missing token reads as an empty string, not null.
                return CrossSecureStorage.Current.GetValue(nameof(SessionToken), string.Empty);
            }
            set
            {
                CrossSecureStorage.Current.SetValue(nameof(SessionToken), value);
            }
        }

        public static int NotificationPollTresholdMs
        {
            // The stored key lacks the "Ms" suffix of the property name, so renaming the key would
            // orphan saved values. The default of 180000 ms is 3 minutes.
            get { return AppSettings.GetValueOrDefault("NotificationPollTreshold",180000); }
            set { AppSettings.AddOrUpdateValue("NotificationPollTreshold",value); }
        }

        public static bool ShowAppStoreDialog
        {
            get { return AppSettings.GetValueOrDefault(nameof(ShowAppStoreDialog),false); }
            set { AppSettings.AddOrUpdateValue(nameof(ShowAppStoreDialog),value); }
        }

        public static int LocationTimeoutMs
        {
            // The default of 20000 ms is 20 seconds.
            get { return AppSettings.GetValueOrDefault(nameof(LocationTimeoutMs), 20000); }
            set { AppSettings.AddOrUpdateValue(nameof(LocationTimeoutMs),value); }
        }

        public static int LocationPollTresholdMs
        {
            // The key again differs from the property name. The default of 900000 ms is 15
            // minutes.
            get { return AppSettings.GetValueOrDefault("LocationPollTreshold",900000); }
            set { AppSettings.AddOrUpdateValue("LocationPollTreshold",value); }
        }

        public static int MemberId
        {
            get
            {
                // A missing or unparsable value reads as -1, the same value ResetSettings writes.
                var memberIdString = CrossSecureStorage.Current.GetValue(nameof(MemberId),"-1");
                return int.TryParse(memberIdString,out var memberId) ? memberId : -1;
            }
            set
            {
                CrossSecureStorage.Current.SetValue(nameof(MemberId),value.ToString());
            }
            
        }

        public static int MaxCoursesResult
        {
            get { return AppSettings.GetValueOrDefault(nameof(MaxCoursesResult),50); }
            set { AppSettings.AddOrUpdateValue(nameof(MaxCoursesResult),value); }
        }

        public static int TimeLinePageLimit
        {
            get { return AppSettings.GetValueOrDefault(nameof(TimeLinePageLimit),20); }
            set { AppSettings.AddOrUpdateValue(nameof(TimeLinePageLimit),value); }
        }

        public static int NumberOfGamesPlayed
        {
            // Reads -1, not 0, when nothing has been stored.
            get { return AppSettings.GetValueOrDefault(nameof(NumberOfGamesPlayed),-1); }
            set { AppSettings.AddOrUpdateValue(nameof(NumberOfGamesPlayed),value); }
        }

        public static Guid MemberGuidId
        {
            get
            {
                // A missing, empty or unparsable value reads as Guid.Empty, and writing Guid.Empty
                // stores a string that parses back to it.
                var memberGuidId = CrossSecureStorage.Current.GetValue(nameof(MemberGuidId), null);
                if (string.IsNullOrEmpty(memberGuidId))
                {
                    return Guid.Empty;
                }

                return Guid.TryParse(memberGuidId, out var guid) ? guid : Guid.Empty;
            }
            set
            {
                CrossSecureStorage.Current.SetValue(nameof(MemberGuidId),value.ToString());

            }
        }

        public static bool HasSeenOnBoarding
        {
            get { return AppSettings.GetValueOrDefault(nameof(HasSeenOnBoarding), false); }
            set { AppSettings.AddOrUpdateValue(nameof(HasSeenOnBoarding), value); }
        }

        public static string AzureNotificationToken
        {
            get
            {
                // Unlike SessionToken, a missing notification token reads as null.
                return CrossSecureStorage.Current.GetValue(nameof(AzureNotificationToken), null);
            }
            set
            {
                CrossSecureStorage.Current.SetValue(nameof(AzureNotificationToken), value);
            }
        }
        public static bool ShowedPermissionIntroduction
        {
            get { return AppSettings.GetValueOrDefault(nameof(ShowedPermissionIntroduction), false); }
            set { AppSettings.AddOrUpdateValue(nameof(ShowedPermissionIntroduction), value); }
        }

        public static void ResetSettings()
        {
            // Resets only these six values; IsFirstRun, HasSeenOnBoarding,
            // ShowedPermissionIntroduction, the thresholds and the other settings keep their
            // stored values. TimeLinePageLimit is written back to its default of 20.
            IsLoggedIn = false;
            NotificationCount = 0;
            TimeLinePageLimit = 20;
            SessionToken = string.Empty;
            MemberId = -1;
            MemberGuidId = Guid.Empty;
        }
    }
}
