/*
 * One handicap change: its date, the new handicap and an optional difference. The classification
 * and a long-form date text are both derived on each read, not stored.
 */
using System;
using System.Globalization;
using MideNex.Shared.Extensions;
using MideNex.Shared.Helpers;
using Newtonsoft.Json;
using Fenmenix.Plugin.Helpers;

namespace MideNex.Shared
{
    public class HandicapMutation
    {
        public DateTime Date { get; set; }
        public decimal Handicap { get; set; }
        public HandicapClassification CurrentHandicapClassification
        {
            get { return HandicapClassificationHelper.GetHandicapClassification(Handicap); }
        }
        public decimal? HandicapDifference { get; set; }
        public string FormattedDate
        {
            get
            {
                // Always formats in the nl-NL culture, whatever the device settings, with the
                // month name written out.
                var culture = new CultureInfo("nl-NL");
                return Date.ToString("d MMMM yyyy", culture);
            }
        }

        /// <summary>
        /// Newtonsoft.Json runs this once after deserializing, passing Date through UtcToLocal so
        /// later reads see the converted value. Setting Date in code does not trigger it.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            Date = Date.UtcToLocal();
        }
    }
}
