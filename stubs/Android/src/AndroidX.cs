// Stand-in for the Xamarin.AndroidX bindings (AppCompat, Core, Fragment, ViewPager, RecyclerView, CoordinatorLayout, DrawerLayout):
// plain objects; fragments added through a FragmentManager get their lifecycle calls, a view pager instantiates its pages.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    /// <summary>
    /// Plain objects imitate the AndroidX widgets and helpers. A FragmentManager runs a fragment's
    /// lifecycle calls at once as the fragment is added or removed, and an activity's resume and
    /// pause reach its fragments. A ViewPager asks its adapter for the pages around the current
    /// one. Nothing is drawn, and touches are not handled.
    /// </summary>
    public class ActionBar : Java.Lang.Object
    {
        public bool DisplayHomeAsUpEnabled { get; private set; }
        /// <summary>
        /// Title is only stored here. In AndroidX the action bar shows its title in the toolbar,
        /// but here setting it leaves the toolbar as it is.
        /// </summary>
        public string Title { get; set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        public AndroidX.AppCompat.Widget.Toolbar SupportToolbar { get; private set; }
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportToolbar = toolbar;
            SupportActionBar = toolbar == null ? null : new ActionBar();
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwitchCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SearchView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public string Query { get; private set; } = string.Empty;
        public string QueryHint { get; set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        /// <summary>Typing raises QueryTextChange; submit then raises QueryTextSubmit.</summary>
        public void SetQuery(string query, bool submit)
        {
            query ??= string.Empty;
            if (query != Query)
            {
                Query = query;
                QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(query));
            }
            if (submit)
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) { NewText = newText; }
            public string NewText { get; }
            public bool Handled { get; set; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(string query) { Query = query; }
            public string Query { get; }
            public bool Handled { get; set; }
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void FinishAffinity(Activity activity) => activity.FinishAffinity();
    }

    public static class NotificationCompat
    {
        public const int BadgeIconSmall = 1;

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();
            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }
            public bool AutoCancel { get; private set; }
            public int SmallIcon { get; private set; }
            public int BadgeIconType { get; private set; }
            public int Color { get; private set; }
            public Builder SetAutoCancel(bool autoCancel) { AutoCancel = autoCancel; return this; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { SmallIcon = icon; return this; }
            public Builder SetChannelId(string channelId) { _notification.ChannelId = channelId; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetBadgeIconType(int icon) { BadgeIconType = icon; return this; }
            public Builder SetColor(int argb) { Color = argb; return this; }
            /// <summary>
            /// Build hands back the same Notification each time. Auto-cancel, small icon, badge
            /// type and colour stay on the builder, unlike AndroidX, where Build puts them into the
            /// notification.
            /// </summary>
            public Notification Build() => _notification;
        }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        readonly List<Intent> _intents = new List<Intent>();
        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();
        public TaskStackBuilder AddNextIntent(Intent nextIntent) { _intents.Add(nextIntent); return this; }
        /// <summary>
        /// Only the last intent is wrapped, and requestCode and flags are ignored. AndroidX wraps
        /// the whole stack of intents.
        /// </summary>
        public PendingIntent GetPendingIntent(int requestCode, int flags) => new PendingIntent(_intents.LastOrDefault());
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>The colour from Resources/values (colors.xml), as ARGB.</summary>
        public static int GetColor(Context context, int id) => ResourceTable.ParseColor(ResourceTable.Value("Color", "color", id));
        /// <summary>
        /// Any id gives an empty Drawable here. AndroidX loads the resource and throws
        /// Resources.NotFoundException for an unknown id.
        /// </summary>
        public static Drawable GetDrawable(Context context, int id) => new Drawable();
    }
}

namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled) { }
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
    }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        IOnScrollChangeListener _listener;
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public void SetOnScrollChangeListener(IOnScrollChangeListener listener) => _listener = listener;
        /// <summary>
        /// Jumps straight to the position with no animation, unlike AndroidX.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public int ComputeVerticalScrollOffset() => ScrollY;
        public override void ScrollTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            base.ScrollTo(x, y);
            _listener?.OnScrollChange(this, x, y, oldX, oldY);
        }

        public interface IOnScrollChangeListener
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public class Behavior : Java.Lang.Object { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public Behavior Behavior { get; set; }
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    internal class Anchor { }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        FragmentManager _fragments;
        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this, null);
        /// <summary>As Android does, the activity's resume and pause reach its fragments.</summary>
        protected internal override void OnResume() { base.OnResume(); _fragments?.Resume(true); }
        protected internal override void OnPause() { base.OnPause(); _fragments?.Resume(false); }
    }

    public class Fragment : Java.Lang.Object
    {
        FragmentManager _children;
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Android.Views.View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public bool RetainInstance { get; set; }
        public bool IsAdded => Activity != null;
        public bool IsResumed { get; private set; }
        public FragmentManager ChildFragmentManager => _children ??= new FragmentManager(Activity, this);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }

        /// <summary>Resumes or pauses the fragment unless it already is, then its child fragments.</summary>
        internal void Resume(bool resume)
        {
            if (IsResumed != resume)
            {
                IsResumed = resume;
                if (resume) OnResume(); else OnPause();
            }
            _children?.Resume(resume);
        }

        public class SavedState : Java.Lang.Object { }
    }

    /// <summary>Adding a fragment attaches it to the host activity and runs OnAttach, OnCreate, OnCreateView, OnViewCreated, OnStart and OnResume.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly List<(Fragment fragment, string tag)> _added = new List<(Fragment, string)>();
        internal FragmentManager(FragmentActivity host, Fragment parent) { Host = host; Parent = parent; }
        public FragmentActivity Host { get; }
        public Fragment Parent { get; }
        public IList<Fragment> Fragments => _added.Select(a => a.fragment).ToList();
        public Fragment FindFragmentByTag(string tag) => _added.FirstOrDefault(a => a.tag == tag).fragment;
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        internal void Resume(bool resume) { foreach (var a in _added.ToList()) a.fragment.Resume(resume); }

        /// <summary>Adds the fragment into the given container (what a transaction's Add does once the container is found).</summary>
        public void Add(ViewGroup container, Fragment fragment, string tag)
        {
            // Adding a fragment twice is ignored here; AndroidX throws IllegalStateException.
            if (_added.Any(a => a.fragment == fragment))
                return;
            _added.Add((fragment, tag));
            fragment.Activity = Host ?? Parent?.Activity;
            fragment.OnAttach(fragment.Activity);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(fragment.Activity), container, null);
            if (fragment.View != null)
            {
                container?.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }
            fragment.OnStart();
            fragment.Resume(true);
        }

        internal void Remove(Fragment fragment)
        {
            if (_added.RemoveAll(a => a.fragment == fragment) == 0)
                return;
            fragment.Resume(false);
            fragment.OnStop();
            fragment.OnDestroyView();
            fragment.OnDestroy();
            if (fragment.View?.Parent is ViewGroup parent)
                parent.RemoveView(fragment.View);
            fragment.View = null;
            fragment.Activity = null;
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _ops = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }
        /// <summary>
        /// Id 0, or an id that is not found, gives no container, so the fragment is added without
        /// its view in the tree. AndroidX throws IllegalArgumentException when no view has the
        /// container id.
        /// </summary>
        ViewGroup Container(int id) => id == 0 ? null : (_manager.Parent?.View ?? _manager.Host?.ContentView)?.Find(id) as ViewGroup;
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { _ops.Add(() => _manager.Add(Container(containerViewId), fragment, tag)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _ops.Add(() =>
            {
                foreach (var f in _manager.Fragments.Where(f => f.View?.Parent?.Id == containerViewId))
                    _manager.Remove(f);
                _manager.Add(Container(containerViewId), fragment, tag);
            });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { _ops.Add(() => _manager.Remove(fragment)); return this; }
        /// <summary>
        /// The operations run at once and 0 is returned. AndroidX runs a commit's operations later
        /// on the main thread and returns -1 unless the transaction was added to the back stack.
        /// </summary>
        public int Commit() { _ops.ForEach(op => op()); _ops.Clear(); return 0; }
        public void CommitNow() => Commit();
    }

    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorResumeOnlyCurrentFragment = 1;
        readonly FragmentManager _fragmentManager;
        readonly Dictionary<int, Fragment> _instantiated = new Dictionary<int, Fragment>();
        /// <summary>
        /// The behavior is ignored, so every page fragment is resumed as it is added. AndroidX with
        /// BehaviorResumeOnlyCurrentFragment resumes only the current page.
        /// </summary>
        public FragmentPagerAdapter(FragmentManager fm, int behavior) { _fragmentManager = fm; }
        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (!_instantiated.TryGetValue(position, out var fragment))
            {
                fragment = _instantiated[position] = GetItem(position);
                _fragmentManager.Add(container, fragment, "android:switcher:" + container.Id + ":" + position);
            }
            return fragment;
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual string GetPageTitle(int position) => null;
    }

    /// <summary>Pages within OffscreenPageLimit of the current one are instantiated; selecting another page tells the listeners.</summary>
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        PagerAdapter _adapter;
        int _offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CurrentItem { get; private set; }
        public PagerAdapter Adapter
        {
            get => _adapter;
            set { _adapter = value; CurrentItem = 0; Populate(); }
        }
        public int OffscreenPageLimit
        {
            get => _offscreenPageLimit;
            set { _offscreenPageLimit = Math.Max(1, value); Populate(); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || item < 0 || item >= _adapter.Count)
                return;
            // smoothScroll is ignored, and OnPageScrolled and OnPageScrollStateChanged are never
            // called. AndroidX reports the scroll to the listeners.
            var changed = item != CurrentItem;
            CurrentItem = item;
            Populate();
            if (changed)
                foreach (var listener in _listeners.ToList())
                    listener.OnPageSelected(item);
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public override bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        void Populate()
        {
            if (_adapter == null)
                return;
            for (var i = Math.Max(0, CurrentItem - _offscreenPageLimit); i <= Math.Min(_adapter.Count - 1, CurrentItem + _offscreenPageLimit); i++)
                _adapter.InstantiateItem(this, i);
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        Adapter _adapter;
        LayoutManager _layout;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Adapter GetAdapter() => _adapter;
        public virtual void SetAdapter(Adapter adapter) => _adapter = adapter;
        public LayoutManager GetLayoutManager() => _layout;
        public void SetLayoutManager(LayoutManager layout) { _layout = layout; if (layout != null) layout.RecyclerView = this; }
        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);
        /// <summary>
        /// Always NoPosition here; AndroidX gives the adapter position of a child of the list.
        /// </summary>
        public int GetChildAdapterPosition(Android.Views.View child) => NoPosition;
        public int ScrolledToPosition { get; private set; }
        public virtual void ScrollToPosition(int position) => ScrolledToPosition = position;

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            /// <summary>
            /// Does nothing here, since no view holders are ever created or bound. In AndroidX it
            /// rebinds the visible items.
            /// </summary>
            public void NotifyDataSetChanged() { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
            public Android.Views.View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }
            public bool AutoMeasureEnabled { get; set; }
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public class State : Java.Lang.Object { }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, Android.Views.View view, RecyclerView parent, State state) { }
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
        /// <summary>Nothing is laid out here, so every item of the attached list counts as visible.</summary>
        public int FindFirstVisibleItemPosition() => (RecyclerView?.GetAdapter()?.ItemCount ?? 0) > 0 ? 0 : RecyclerView.NoPosition;
        public int FindLastVisibleItemPosition() => (RecyclerView?.GetAdapter()?.ItemCount ?? 0) - 1;
    }

    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Left = 4;
        public const int Right = 8;
        public const int ActionStateSwipe = 1;
        readonly Callback _callback;
        public ItemTouchHelper(Callback callback) { _callback = callback; }
        public RecyclerView AttachedTo { get; private set; }
        /// <summary>
        /// Only records the list; the callback is never called. AndroidX drives swipes and drags
        /// through it.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) => AttachedTo = recyclerView;

        public abstract class Callback : Java.Lang.Object
        {
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
            public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
        }

        public abstract class SimpleCallback : Callback
        {
            protected SimpleCallback(int dragDirs, int swipeDirs) { DragDirs = dragDirs; SwipeDirs = swipeDirs; }
            public int DragDirs { get; }
            public int SwipeDirs { get; }
        }
    }
}
