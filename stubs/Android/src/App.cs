// Stand-in for Mono.Android's Android.App: activities, the application context, dialogs and notifications. Nothing is drawn:
// AndroidHost plays the system's part (the activity stack and lifecycle calls) and prints what the phone would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    public class Application : ContextWrapper
    {
        static Context _context;
        /// <summary>The application context; the process has one.</summary>
        public static Context Context => _context ??= new Application();
    }

    public class Activity : ContextThemeWrapper
    {
        View _content;
        Window _window;

        public string Title { get; set; }
        public Intent Intent { get; set; }
        public Application Application => (Application)Application.Context;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public MenuInflater MenuInflater => new MenuInflater();
        public Window Window => _window ??= new Window(this);
        public bool IsFinishing { get; internal set; }
        internal bool IsResumed { get; set; }
        public View CurrentFocus => _content?.FindFocus();
        /// <summary>The frame holding the content view set by SetContentView.</summary>
        public View ContentView => _content;
        /// <summary>The options menu Android made after the activity was first shown.</summary>
        public IMenu Menu { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public virtual void SetContentView(int layoutResId) => SetContentView(LayoutInflater.Inflate(layoutResId, null));
        public virtual void SetContentView(View view)
        {
            ((ViewGroup)Content()).RemoveAllViews();
            ((ViewGroup)Content()).AddView(view);
        }
        public T FindViewById<T>(int id) where T : View => Content().FindViewById<T>(id);
        public View FindViewById(int id) => Content().FindViewById(id);
        /// <summary>The frame (android.R.id.content) that holds the content view.</summary>
        View Content() => _content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content };

        /// <summary>
        /// The action runs at once on the calling thread; on Android, a call from another thread
        /// posts the action to the UI thread's queue instead.
        /// </summary>
        public void RunOnUiThread(Action action) => action();
        /// <summary>
        /// The animations are ignored here, while Android applies them to the activity transition
        /// that comes next.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public virtual void Finish() => AndroidHost.Finish(this);
        public void FinishAffinity() => AndroidHost.FinishAffinity(this);
    }

    public class Service : ContextWrapper { }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        protected readonly Context _context;
        Window _window;
        public Dialog(Context context) { _context = context; }
        public bool IsShowing { get; private set; }
        public Window Window => _window ??= new Window(_context);
        public View ContentView { get; private set; }
        /// <summary>
        /// The flag is ignored in this stub; on Android, false stops Back and outside touches from
        /// cancelling the dialog.
        /// </summary>
        public void SetCancelable(bool flag) { }
        public void SetContentView(int layoutResId) => ContentView = LayoutInflater.From(_context).Inflate(layoutResId, null);
        public virtual void Show()
        {
            IsShowing = true;
            AndroidHost.Dialogs.Add(this);
            AndroidHost.Print($"dialog shown: {this}");
        }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidHost.Dialogs.Remove(this);
            AndroidHost.Print($"dialog dismissed: {this}");
        }
    }

    public enum DialogButtonType { Negative = -2, Neutral = -3, Positive = -1 }

    public class AlertDialog : Dialog
    {
        readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();
        string _title, _message;
        public AlertDialog(Context context) : base(context) { }
        /// <summary>
        /// The view is dropped here, whereas Android shows it as the dialog's custom content.
        /// </summary>
        public void SetView(View view) { }
        /// <summary>A shown button; clicking it runs its handler and closes the dialog.</summary>
        public Button GetButton(int whichButton) => _buttons.TryGetValue(whichButton, out var b) ? b : null;

        void AddButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(_context) { Text = text };
            button.Click += (s, e) => { Dismiss(); handler?.Invoke(this, new DialogClickEventArgs(which)); };
            _buttons[which] = button;
        }

        public override string ToString()
            => $"{GetType().Name} title=\"{_title}\" message=\"{_message}\" buttons=[{string.Join(", ", _buttons.Select(b => (DialogButtonType)b.Key + ": " + b.Value.Text))}]";

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;
            public Builder(Context context) { _dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { _dialog._title = title; return this; }
            public Builder SetMessage(string message) { _dialog._message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton((int)DialogButtonType.Positive, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton((int)DialogButtonType.Negative, text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton((int)DialogButtonType.Neutral, text, handler); return this; }
            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        /// <summary>
        /// The theme argument is ignored in this stub, unlike Android, which styles the dialog with
        /// it.
        /// </summary>
        public ProgressDialog(Context context, int theme) : base(context) { }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        bool _showBadge = true;
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public int LightColor { get; set; }
        public bool LightsEnabled { get; private set; }
        public void EnableLights(bool lights) => LightsEnabled = lights;
        public bool CanShowBadge() => _showBadge;
        public void SetShowBadge(bool showBadge) => _showBadge = showBadge;
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public override string ToString() => $"Notification channel={ChannelId} title=\"{Title}\" text=\"{Text}\"";
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000, Immutable = 0x4000000 }

    public class PendingIntent : Java.Lang.Object
    {
        public PendingIntent(Intent intent) { Intent = intent; }
        /// <summary>The intent started when the notification is tapped.</summary>
        public Intent Intent { get; }
        public void Send() => Application.Context.StartActivity(Intent);
    }

    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();
        public void CreateNotificationChannel(NotificationChannel channel) { Channels[channel.Id] = channel; AndroidHost.Print($"notification channel {channel.Id} ({channel.Name})"); }
        /// <summary>
        /// Always true in this stub; on Android it gives false when the user has turned off the
        /// app's notifications.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
        public void Notify(int id, Notification notification) { Posted[id] = notification; AndroidHost.Print($"notify #{id}: {notification}"); }
    }

    /// <summary>
    /// Plays the system's part (not an Android type): starts activities named by an intent and keeps them as a stack,
    /// calls their lifecycle methods, and prints what the phone would do for intents no activity of the app handles.
    /// </summary>
    public static class AndroidHost
    {
        static readonly List<Activity> _activities = new List<Activity>();
        public static IReadOnlyList<Activity> Activities => _activities;
        public static Activity TopActivity => _activities.LastOrDefault();
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static event Action<Activity> TopActivityChanged;

        /// <summary>A class by its Java name ([Register]) or its .NET full name, any case, e.g. androidx.appcompat.widget.SearchView.
        /// Each assembly's classes are indexed once, so inflating a layout off the main thread stays quick.</summary>
        public static Type FindType(string name)
        {
            lock (_indexed)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && _indexed.Add(a)))
                    foreach (var t in TypesOf(assembly))
                    {
                        if (t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name is string java) _byJavaName.TryAdd(java, t);
                        if (t.FullName != null) _byName.TryAdd(t.FullName, t);
                    }
                return _byJavaName.TryGetValue(name, out var type) || _byName.TryGetValue(name, out type) ? type : null;
            }
        }
        static readonly HashSet<Assembly> _indexed = new HashSet<Assembly>();
        static readonly Dictionary<string, Type> _byJavaName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase), _byName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static void Print(string text) => Console.WriteLine("[Android] " + text);

        public static IEnumerable<Type> FindActivityTypes()
            => AllTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>() != null);

        static IEnumerable<Type> AllTypes() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(TypesOf);

        static IEnumerable<Type> TypesOf(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        public static void StartActivity(Context from, Intent intent)
        {
            if (intent.ComponentType == null)
            {
                Print($"start {intent}");
                return;
            }
            var type = intent.ComponentType;
            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            var existing = _activities.LastOrDefault(a => a.GetType() == type);
            // Unlike Android, a SingleTop activity that is already on top gets a new instance here
            // rather than OnNewIntent. A standard activity reached through ClearTop is kept and
            // given OnNewIntent, where Android would finish it and create it again.
            if (existing != null && (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance || intent.Flags.HasFlag(ActivityFlags.ClearTop)))
            {
                foreach (var above in _activities.SkipWhile(a => a != existing).Skip(1).Reverse().ToList())
                    Destroy(above);
                existing.Intent = intent;
                existing.OnNewIntent(intent);
                Resume(existing);
                return;
            }
            var previous = TopActivity;
            if (previous != null) Pause(previous);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            _activities.Add(activity);
            Print($"activity {type.Name} created");
            activity.OnCreate(null);
            // When Finish is called inside OnCreate, Destroy still calls OnStop before OnDestroy.
            // Android skips straight to onDestroy in that case.
            if (activity.IsFinishing)
                return;
            activity.OnStart();
            Resume(activity);
            activity.OnCreateOptionsMenu(activity.Menu = new Menu(activity));
            if (previous != null && _activities.Contains(previous))
            {
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Destroy(previous);
                else
                    previous.OnStop();
            }
        }

        public static void Finish(Activity activity)
        {
            if (activity.IsFinishing || !_activities.Contains(activity))
                return;
            var wasTop = activity == TopActivity;
            Destroy(activity);
            if (wasTop && TopActivity != null)
            {
                // Android calls OnRestart before OnStart when an activity below comes back; this
                // stub has no OnRestart.
                TopActivity.OnStart();
                Resume(TopActivity);
            }
        }

        public static void FinishAffinity(Activity activity)
        {
            foreach (var below in _activities.TakeWhile(a => a != activity).Append(activity).Reverse().ToList())
                Destroy(below);
        }

        /// <summary>Back on the phone: the top activity handles it.</summary>
        public static void Back() => TopActivity?.OnBackPressed();

        static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            Pause(activity);
            activity.OnStop();
            activity.OnDestroy();
            _activities.Remove(activity);
            Print($"activity {activity.GetType().Name} finished");
            TopActivityChanged?.Invoke(TopActivity);
        }

        static void Pause(Activity activity)
        {
            if (!activity.IsResumed) return;
            activity.IsResumed = false;
            activity.OnPause();
        }

        static void Resume(Activity activity)
        {
            if (activity.IsResumed) return;
            activity.IsResumed = true;
            activity.OnResume();
            TopActivityChanged?.Invoke(activity);
            // The first layout pass after the activity is shown.
            activity.ContentView?.DispatchGlobalLayout();
        }
    }
}
