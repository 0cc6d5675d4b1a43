/*
 * Supplies the production values of IEnvironmentVariables and is tagged with
 * RegisterInterfaceAsDynamic for AppEnvironment.Production. It overrides the same CommonVariables
 * members as the development class, with its own hub path, ports and shared access key name.
 * Interface members not overridden here come from CommonVariables.
 */
using MideNex.Common.Attributes;
using MideNex.Common;

namespace MideNex.Core.Constants
{
    [RegisterInterfaceAsDynamic(AppEnvironment.Production)]
    public class ProductionVariables : CommonVariables, IEnvironmentVariables
    {
        public override string ConnectionString => "Endpoint=sb://hub-namespace.example/;SharedAccessKeyName=DefaultFullSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";

        public override string HubPath => "midenex-prod";
        public override int Port => 8245;
        public override int ParsePort => 8445;

        public override string Wso2ConsumerKey => "YOUR_WSO2_CONSUMER_KEY";
        public override string Wso2ConsumerSecret => "YOUR_WSO2_CONSUMER_SECRET";

        public override string ParseApiKey => "YOUR_PARSE_API_KEY";
        public override string ParseApplicationId => "YOUR_PARSE_APPLICATION_ID";

        /// <summary>
        /// AppTitle is "Prod" here and "Dev" in development.
        /// </summary>
        public override string AppTitle => "Prod";

        public override string GolfGoLinkToTerms => "https://www.sportbond.example/golfgo/gebruikersvoorwaarden";

        public override string GolfGoLinkToPrivacy => "https://www.sportbond.example/golfgo/privacyverklaring";
    }
}
