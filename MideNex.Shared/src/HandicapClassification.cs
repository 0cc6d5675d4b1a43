/*
 * Handicap classification kinds are numbered implicitly 0 to 2, with EgaHandicap first and as the
 * default.
 */
namespace MideNex.Shared
{
    public enum HandicapClassification
    {
        EgaHandicap,
        CoursePermission,
        CertificateOfMembership
    }
}
