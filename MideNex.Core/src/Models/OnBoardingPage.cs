/*
 * Data for one onboarding page: a title, two image strings and a System.Drawing color for the
 * page.
 */
using System.Drawing;

namespace MideNex.Models
{
    public class OnBoardingPage
    {
        public string Title { get; set; }
        public string MainImage { get; set; }
        public string SmallImage { get; set; }        
        public Color PageColor { get; set; }
    }
}
