/*
 * Full course record: the summary fields plus its loops and local rules text.
 */
using System.Collections.Generic;

namespace MideNex.Shared.Models.Course
{
    public class Course : CourseSummary
    {
        public List<Loop> Loops { get; set; }

        public string LocalRules { get; set; }
    }
}
