/*
 * A LinqBuilder tee time specification whose expression is the constant true, so every tee time
 * passes and none is filtered.
 */
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using System;
using System.Linq.Expressions;

namespace MideNex.GolfGo.Domain.Entitites.TeeTimes.Specifications
{
    public class AllTeeTimesQuery:LinqBuilder.Internal.QuerySpecification<TeeTime>
    {
        public AllTeeTimesQuery() : base()
        { }

        public override Expression<Func<TeeTime, bool>> AsExpression()
        {
            return teeTime => true;
        } 
    }
}
