namespace MideNex.Shared.Enums.TeeTimes
{
    /// <summary>
    /// The types are flags 1 and 2; 0 means the course sets no limit.
    /// </summary>
    public enum AllowedPlayerTypes
    {
        NoLimits = 0,
        GreenFee = 1,
        HomeCourse = 2
    }
}
