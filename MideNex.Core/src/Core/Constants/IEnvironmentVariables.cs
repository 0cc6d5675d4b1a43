/*
 * Defines the per-environment settings that DevelopmentVariables and ProductionVariables implement
 * on top of CommonVariables. Code that reads these members gets the values of whichever
 * implementation is in use.
 */
namespace MideNex.Core.Constants
{
    public interface IEnvironmentVariables
    {
        string FacebookId { get; }
        string FacebookAppName { get; }
        int RefreshEventLocationsSeconds { get; }

        string ConnectionString { get; }
        string HubPath { get; }
        string StrippedUrl { get; }
        /// <summary>
        /// Port and ParsePort are separate values: 8243 and 8443 in development, 8245 and 8445 in
        /// production.
        /// </summary>
        int Port { get; }

        int ParsePort { get; }

        string Wso2ConsumerKey { get; }
        string Wso2ConsumerSecret { get; }

        string ParseApiKey { get; }
        string ParseApplicationId { get; }

        string BaseUrl { get; }
        string ParseUrl { get; }
        string NotificationAction { get; }
        string NotificationReferenceId { get; }
        string NotificationNotificationId { get; }
        string AppTitle { get; }
        string TermsAndConditionsLink { get; }
        string PrivacyLink { get; }

        string GolfGoLinkToTerms { get; }
        string GolfGoLinkToPrivacy { get; }

        string ContactEmailAddress { get;  }
    }
}
