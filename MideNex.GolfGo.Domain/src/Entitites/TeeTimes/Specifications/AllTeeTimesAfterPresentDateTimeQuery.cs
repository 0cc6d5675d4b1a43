/*
 * A LinqBuilder tee time specification that keeps tee times at or after the current local time of
 * day. It compares the time of day only and ignores any date.
 */
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using System;
using System.Linq.Expressions;

namespace MideNex.GolfGo.Domain.Entitites.TeeTimes.Specifications
{
    public class AllTeeTimesAfterPresentDateTimeQuery : LinqBuilder.Internal.QuerySpecification<TeeTime>
    {
        public AllTeeTimesAfterPresentDateTimeQuery() : base()
        { }

        public override Expression<Func<TeeTime, bool>> AsExpression()
        {
            // The clock is read whenever the expression runs, so at 14:05 a 14:00 tee time fails
            // and a 14:10 one passes.
            return teeTime => teeTime.Time >= DateTime.Now.ToLocalTime().TimeOfDay;
        }
    }
}
