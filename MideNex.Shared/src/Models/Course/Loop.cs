/*
 * One loop of a course, with its id, type and name, its categories, and whether qualifying play is
 * allowed on it.
 */
using System.Collections.Generic;
using MideNex.Shared.Enums;

namespace MideNex.Shared.Models.Course
{
    public class Loop : BaseModel
    {
        public int LoopId { get; set; }

        public LoopType LoopType { get; set; }

        public string Name { get; set; }

        public List<Category> Categories { get; set; }

        public bool CanPlayQualifying { get; set; }
    }
}
