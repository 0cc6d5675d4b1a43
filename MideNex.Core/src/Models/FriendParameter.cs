/*
 * Wraps a single member id so it can be passed as one navigation parameter.
 */
namespace MideNex.Models
{
    public class FriendParameter
    {
        public int MemberId { get; set; }
    }
}
