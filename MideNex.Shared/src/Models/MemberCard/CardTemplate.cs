/*
 * Card template holding an Id and its SVG markup.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.MemberCard
{
    public class CardTemplate
    {
        /// <summary>
        /// Obsolete alias that reads and writes Id, so both names share one stored value.
        /// </summary>
        [Obsolete("Replaced with Id")]
        public string Hash
        {
            get { return Id; }
            set { Id = value; }
        }

        public string Id { get; set; }

        public string Svg { get; set; }
    }
}
