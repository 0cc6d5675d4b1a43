/*
 * Pairs a numeric country id with its display name.
 */
namespace MideNex.Shared.Models.Course
{
    public class Country
    {
        public int Id { get; set; }

        public string CountryName { get; set; }
    }
}
