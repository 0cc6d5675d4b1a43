namespace MideNex.Droid.TemplateSelectors
{
    /// <summary>
    /// View types of the GolfGo search rows.
    /// </summary>
    public enum CityOrCourse
    {
        City = 0,
        Course = 1,
        Header = 2
    }
}
