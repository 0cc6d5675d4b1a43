/*
 * Deserializes a handicap summary in which the low index arrives as a value paired with an is_set
 * flag. OutsystemsNullableDecimal holds that pair. The response's JsonConstructor turns it into a
 * nullable decimal that stays null unless the flag is true. Most fields are readonly, so the
 * constructor must set them all, including the inherited success and error values.
 */
using MideNex.Shared.Models.ScoreCard;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class OutsystemsNullableDecimal
    {
        public readonly decimal Value;
        public readonly bool? IsSet;

        [JsonConstructor]
        public OutsystemsNullableDecimal(decimal value, bool is_set)
        {
            this.Value = value;
            this.IsSet = is_set;
        }
    }

    public class GetHandicapIndexSummaryReponse : BaseResponse
    {
        public readonly double HandicapIndex;
        public readonly decimal? LowHandicapIndex;
        public List<HandicapSummary> HandicapSummary;
        public readonly bool IsCapApplied;

        [JsonConstructor]
        public GetHandicapIndexSummaryReponse(double handicapIndex, OutsystemsNullableDecimal lowhandicapIndex, bool is_cap_applied, List<HandicapSummary> handicapSummary, bool isSuccess, string errorMessage, int errorCode)
        {
            this.HandicapIndex = handicapIndex;
            // Example: {value: 12.3, is_set: false}, or no object at all, leaves LowHandicapIndex
            // null; with is_set true it becomes 12.3.
            if (lowhandicapIndex != null && lowhandicapIndex.IsSet.HasValue && lowhandicapIndex.IsSet.Value)
            {
                this.LowHandicapIndex = lowhandicapIndex.Value;
            }
            this.IsCapApplied = is_cap_applied;
            this.HandicapSummary = handicapSummary;

            this.IsSuccess = isSuccess;
            this.ErrorMessage = errorMessage;
            this.ErrorCode = errorCode;
        }
    }
}
