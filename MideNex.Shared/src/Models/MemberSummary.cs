/*
 * Light member record: the Id from BaseModel plus three name strings.
 */
namespace MideNex.Shared.Models
{
    public class MemberSummary : BaseModel
    {
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
