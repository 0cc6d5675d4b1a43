/*
 * Response flag for whether a loop qualifies; with no access modifier it is visible only inside
 * this assembly.
 */
namespace MideNex.Shared.Responses.CourseService
{
    class IsLoopQualifyingResponse : BaseResponse
    {
        public bool IsQualifying { get; set; }
    }
}
