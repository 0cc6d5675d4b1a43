/*
 * Row view model that wraps a Player for lists, exposing its type as display text and an underline
 * flag. Prepare sets the player and returns the instance, so it can be chained straight after IoC
 * construction.
 */
using MideNex.Shared.Domain.Entities;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.GolfGo.AddPlayerViewModels
{
    public class PlayerViewModel : MvxViewModel
    {
        public string RemoveLabel => "Verwijderen";
        
        public Player Player { get; private set; }

        /// <summary>
        /// Empty when the player has no type; Player is read directly, so Prepare must have run
        /// first.
        /// </summary>
        public string PlayerTypeText => !Player.PlayerType.HasValue
            ? string.Empty
            : PlayerHelpers.GetPlayerTypeText(Player.PlayerType.Value);
        public bool ShowUnderline { get; private set; } = true;

        public PlayerViewModel Prepare(Player player)
        {
            Player = player;

            return this;
        }

        public void SetShowUnderline(bool showUnderline)
        {
            ShowUnderline = showUnderline;
        }
    }
}
