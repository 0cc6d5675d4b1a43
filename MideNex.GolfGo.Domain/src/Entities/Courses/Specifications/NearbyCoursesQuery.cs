/*
 * A LinqBuilder course specification that keeps only courses whose IsNearby flag, fixed when the
 * course was constructed, is true.
 */
using System;
using System.Linq.Expressions;

namespace MideNex.GolfGo.Domain.Entities.Courses.Specifications
{
    public class NearbyCoursesQuery : LinqBuilder.Internal.QuerySpecification<Course>
    {
        public NearbyCoursesQuery() : base()
        { }

        public override Expression<Func<Course, bool>> AsExpression()
        {
            return course => course.IsNearby;
        }
    }
}
