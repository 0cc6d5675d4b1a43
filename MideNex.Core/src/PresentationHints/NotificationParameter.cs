namespace MideNex.PresentationHints
{
    /// <summary>
    /// Navigation parameter; false by default means hint-driven navigation.
    /// </summary>
    public class NotificationParameter
    {
        //optional parameter to have the viewmodel know it was navigated to from the ui and not from a presentation hint
        public bool NavigateFromVm { get; set; } = false;
    }
}
