/*
 * Codes 1 to 10 for a reason out; the default 0 matches none of them, so an unset value can be
 * told apart.
 */
namespace MideNex.Shared.Enums
{
    public enum ReasonOut
    {
        NaarEenAndereGolfclub = 1,
        Overleden = 2,
        NaarBuitenland = 3,
        StoptTijdelijkMetGolfen = 4,
        StoptDefinitiefMetGolfen = 5,
        AdministratiefVerwijderd = 6,
        WordtnNetClubgebonden = 7,
        Overig = 8,
        NietBetaald = 9,
        DubbelGecommuniceerd = 10
    }
}
