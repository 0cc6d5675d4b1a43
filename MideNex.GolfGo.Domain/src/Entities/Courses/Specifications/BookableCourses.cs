/*
 * A LinqBuilder course specification that keeps only courses whose IsBookable flag, fixed when the
 * course was constructed, is true.
 */
using System;
using System.Linq.Expressions;

namespace MideNex.GolfGo.Domain.Entities.Courses.Specifications
{
    public class BookableCourses:LinqBuilder.Internal.QuerySpecification<Course>
    {
        public BookableCourses():base()
        { }

        public override Expression<Func<Course, bool>> AsExpression()
        {
            return course => course.IsBookable;
        }
    }
}
