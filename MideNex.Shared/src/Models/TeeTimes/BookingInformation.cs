/*
 * Request data for a tee-time booking: the booker, extra players, loop and course numbers, time
 * and hole count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace MideNex.Shared.Models.TeeTimes
{
    public class BookingInformation
    {
        public Booker Booker { get; set; }
        public List<AdditionalPlayer> AdditionalPlayers { get; set; }
        public int LoopNumber1 { get; set; }
        public int LoopNumber2 { get; set; }
        public int CourseNumber { get; set; }
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Checked only when DataAnnotations validation runs; assigning 0 or 30 through the setter
        /// is not rejected.
        /// </summary>
        [Range(1, 27)]
        public int Holes { get; set; }
    }

    public class AdditionalPlayer
    {
        public string Name { get; private set; }
        public int PlayerType { get; private set; }

        /// <summary>
        /// With no parameterless constructor, Json.NET builds instances here by matching name and
        /// playerType to keys; the private setters keep the values fixed afterwards.
        /// </summary>
        public AdditionalPlayer(string name, int playerType)
        {
            Name = name;
            PlayerType = playerType;
        }
    }
}
