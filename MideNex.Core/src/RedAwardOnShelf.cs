/*
 * Red variant of the shelf award: it sets the red colour set and leaves AwardType at its default
 * value.
 */
using MideNex.Shared;

namespace MideNex
{
    public class RedAwardOnShelf : AwardOnShelf
    {
        public RedAwardOnShelf()
        {
            PrimaryColor = Colors.PrimaryRed;
            SecondaryColor = Colors.PrimaryRed;
            ShadowColor = Colors.PrimaryRedDark;
        }
    }
}
