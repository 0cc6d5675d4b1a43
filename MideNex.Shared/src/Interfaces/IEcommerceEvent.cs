namespace MideNex.Shared.Interfaces
{
    /// <summary>
    /// An e-commerce analytics event; the tracker tells the kinds apart by their class.
    /// </summary>
    public interface IEcommerceEvent
    {
    }
}
