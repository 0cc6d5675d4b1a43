/*
 * Gold variant of the shelf award: after the base constructor runs, it sets the gold colour set
 * and the Gold award type.
 */
using MideNex.Shared;
using MideNex.Shared.Enums.Awards;

namespace MideNex
{
    public class GoldAwardOnShelf : AwardOnShelf
    {
        public GoldAwardOnShelf()
        {
            PrimaryColor = Colors.Gold;
            SecondaryColor = Colors.GoldSecondary;
            ShadowColor = Colors.GoldShadow;

            AwardType = AwardType.Gold;
        }
    }
}
