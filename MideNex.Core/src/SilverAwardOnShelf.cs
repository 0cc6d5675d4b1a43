/*
 * Silver variant of the shelf award: after the base constructor runs, it sets the silver colour
 * set and the Silver award type.
 */
using MideNex.Shared;
using MideNex.Shared.Enums.Awards;

namespace MideNex
{
    public class SilverAwardOnShelf : AwardOnShelf
    {
        public SilverAwardOnShelf()
        {
            PrimaryColor = Colors.Silver;
            SecondaryColor = Colors.SilverSecondary;
            ShadowColor = Colors.SilverShadow;

            AwardType = AwardType.Silver;
        }
    }
}
