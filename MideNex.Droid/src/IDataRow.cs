namespace MideNex.Droid
{
    /// <summary>
    /// A row with a title and a value.
    /// </summary>
    public interface IDataRow
    {
        string Title { get; set; }
        string Value { get; set; }
    }

    /// <summary>
    /// A row with an optional hint beside its value.
    /// </summary>
    public interface IOptional
    {
        string Optional { get; set; }
    }

    /// <summary>
    /// A row whose value is a tappable text.
    /// </summary>
    public interface IClickableDataRow
    {
        CustomTextView ClickButton { get; set; }
    }
}
