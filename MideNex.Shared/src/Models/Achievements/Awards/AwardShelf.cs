/*
 * Groups a titled list of awards and a motivation text under one shelf type.
 */
using System.Collections.Generic;
using MideNex.Shared.Enums.Awards;

namespace MideNex.Shared.Models.Achievements.Awards {
    public class AwardShelf{
		public string Title { get; set; }
		public string MotivationText { get; set; }
        public List<Award> Awards { get; set; }
        public AwardShelfType Type { get; set; }
    }
}
