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
        None,
        /// <summary>
        /// The portable (shared) assemblies; their registration takes the attributes left at All.
        /// </summary>
        XamarinPcl
    }
}
