/*
 * Defines dialogs. The two Confirm overloads differ only in callback type, so a parameterless
 * lambda binds to Action and a one-argument lambda to Action<bool>. MultipleChoiceAlert reports
 * the choice as an int.
 */
using System;

namespace MideNex.Core.Interfaces
{
    public interface IUserInteraction
    {
        void Confirm(string message, Action okClicked, string title = null, string okButton = "OK",
            string cancelButton = "Cancel");

        void Confirm(string message, Action<bool> okClicked, string title = null, string okButton = "OK",
            string cancelButton = "Cancel");

        void MultipleChoiceAlert(string message, Action<int> answer, string title, string buttonA, string buttonB,
            string cancelButton);

        void Alert(string message, Action okCallback = null, string title = "", string okButton = "OK");
    }
}
