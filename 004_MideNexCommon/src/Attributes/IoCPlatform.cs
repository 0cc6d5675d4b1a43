namespace MideNex.Common.Attributes
{
    public enum IoCPlatform
    {
        iOS,
        Android,
        /// <summary>
        /// Attribute wildcard that matches whatever platform registration runs for.
        /// </summary>
        All,
        None
    }
}
