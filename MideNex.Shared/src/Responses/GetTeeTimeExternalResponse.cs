/*
 * Maps the external tee-time JSON, whose fields are lower-case, onto the common envelope. The
 * envelope's success flag, code and message are derived from the nested error object instead of
 * being stored. The setters still write the base fields, but the overridden getters never read
 * them. The payload is read through JsonObjectOrEmptyArrayConverter.
 */
using MideNex.Shared.Converters;
using MideNex.Shared.Models.TeeTimes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MideNex.Shared.Responses
{
    public class GetTeeTimeExternalResponse : BaseResponse
    {
        public string function { get; set; }
        public string start { get; set; }
        public string end { get; set; }

        public Error error { get; set; }
        [JsonConverter(typeof(JsonObjectOrEmptyArrayConverter<PayLoad>))]
        public PayLoad payload { get; set; }

        // Overrides
        public override bool IsSuccess { get => error == null || error.code == 0; set => base.IsSuccess = value; }
        /// <summary>
        /// Example: error {code: 5} gives ErrorCode 5 and IsSuccess false, while a missing error
        /// gives 0 and true.
        /// </summary>
        public override int ErrorCode { get => error != null ? error.code : 0; set => base.ErrorCode = value; }
        public override string ErrorMessage { get => error?.message; set => base.ErrorMessage = value; }

    }

    public class Error
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    public class PayLoad
    {
        public IEnumerable<TeeTime> times { get; set; }
    }
}
