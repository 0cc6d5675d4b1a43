/*
 * Carries a title and its body text together as one navigation parameter.
 */
namespace MideNex.PresentationHints
{
    public class ContentPageParameter
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
