/*
 * Plain exception, not a webservice one, that carries the course id and loop id of a loop that was
 * not found.
 */
using System;

namespace MideNex.Shared.Exceptions
{
    public class LoopNotFoundException : Exception
    {
        public LoopNotFoundException(int courseId, int loopId)
        {
            CourseId = courseId;
            LoopId = loopId;
        }

        public int CourseId { get; set; }
        public int LoopId { get; set; }
    }
}
