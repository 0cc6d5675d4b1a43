// Stands in for Acr.UserDialogs' dialog settings and results: the members the app sets and reads.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    /// <summary>
    /// OkText starts null in this stub; in Acr.UserDialogs it starts as the library's default OK
    /// text.
    /// </summary>
    public class AlertConfig
    {
        public string OkText { get; set; }
        public string Message { get; set; }
    }

    public enum iOSPickerStyle
    {
        Wheels
    }

    public class DatePromptConfig
    {
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public DateTime? SelectedDate { get; set; }
        public iOSPickerStyle iOSPickerStyle { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }

    public class ActionSheetConfig
    {
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();
        public ActionSheetOption Cancel { get; set; }
        public bool UseBottomSheet { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; }
        public Action Action { get; }
    }
}
