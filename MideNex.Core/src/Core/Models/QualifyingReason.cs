namespace MideNex.Core.Models
{
    /// <summary>
    /// Readable explanation of why a member cannot play a qualifying round.
    /// </summary>
    public class QualifyingReason
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
