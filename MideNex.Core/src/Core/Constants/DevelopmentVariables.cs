/*
 * Supplies the development values of IEnvironmentVariables and is tagged with
 * RegisterInterfaceAsDynamic for AppEnvironment.Development. It overrides CommonVariables members
 * for the hub connection, ports, consumer and API keys, app title and GolfGo links. Interface
 * members not overridden here come from CommonVariables.
 */
using MideNex.Common.Attributes;
using MideNex.Common;

namespace MideNex.Core.Constants
{
    [RegisterInterfaceAsDynamic(AppEnvironment.Development)]
    public class DevelopmentVariables : CommonVariables, IEnvironmentVariables
    {
        public override string ConnectionString => "Endpoint=sb://hub-namespace.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        public override string HubPath => "midenex-dev";
        /// <summary>
        /// Port 8243 and ParsePort 8443 differ from production's 8245 and 8445, so each environment
        /// reaches its own endpoints.
        /// </summary>
        public override int Port => 8243;
        public override int ParsePort => 8443;

        public override string Wso2ConsumerKey => "YOUR_WSO2_CONSUMER_KEY";
        public override string Wso2ConsumerSecret => "YOUR_WSO2_CONSUMER_SECRET";

        public override string ParseApiKey => "YOUR_PARSE_API_KEY";
        public override string ParseApplicationId => "YOUR_PARSE_APPLICATION_ID";

        public override string AppTitle => "Dev";

        public override string GolfGoLinkToTerms => "https://www.sportbond.example/golfgo/gebruikersvoorwaarden";

        public override string GolfGoLinkToPrivacy => "https://www.sportbond.example/golfgo/privacyverklaring";
    }
}
