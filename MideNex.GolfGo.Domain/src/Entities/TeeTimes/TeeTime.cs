/*
 * Builds a tee time from raw strings by parsing the start time and up to two loop numbers, and
 * keeps the exclusivity and hole range as given.
 */
using System;
using System.Collections.Generic;

namespace MideNex.GolfGo.Domain.Entities.TeeTimes
{
    public class TeeTime
    {
        public TeeTime(string time, string loop1, string loop2, int exclusive, int minHoles, int maxHoles)
        {

            // A time that fails to parse falls back to midnight instead of throwing; for example
            // "08:30" becomes 08:30, while "abc" becomes 00:00.
            if (!TimeSpan.TryParse(time, out this.Time))
                this.Time = new TimeSpan(0, 0, 0);

            this.Loops = new List<int>();
            // Loop strings that are not integers are skipped, so Loops holds zero, one or two
            // entries; loop1 "3" with loop2 "" gives [3].
            if (int.TryParse(loop1, out int temp))
                this.Loops.Add(temp);

            if (int.TryParse(loop2, out temp))
                this.Loops.Add(temp);

            this.Exclusive = exclusive;
            this.MinHoles = minHoles;
            this.MaxHoles = maxHoles;
        }

        public readonly TimeSpan Time;
        public readonly List<int> Loops;
        public readonly int Slots;
        public readonly int Exclusive;
        public readonly int MinHoles;
        public readonly int MaxHoles;
    }
}
