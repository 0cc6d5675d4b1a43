/*
 * Config response made of integer-keyed string values.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace MideNex.Shared.Responses.ConfigurationService
{
    public class GetConfigResponse : BaseResponse
    {
        public ReadOnlyCollection<Property> Config { get; set; }
    }

    public class Property
    {
        /// <summary>
        /// The internal setters block outside code, while JsonProperty still lets Json.NET fill
        /// them.
        /// </summary>
        [JsonProperty]
        public int Key { get; internal set; }

        [JsonProperty]
        public string Value { get; internal set; }
    }
}
