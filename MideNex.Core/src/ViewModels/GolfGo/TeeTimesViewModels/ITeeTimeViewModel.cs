namespace MideNex.ViewModels.GolfGo.TeeTimesViewModels
{
    /// <summary>
    /// A cell of the tee time list: a row of tee times or a group header.
    /// </summary>
    public interface ITeeTimeViewModel
    {
    }
}
