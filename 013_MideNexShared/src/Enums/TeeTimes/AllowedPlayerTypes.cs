namespace MideNex.Shared.Enums.TeeTimes
{
    /// <summary>
    /// Numbered 1 and 2, so the default 0 names neither type.
    /// </summary>
    public enum AllowedPlayerTypes
    {
        GreenFee = 1,
        HomeCourse = 2
    }
}
