/*
 * Three display strings for a member card: title, course and subtitle.
 */
namespace MideNex.Shared.Models.MemberCard
{
    public class CardData
    {
        public string Title { get; set; }

        public string Course { get; set; }

        public string Subtitle { get; set; }
    }
}
