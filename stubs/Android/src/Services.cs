// Stand-in for the Xamarin.Google.Android.Material, Xamarin.GooglePlayServices/Firebase, Xamarin.Azure.NotificationHubs and
// Com.Clans.Fab bindings: plain objects; push registration and analytics print what they would send.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context) { }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Expanded { get; private set; } = true;
        public void SetExpanded(bool expanded) => Expanded = expanded;

        public class Behavior : CoordinatorLayout.Behavior
        {
            public virtual bool OnNestedFling(CoordinatorLayout coordinatorLayout, AppBarLayout child, View target, float velocityX, float velocityY, bool consumed) => false;
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetBehavior : CoordinatorLayout.Behavior
    {
        public const int StateDragging = 1;
        public const int StateSettling = 2;
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior> _behaviors = new System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior>();
        readonly List<BottomSheetCallback> _callbacks = new List<BottomSheetCallback>();
        View _sheet;
        int _state = StateCollapsed;

        /// <summary>
        /// Any view gets a behavior here; Material throws when the view is not a CoordinatorLayout
        /// child with a BottomSheetBehavior.
        /// </summary>
        public static BottomSheetBehavior From(View view) => _behaviors.GetValue(view, v => new BottomSheetBehavior { _sheet = v });

        public bool Hideable { get; set; }
        /// <summary>A new state settles at once; the callbacks hear of it.</summary>
        public int State
        {
            get => _state;
            // Any value is taken here, dragging and settling too, which Material rejects with
            // IllegalArgumentException when set from outside.
            set
            {
                if (_state == value) return;
                _state = value;
                foreach (var callback in _callbacks.ToArray())
                    callback.OnStateChanged(_sheet, value);
            }
        }
        public void SetBottomSheetCallback(BottomSheetCallback callback) { _callbacks.Clear(); if (callback != null) _callbacks.Add(callback); }
        public void AddBottomSheetCallback(BottomSheetCallback callback) => _callbacks.Add(callback);

        public abstract class BottomSheetCallback : Java.Lang.Object
        {
            public abstract void OnSlide(View bottomSheet, float slideOffset);
            public abstract void OnStateChanged(View bottomSheet, int newState);
        }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : LinearLayout
    {
        readonly List<Tab> _tabs = new List<Tab>();
        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int TabCount => _tabs.Count;
        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        /// <summary>One tab per page of the pager's adapter, titled by the adapter.</summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            _tabs.Clear();
            var adapter = viewPager?.Adapter;
            for (var i = 0; i < (adapter?.Count ?? 0); i++)
                _tabs.Add(new Tab(this) { Text = adapter.GetPageTitle(i) });
        }

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout _parent;
            internal Tab(TabLayout parent) { _parent = parent; }
            public string Text { get; set; }
            public View CustomView { get; private set; }
            public Tab SetCustomView(int layoutResId) { CustomView = LayoutInflater.From(_parent.Context).Inflate(layoutResId, null); return this; }
        }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        /// <summary>
        /// Always Success, whatever the device; the real check reports missing or outdated Play
        /// services.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        /// <summary>
        /// Always false here, so no error is offered to the user to resolve.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => false;
        public string GetErrorString(int errorCode) => "error " + errorCode;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification _notification;
        public RemoteMessage(IDictionary<string, string> data, Notification notification = null) { Data = data; _notification = notification; }
        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body) { Title = title; Body = body; }
            public string Title { get; }
            public string Body { get; }
        }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics _instance = new FirebaseAnalytics();
        public static FirebaseAnalytics GetInstance(Context context) => _instance;
        public void LogEvent(string name, Bundle parameters) => AndroidHost.Print($"analytics event {name} {parameters}");
        public void SetUserProperty(string name, string value) => AndroidHost.Print($"analytics user property {name}={value}");
    }
}

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics : Java.Lang.Object
    {
        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();
        public void RecordException(Java.Lang.Throwable throwable) => AndroidHost.Print($"crashlytics exception {throwable.InnerException?.GetType().Name}: {throwable.Message}");
    }
}

namespace WindowsAzure.Messaging
{
    public class Registration : Java.Lang.Object
    {
        internal Registration(string id) { RegistrationId = id; }
        public string RegistrationId { get; }
    }

    /// <summary>Registration with the hub is printed, not sent.</summary>
    public class NotificationHub : Java.Lang.Object
    {
        readonly string _hubPath;
        public NotificationHub(string notificationHubPath, string connectionString, Context context) { _hubPath = notificationHubPath; }
        public Registration Register(string pnsHandle, params string[] tags)
        {
            AndroidHost.Print($"notification hub {_hubPath}: register token {pnsHandle} tags [{string.Join(", ", tags)}]");
            return new Registration(Guid.NewGuid().ToString("N"));
        }
        public void Unregister() => AndroidHost.Print($"notification hub {_hubPath}: unregister");
    }
}

namespace Com.Clans.Fab
{
    internal class Anchor { }
}
