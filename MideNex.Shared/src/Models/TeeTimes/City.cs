namespace MideNex.Shared.Models.TeeTimes
{
    /// <summary>
    /// City to search tee times in.
    /// </summary>
    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
