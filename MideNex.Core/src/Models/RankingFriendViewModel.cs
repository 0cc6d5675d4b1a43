/*
 * Extends a ranking entry with display logic: Me compares the entry's MemberId with the member id
 * stored in Settings, and RankTextColor is SecondaryBlue for that member and Gold for every other
 * entry.
 */
using MideNex.Common;
using MideNex.Helpers;
using MideNex.Shared;
using System.Drawing;

namespace MideNex.Models
{
    public class RankingFriendViewModel : RankingFriend
    {
        public bool Me
        {
            get
            {
                return (MemberId == Settings.MemberId);
            }
        }

        public Color RankTextColor
        {
            get
            {
                return (!Me) ? Colors.Gold : Colors.SecondaryBlue;
            }
        }
    }
}
