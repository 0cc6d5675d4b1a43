// Stands in for Acr.UserDialogs: dialogs print on the console; a date prompt or action sheet reads the person's answer from the next line of standard input.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();

        /// <summary>
        /// Takes the Android activity the dialogs would be shown on; the console needs none.
        /// </summary>
        public static void Init(object activity)
        {
        }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null);
        IDisposable ActionSheet(ActionSheetConfig config);
    }

    public class ConsoleUserDialogs : IUserDialogs
    {
        /// <summary>
        /// Returns at once after printing, whereas the library's alert task ends only when the
        /// person dismisses the alert.
        /// </summary>
        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            Console.WriteLine($"[Melding] {config.Message} [{config.OkText}]");
            return Task.CompletedTask;
        }

        public Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null)
        {
            Console.WriteLine($"[Datum] {config.SelectedDate:yyyy-MM-dd}; typ een datum (jjjj-mm-dd) voor {config.OkText}, iets anders voor {config.CancelText}");
            var ok = DateTime.TryParseExact(Console.ReadLine()?.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date);
            return Task.FromResult(new DatePromptResult(ok, date));
        }

        /// <summary>
        /// Blocks on standard input and runs the chosen action before returning; the library shows
        /// the sheet and returns at once, and its disposable closes the sheet, while this one's
        /// Dispose does nothing.
        /// </summary>
        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            Console.WriteLine("[Keuze]");
            for (var i = 0; i < config.Options.Count; i++)
                Console.WriteLine($"  {i + 1}. {config.Options[i].Text}");
            Console.WriteLine($"  typ een nummer, iets anders voor {config.Cancel?.Text}");
            var chosen = int.TryParse(Console.ReadLine()?.Trim(), out var number) && number >= 1 && number <= config.Options.Count
                ? config.Options[number - 1]
                : config.Cancel;
            chosen?.Action?.Invoke();
            return new Dismissed();
        }

        private class Dismissed : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
