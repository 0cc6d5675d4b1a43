/*
 * Describes one course loop: its name, number, type and flags.
 */
using MideNex.Shared.Enums.TeeTimes;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes
{
    public class Loop
    {
        public string Name { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Reads and writes the enum under the key LoopTypeId instead of LoopType.
        /// </summary>
        [JsonProperty("LoopTypeId")]
        public LoopType LoopType { get; set; }
        public bool Is18Holes { get; set; }
        public bool IsQualifying { get; set; }
    }
}
