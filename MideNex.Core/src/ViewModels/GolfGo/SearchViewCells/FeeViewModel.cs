/*
 * Picks the fee to show for a course and formats it as price markup, using a zero amount to mean
 * unknown.
 */
namespace MideNex.ViewModels.GolfGo.SearchViewCells
{
    public class FeeViewModel
    {
        private const string _unknownLong = "onbekend tarief";
        private const string _unknownShort = "-";
        private double _fee;
        private bool _shortUnknownNotation;

        public double Amount => _fee;

        /// <summary>
        /// Example: a fee of 35 gives "&lt;light&gt;v.a.&lt;/light&gt; € 35,- p.p."; 0 gives the
        /// short or long unknown text.
        /// </summary>
        public string Price => _fee == 0
            ? UnknownText
            : $"<light>v.a.</light> € {_fee},- p.p.";

        private string UnknownText => _shortUnknownNotation ? _unknownShort : _unknownLong;

        public FeeViewModel Prepare(MideNex.GolfGo.Domain.Entities.Course course, int? holes, bool shortUnknownNotation = false)
        {
            _shortUnknownNotation = shortUnknownNotation;

            // A null course leaves the fee at 0, so the unknown text is shown.
            if (course == null) return this;

            // With no hole count the general fee is used. With a count, below 10 picks
            // NineHolesFee, e.g. 9, and anything else EighteenHolesFee, e.g. 18, but only when
            // both are non-zero; otherwise the fee stays 0.
            if (!holes.HasValue)
                _fee = course.Fee;
            else if (course.NineHolesFee != 0 && course.EighteenHolesFee != 0)
                _fee = holes < 10 ? course.NineHolesFee : course.EighteenHolesFee;

            return this;
        }
    }
}
