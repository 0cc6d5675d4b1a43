namespace MideNex.Core.Interfaces
{
    /// <summary>
    /// The answer of IUserInteraction.MultipleChoiceAlert: 0 for buttonA, 1 for buttonB, 2 for
    /// the cancel button.
    /// </summary>
    public enum DialogButtonTypes
    {
        Positive,
        Neutral,
        Negative
    }
}
