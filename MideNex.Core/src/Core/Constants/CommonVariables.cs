using System;

namespace MideNex.Core.Constants
{
    /// <summary>
    /// Values shared by every environment. The API host comes from the setting MIDENEX_API_HOST
    /// (an environment variable, default "localhost"); each environment adds its own Port and
    /// ParsePort, so BaseUrl is http://host:Port and ParseUrl is http://host:ParsePort/parse/.
    /// </summary>
    public abstract class CommonVariables
    {
        public const string ApiHostSetting = "MIDENEX_API_HOST";

        public virtual string FacebookId => string.Empty;
        public virtual string FacebookAppName => string.Empty;

        /// <summary>
        /// Same interval as the event locations refresh in EventService: one hour.
        /// </summary>
        public virtual int RefreshEventLocationsSeconds => 3600;

        public abstract string ConnectionString { get; }
        public abstract string HubPath { get; }

        /// <summary>
        /// The bare host name, without scheme or port.
        /// </summary>
        public virtual string StrippedUrl
        {
            get
            {
                var host = Environment.GetEnvironmentVariable(ApiHostSetting);
                return string.IsNullOrWhiteSpace(host) ? "localhost" : host.Trim();
            }
        }

        public abstract int Port { get; }
        public abstract int ParsePort { get; }

        public abstract string Wso2ConsumerKey { get; }
        public abstract string Wso2ConsumerSecret { get; }

        public abstract string ParseApiKey { get; }
        public abstract string ParseApplicationId { get; }

        /// <summary>
        /// No path: every API call starts with '/'.
        /// </summary>
        public virtual string BaseUrl => $"http://{StrippedUrl}:{Port}";

        /// <summary>
        /// Ends with a slash, so the relative "login" and "logout" calls stay under /parse/.
        /// </summary>
        public virtual string ParseUrl => $"http://{StrippedUrl}:{ParsePort}/parse/";

        public virtual string NotificationAction => "action";
        public virtual string NotificationReferenceId => "referenceId";
        public virtual string NotificationNotificationId => "notificationId";

        public abstract string AppTitle { get; }

        public virtual string TermsAndConditionsLink => "https://www.sportbond.example/app/gebruikersvoorwaarden";
        public virtual string PrivacyLink => "https://www.sportbond.example/app/privacyverklaring";

        public abstract string GolfGoLinkToTerms { get; }
        public abstract string GolfGoLinkToPrivacy { get; }

        public virtual string ContactEmailAddress => "app@sportbond.example";
    }
}
