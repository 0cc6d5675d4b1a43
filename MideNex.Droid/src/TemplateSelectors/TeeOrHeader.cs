namespace MideNex.Droid.TemplateSelectors
{
    /// <summary>
    /// View types of the GolfGo tee time rows.
    /// </summary>
    public enum TeeOrHeader
    {
        Tee = 0,
        Header = 1
    }
}
