/*
 * Party sizes from one to four, each value equal to its player count.
 */
namespace MideNex.GolfGo.Domain.Entitites.Enums
{
    public enum Players
    {
        OnePlayer = 1,
        TwoPlayers = 2,
        ThreePlayers =3,
        FourPlayers = 4
    }
}
