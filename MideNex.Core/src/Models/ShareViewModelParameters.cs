/*
 * Bundles the title, text and link that are passed into sharing as one parameter object.
 */
namespace MideNex.Models
{
    public class ShareViewModelParameters
    {
        public string Title { get; set; }
        public string ShareText { get; set; }
        public string ShareLink { get; set; }
    }
}
