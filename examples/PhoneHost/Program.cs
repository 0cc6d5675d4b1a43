// The phone's part, on a machine with no Android: launches the app as Android would (the launcher intent,
// with a push notification's extras or a deep link as its data), then relays a person's input to the screen on
// top, as the binding layer would. Generic: no code per screen. Commands, one a line:
//   show [<Path>] | set <Property> <value> | do <Command> [argument] | tap <view id> | back | quit
// A member may be named on a shown fragment's view model (do ProfileViewModel.LogoutCommand), on a list item
// (do Results[2].InviteCommand), and an argument may be a list item (do SelectCommand Results[1]).
// While a dialog is open, the next line is the button to tap (its text, or Positive/Negative/Neutral).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using AndroidX.Fragment.App;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using StandIns;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine($"! unhandled: {e.ExceptionObject}");
            TaskScheduler.UnobservedTaskException += (s, e) => { Console.WriteLine($"! unobserved: {e.Exception.GetBaseException()}"); e.SetObserved(); };
            // A phone without network: every HTTP call of the app goes to a closed local port and fails.
            if (HostSettings.IsSet(HostSettings.Offline))
                HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");

            // The app's assembly, with its launcher activity and Setup, as Android loads it from the package.
            AppDomain.CurrentDomain.Load(typeof(MideNex.Droid.Setup).Assembly.GetName());
            var context = Application.Context;
            var intent = context.PackageManager.GetLaunchIntentForPackage(context.PackageName);
            for (var i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--deeplink")
                    intent.SetData(Android.Net.Uri.Parse(args[i + 1]));
                else if (args[i] == "--notification")
                {
                    // A tap on a push notification in the system tray opens the launcher intent with the message id and its data.
                    intent.PutExtra("google.message_id", Guid.NewGuid().ToString());
                    foreach (var pair in args[i + 1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var kv = pair.Split('=', 2);
                        intent.PutExtra(kv[0].Trim(), kv.Length > 1 ? kv[1].Trim() : "");
                    }
                }
            }
            Run(() => { context.StartActivity(intent); return Task.CompletedTask; });
            Show();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine($"> {line}");
                if (line == "quit") break;
                if (AndroidHost.Dialogs.LastOrDefault() is AlertDialog dialog)
                {
                    Run(() => { Tap(dialog, line); return Task.CompletedTask; });
                    Show();
                    continue;
                }
                var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                switch (parts[0])
                {
                    case "show" when parts.Length >= 2: Print(parts[1]); continue;
                    case "show": Show(); continue;
                    case "back": Run(() => { AndroidHost.Back(); return Task.CompletedTask; }); break;
                    // Typing may start throttled work (a search after a second's pause): it settles longer.
                    case "set" when parts.Length >= 2: Run(() => { Set(parts[1], parts.Length > 2 ? parts[2] : ""); return Task.CompletedTask; }, 13); break;
                    case "do" when parts.Length >= 2: Run(() => Do(parts[1], parts.Length > 2 ? parts[2] : null)); break;
                    case "tap" when parts.Length >= 2: Run(() => { TapView(parts[1]); return Task.CompletedTask; }); break;
                    default: Console.WriteLine("? show | set <Property> <value> | do <Command> [argument] | tap <view id> | back | quit"); continue;
                }
                Show();
            }
            return 0;
        }

        static Task _running = Task.CompletedTask;

        /// <summary>Runs one input's work, waits for it and for the screens to settle, and prints what it threw.</summary>
        static void Run(Func<Task> work, int stableChecks = 4)
        {
            try
            {
                var (top, dialogs) = (AndroidHost.TopActivity, AndroidHost.Dialogs.Count);
                var task = work();
                // A screen opened for a result (a picker) keeps the task running while it waits for the person:
                // once another screen or a dialog shows, the work gets a few seconds more to finish.
                var deadline = DateTime.Now.AddSeconds(60);
                while (!task.IsCompleted && DateTime.Now < deadline)
                {
                    if (top != AndroidHost.TopActivity || dialogs != AndroidHost.Dialogs.Count)
                        deadline = new[] { deadline, DateTime.Now.AddSeconds(5) }.Min();
                    Thread.Sleep(100);
                }
                if (!task.IsCompleted)
                {
                    task.ContinueWith(t => Console.WriteLine($"! {t.Exception.GetBaseException().GetType().Name}: {t.Exception.GetBaseException().Message}"), TaskContinuationOptions.OnlyOnFaulted);
                    if (top == AndroidHost.TopActivity && dialogs == AndroidHost.Dialogs.Count) Console.WriteLine("! still running after 60 s");
                    _running = task;
                }
                else
                {
                    task.Wait();
                    // The work of an earlier input that went on past a screen or dialog it opened (login, on to the main
                    // screen with its message) ends now, unless it opens the next one.
                    (top, dialogs) = (AndroidHost.TopActivity, AndroidHost.Dialogs.Count);
                    for (var i = 0; i < 600 && !_running.IsCompleted && top == AndroidHost.TopActivity && dialogs == AndroidHost.Dialogs.Count; i++) Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                var error = e is AggregateException a ? a.GetBaseException() : e.InnerException ?? e;
                Console.WriteLine($"! {error.GetType().Name}: {error.Message}");
            }
            Settle(stableChecks);
        }

        /// <summary>Waits until the shown screens and their values stop changing (background work, navigation).</summary>
        static void Settle(int stableChecks)
        {
            string last = null;
            var stable = 0;
            for (var i = 0; i < 200 && stable < stableChecks; i++)
            {
                Thread.Sleep(100);
                var now = Describe();
                // A progress dialog shows that work still runs.
                stable = now == last && !(AndroidHost.Dialogs.LastOrDefault() is ProgressDialog) ? stable + 1 : 0;
                last = now;
            }
        }

        static string Describe()
        {
            try { return string.Join("\n", Screens().Select(s => s.Name + "\n" + string.Join("\n", Values(s.ViewModel)))) + AndroidHost.Dialogs.Count; }
            catch (Exception e) { return e.Message; }
        }

        /// <summary>The top activity's view model, then the view models of its fragments (and theirs).</summary>
        static List<(string Name, object ViewModel)> Screens()
        {
            var result = new List<(string, object)>();
            var top = AndroidHost.TopActivity;
            if (top == null) return result;
            result.Add(($"{top.GetType().Name} ({(top as IMvxView)?.ViewModel?.GetType().Name})", (top as IMvxView)?.ViewModel));
            void AddFragments(FragmentManager manager)
            {
                foreach (var fragment in manager.Fragments)
                {
                    if (fragment is IMvxView view && view.ViewModel != null)
                        result.Add(($"{fragment.GetType().Name} ({view.ViewModel.GetType().Name})", view.ViewModel));
                    AddFragments(fragment.ChildFragmentManager);
                }
            }
            if (top is FragmentActivity host) AddFragments(host.SupportFragmentManager);
            return result;
        }

        static void Show()
        {
            foreach (var (name, viewModel) in Screens())
            {
                Console.WriteLine($"== {name}");
                foreach (var value in Values(viewModel)) Console.WriteLine("  " + value);
                if (viewModel != null)
                    Console.WriteLine("  commands: " + string.Join(", ", Members(viewModel).Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.GetValue(viewModel) != null).Select(p => p.Name)));
            }
            foreach (var dialog in AndroidHost.Dialogs) Console.WriteLine($"[dialog] {dialog}");
        }

        /// <summary>Prints what a bound path shows (Profile.Club.Name): its text, or an object's simple members.</summary>
        static void Print(string path)
        {
            try
            {
                var (owner, property) = Resolve(path);
                var value = property == null ? owner : property.GetValue(owner);
                var text = value?.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object) ? Convert.ToString(value, CultureInfo.InvariantCulture) : Format(value, true);
                Console.WriteLine($"{path} = {text ?? "null"}");
            }
            catch (Exception e) { Console.WriteLine($"! {e.GetBaseException().Message}"); }
        }

        static IEnumerable<PropertyInfo> Members(object target)
            => target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != typeof(MvxViewModel).Assembly);

        static IEnumerable<string> Values(object viewModel)
        {
            if (viewModel == null) yield break;
            // Services that the view model holds (interface-typed, not lists) are left out: they are no values.
            foreach (var property in Members(viewModel).Where(p => !typeof(ICommand).IsAssignableFrom(p.PropertyType)
                && !(p.PropertyType.IsInterface && !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))).OrderBy(p => p.Name))
            {
                object value;
                try { value = property.GetValue(viewModel); } catch (Exception e) { value = $"<{e.GetBaseException().Message}>"; }
                if (value is IEnumerable list && !(value is string))
                {
                    var items = list.Cast<object>().ToList();
                    yield return $"{property.Name} ({items.Count})";
                    for (var i = 0; i < items.Count; i++) yield return $"  [{i}] {Format(items[i], true)}";
                }
                else yield return $"{property.Name} = {Format(value, false)}";
            }
        }

        static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(DateTimeOffset);
        }

        static string Format(object value, bool expand)
        {
            if (value == null) return "null";
            if (IsSimple(value.GetType())) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (!expand) return value.GetType().Name;
            var fields = Members(value).Where(p => IsSimple(p.PropertyType)).Select(p =>
            {
                try { return $"{p.Name}={Format(p.GetValue(value), false)}"; } catch { return null; }
            }).Where(f => f != null).Take(12);
            return $"{value.GetType().Name} {{{string.Join(", ", fields)}}}";
        }

        /// <summary>Finds what a path names: a member of a shown view model (the top one first), optionally prefixed
        /// with a view model's type name, through list items such as Results[2].</summary>
        static (object Owner, PropertyInfo Property) Resolve(string path)
        {
            var segments = path.Split('.');
            var screens = Screens().Select(s => s.ViewModel).Where(v => v != null).ToList();
            var named = screens.FirstOrDefault(v => v.GetType().Name == segments[0]);
            if (named != null) { screens = new List<object> { named }; segments = segments.Skip(1).ToArray(); }
            foreach (var start in screens)
            {
                object owner = start;
                PropertyInfo property = null;
                for (var i = 0; i < segments.Length && owner != null; i++)
                {
                    var (name, index) = Split(segments[i]);
                    property = Members(owner).FirstOrDefault(p => p.Name == name);
                    if (property == null) { owner = null; break; }
                    if (i == segments.Length - 1 && index == null) return (owner, property);
                    var value = property.GetValue(owner);
                    owner = index == null ? value : ((IEnumerable)value).Cast<object>().ElementAt(index.Value);
                    if (i == segments.Length - 1) return (owner, null);
                }
            }
            throw new InvalidOperationException($"no {path} on the screen");
        }

        static (string Name, int? Index) Split(string segment)
        {
            var open = segment.IndexOf('[');
            return open < 0 ? (segment, null) : (segment.Substring(0, open), int.Parse(segment.Substring(open + 1).TrimEnd(']')));
        }

        static object Value(string text, Type type)
        {
            if (text != null && text.Contains('[') && text.EndsWith("]"))
            {
                var (owner, property) = Resolve(text);
                if (property == null) return owner;
            }
            if (text == null || type == null || type == typeof(object) || type == typeof(string)) return text;
            if (text == "null") return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static void Set(string path, string text)
        {
            var (owner, property) = Resolve(path);
            property.SetValue(owner, Value(text, property.PropertyType));
        }

        static Task Do(string path, string argument)
        {
            var (owner, property) = Resolve(path);
            var command = (ICommand)property.GetValue(owner) ?? throw new InvalidOperationException($"{path} is not set");
            var parameterType = command.GetType().GetInterfaces().Concat(new[] { command.GetType() })
                .Where(t => t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(IMvxCommand<>) || t.GetGenericTypeDefinition() == typeof(IMvxAsyncCommand<>)))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            var parameter = Value(argument, parameterType);
            if (!command.CanExecute(parameter)) throw new InvalidOperationException($"{path} cannot run now");
            if (command is IMvxAsyncCommand asyncCommand) return asyncCommand.ExecuteAsync(parameter);
            var asyncGeneric = command.GetType().GetMethod("ExecuteAsync", new[] { typeof(object) });
            if (asyncGeneric != null) return (Task)asyncGeneric.Invoke(command, new[] { parameter });
            command.Execute(parameter);
            return Task.CompletedTask;
        }

        /// <summary>Taps a view that no view model command is bound to (by its resource id name), on the top activity or its fragments.</summary>
        static void TapView(string idName)
        {
            var id = (int)(typeof(MideNex.Droid.Resource.Id).GetField(idName)?.GetValue(null) ?? throw new InvalidOperationException($"no view id {idName}"));
            var roots = new List<Android.Views.View> { AndroidHost.TopActivity?.ContentView };
            void AddFragments(FragmentManager manager)
            {
                foreach (var fragment in manager.Fragments) { roots.Add(fragment.View); AddFragments(fragment.ChildFragmentManager); }
            }
            if (AndroidHost.TopActivity is FragmentActivity host) AddFragments(host.SupportFragmentManager);
            var view = roots.Where(r => r != null).Select(r => r.FindExistingViewById(id)).FirstOrDefault(v => v != null) ?? throw new InvalidOperationException($"no view {idName} on the screen");
            if (!view.PerformClick()) Console.WriteLine($"? {idName} does nothing on a tap");
        }

        static void Tap(AlertDialog dialog, string answer)
        {
            foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
            {
                var button = dialog.GetButton((int)which);
                if (button != null && (string.Equals(button.Text, answer, StringComparison.OrdinalIgnoreCase) || string.Equals(which.ToString(), answer, StringComparison.OrdinalIgnoreCase)))
                {
                    button.PerformClick();
                    return;
                }
            }
            if (answer == "back") { dialog.Dismiss(); return; }
            Console.WriteLine($"? no button {answer}");
        }
    }
}
