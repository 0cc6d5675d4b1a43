/*
 * Navigation parameter that carries a member id together with an alternative title string.
 */
namespace MideNex.PresentationHints
{
    public class AwardParameter
    {
        public int MemberId { get; set; }
        
        public string AlternativeTitle { get; set; }
    }
}
