/*
 * Bronze variant of the shelf award: after the base constructor runs, it sets the bronze colour
 * set and the Bronze award type.
 */
using MideNex.Shared;
using MideNex.Shared.Enums.Awards;

namespace MideNex
{
    public class BronzeAwardOnShelf : AwardOnShelf
    {
        public BronzeAwardOnShelf()
        {
            PrimaryColor = Colors.Bronze;
            SecondaryColor = Colors.BronzeSecondary;
            ShadowColor = Colors.BronzeShadow;

            AwardType = AwardType.Bronze;
        }
    }
}
