/*
 * Progress indicator: show with or without a status text, dismiss, and a visibility query.
 */
namespace MideNex
{
    public interface IProgressIndicator
    {
        void Show();
        void Show(string status);
        void Dismiss();
        bool IsVisible { get; }
    }
}
