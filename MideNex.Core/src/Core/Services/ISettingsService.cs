namespace MideNex.Core.Services
{
    public interface ISettingsService
    {
        /// <summary>
        /// Whether the user has seen the onboarding screen.
        /// </summary>
        bool HasSeenOnBoarding { get; set; }
        /// <summary>
        /// The Azure Notification Token used to connect to the Azure Notification Hub.
        /// </summary>
        string AzureNotificationToken { get; set; }
        /// <summary>
        /// Inidcates whether the user is logged in.
        /// </summary>
        bool IsLoggedIn { get; set; }
        /// <summary>
        /// Whether the app should show the application permission screen.
        /// </summary>
        bool ShowedPermissionIntroduction { get; set; }
        /// <summary>
        /// The member ID of the currently logged in user.
        /// </summary>
        int MemberId { get; set; }
        /// <summary>
        /// The session token returned from a successfull account login.
        /// </summary>
        string SessionToken { get; set; }
        /// <summary>
        /// Tracking for NotificationManager
        /// </summary>
        int NotificationPollTresholdMs { get; set; }
    }
}
