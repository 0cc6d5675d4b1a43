// Stand-in for Mono.Android's Android.Views (+ InputMethods): views hold their properties and raise their events, nothing is
// drawn or measured. A view looked up by id that the (unread) layout would hold is made on first lookup, of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View : Java.Lang.Object
    {
        internal readonly List<View> _children = new List<View>();
        ViewTreeObserver _observer;
        bool _hasFocus;

        public View(Context context) { Context = context ?? Application.Context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Context = Application.Context; }

        public Context Context { get; }
        public int Id { get; set; }
        public View Parent { get; internal set; }
        public virtual ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public bool Clickable { get; set; }
        public bool HasFocus => _hasFocus;
        public string ContentDescription { get; set; }
        public Drawable Background { get; set; }
        public float Elevation { get; set; }
        public float X { get; set; }
        /// <summary>
        /// Width, Height, Bottom, Right and MeasuredHeight stay 0 here, since nothing is measured;
        /// in Android they give the laid-out size.
        /// </summary>
        public int Width { get; }
        public int Height { get; }
        public int Bottom { get; }
        public int Right { get; }
        public int MeasuredHeight { get; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        /// <summary>
        /// Every view starts with MatchParent by WrapContent params in this stub, unlike Android,
        /// where they are null until set or until the view is added to a parent.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        /// <summary>
        /// Each view gets its own new binder at once here, unlike Android, where the token is null
        /// until the view is attached, and is then shared within its window.
        /// </summary>
        public IBinder WindowToken { get; } = new Android.OS.Binder();
        public ViewTreeObserver ViewTreeObserver => _observer ??= new ViewTreeObserver();

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        public bool PerformLongClick() { LongClick?.Invoke(this, new LongClickEventArgs(true)); return LongClick != null; }
        /// <summary>
        /// Focus is always taken and true returned, even for a hidden or non-focusable view, unlike
        /// Android, which returns false for such a view.
        /// </summary>
        public bool RequestFocus()
        {
            var root = this;
            while (root.Parent != null) root = root.Parent;
            root.FindFocus()?.ClearFocus();
            _hasFocus = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }
        public bool RequestFocusFromTouch() => RequestFocus();
        public void ClearFocus()
        {
            if (!_hasFocus) return;
            _hasFocus = false;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetX(float x) => X = x;
        /// <summary>
        /// Runs the action at once on the calling thread and ignores the delay, unlike Android,
        /// which queues it to run later on the UI thread.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis) { action(); return true; }
        /// <summary>
        /// Runs the action at once inside the caller, unlike Android, which queues it on the UI
        /// thread.
        /// </summary>
        public bool Post(Action action) { action(); return true; }
        /// <summary>
        /// Always writes 0,0, unlike Android, which gives the view's position in its window.
        /// </summary>
        public void GetLocationInWindow(int[] location) { location[0] = 0; location[1] = 0; }
        public void StartAnimation(Android.Views.Animations.Animation animation) => animation.RunOn(this);
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        /// <summary>
        /// Empty in this stub, whereas Android schedules a layout pass; here global layout
        /// listeners hear of a pass only through DispatchGlobalLayout.
        /// </summary>
        public void RequestLayout() { }
        public void Invalidate() { }
        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public virtual void ComputeScroll() { }
        protected virtual bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        /// <summary>The view with this id in this view's tree; a view the layout holds is made here on first lookup.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            // Unlike Android, which returns null for an id that is not in the tree, this stub goes
            // on to make a view of type T; a found view of another type is replaced by the new one
            // in its parent.
            var found = Find(id);
            if (found is T view)
                return view;
            view = (T)ViewFactory.Create(typeof(T), Context);
            if (view == null)
                return null;
            view.Id = id;
            (found?.Parent ?? this).Attach(view, found);
            return view;
        }

        public View FindViewById(int id) => Find(id) ?? FindViewById<View>(id);

        /// <summary>The view with this id already in this view's tree (none is made); null when there is none.</summary>
        public View FindExistingViewById(int id) => Find(id);

        internal View Find(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
                if (child.Find(id) is View v) return v;
            return null;
        }

        internal View FindFocus() => _hasFocus ? this : _children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);

        internal void Attach(View child, View replacing = null)
        {
            child.Parent?._children.Remove(child);
            var index = replacing == null ? -1 : _children.IndexOf(replacing);
            if (index >= 0) _children[index] = child; else _children.Add(child);
            child.Parent = this;
        }

        /// <summary>The layout pass: global layout listeners of this tree hear of it.</summary>
        public void DispatchGlobalLayout()
        {
            _observer?.DispatchOnGlobalLayout();
            foreach (var child in _children.ToList())
                child.DispatchGlobalLayout();
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
            public bool Handled { get; set; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
    }

    /// <summary>Makes a view of the asked type as layout inflation would, through its (Context, IAttributeSet) or (Context) constructor.</summary>
    internal static class ViewFactory
    {
        public static View Create(Type type, Context context)
        {
            if (type.IsAbstract)
                type = type.IsAssignableFrom(typeof(FrameLayout)) ? typeof(FrameLayout) : null;
            if (type == null)
                return null;
            var shapes = new (Type[] types, object[] args)[]
            {
                (new[] { typeof(Context), typeof(IAttributeSet) }, new object[] { context, null }),
                (new[] { typeof(Context) }, new object[] { context }),
                (new[] { typeof(Context), typeof(IAttributeSet), typeof(int) }, new object[] { context, null, 0 }),
                (new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }),
            };
            foreach (var (types, args) in shapes)
            {
                var ctor = type.GetConstructor(types);
                if (ctor == null) continue;
                try { return (View)ctor.Invoke(args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            return null;
        }
    }

    public abstract class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public virtual void AddView(View child) => Attach(child);
        public virtual void RemoveView(View child) { if (_children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in _children) c.Parent = null; _children.Clear(); }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int BottomMargin { get; set; }
            public int RightMargin { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;
        LayoutInflater(Context context) { _context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// The views of Resources/layout/&lt;name&gt;.xml beside the app (their classes, ids, text, hint and visibility; bindings
        /// are not read). Without the file, a frame whose views are made on lookup. Attached to root it returns root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = LoadLayout(resource);
            // With no layout file this stub returns root or an empty frame, unlike Android, which
            // throws Resources.NotFoundException.
            if (element == null)
                return root != null && attachToRoot ? root : new FrameLayout(_context) { LayoutResource = resource };
            if (element.Name.LocalName == "merge")
            {
                var parent = root ?? new FrameLayout(_context) { LayoutResource = resource };
                AddChildren(element, parent);
                return parent;
            }
            var view = Create(element);
            if (view is FrameLayout frame)
                frame.LayoutResource = resource;
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        static XElement LoadLayout(int resource)
        {
            var name = ResourceTable.Name("Layout", resource);
            var file = name == null ? null : Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml");
            return file != null && File.Exists(file) ? XDocument.Load(file).Root : null;
        }

        static int IdOf(string reference) => reference == null ? 0 : ResourceTable.Id(reference.Contains("layout/") ? "Layout" : "Id", reference.Substring(reference.IndexOf('/') + 1));

        View Create(XElement element)
        {
            var tag = element.Name.LocalName;
            var type = AndroidHost.FindType(tag) ?? AndroidHost.FindType("Android.Widget." + tag) ?? AndroidHost.FindType("Android.Views." + tag)
                ?? AndroidHost.FindType("Android.Webkit." + tag) ?? (tag.StartsWith("com.") ? AndroidHost.FindType(tag.Substring(4)) : null);
            // A tag with no matching type becomes a FrameLayout here, unlike Android, which throws
            // InflateException.
            var view = (type == null ? null : ViewFactory.Create(type, _context)) ?? new FrameLayout(_context);
            foreach (var attribute in element.Attributes())
            {
                var value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "id" when value.StartsWith("@+id/") || value.StartsWith("@id/"):
                        view.Id = IdOf(value);
                        break;
                    case "visibility":
                        view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "text" when view is TextView text:
                        text.Text = Resolve(value);
                        break;
                    case "hint" when view is TextView hinted:
                        hinted.Hint = Resolve(value);
                        break;
                }
            }
            AddChildren(element, view);
            return view;
        }

        /// <summary>The element's child views; an include adds the included layout (its views, for a merge).</summary>
        void AddChildren(XElement element, View parent)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName != "include")
                {
                    parent.Attach(Create(child));
                    continue;
                }
                var included = LoadLayout(IdOf((string)child.Attribute("layout")));
                if (included == null)
                    continue;
                if (included.Name.LocalName == "merge")
                {
                    AddChildren(included, parent);
                    continue;
                }
                var view = Create(included);
                var id = IdOf(child.Attributes().FirstOrDefault(a => a.Name.LocalName == "id")?.Value);
                if (id != 0)
                    view.Id = id;
                parent.Attach(view);
            }
        }

        internal static string Resolve(string value)
            => value.StartsWith("@string/") ? ResourceTable.ValueByName("string", value.Substring(8)) ?? value : value;
    }

    public class MotionEvent : Java.Lang.Object { }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        View ActionView { get; set; }
        bool ExpandActionView();
        bool CollapseActionView();
        IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener);
    }

    public interface IMenuItemOnActionExpandListener
    {
        bool OnMenuItemActionExpand(IMenuItem item);
        bool OnMenuItemActionCollapse(IMenuItem item);
    }

    /// <summary>The options menu; items are added by MenuInflater from Resources/menu/*.xml, or made on first lookup.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        public Menu(Context context) { Context = context; }
        public Context Context { get; }
        public List<IMenuItem> Items { get; } = new List<IMenuItem>();
        /// <summary>
        /// An unknown id adds a new untitled item here, unlike Android, whose FindItem returns
        /// null.
        /// </summary>
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id) ?? Add(0, id, 0, null);
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            Items.Add(item);
            return item;
        }
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        IMenuItemOnActionExpandListener _listener;
        public MenuItem(int itemId, string title) { ItemId = itemId; Title = title; }
        public int ItemId { get; }
        public string Title { get; set; }
        public View ActionView { get; set; }
        public bool IsActionViewExpanded { get; private set; }
        public bool ExpandActionView()
        {
            if (IsActionViewExpanded || _listener?.OnMenuItemActionExpand(this) == false) return false;
            return IsActionViewExpanded = true;
        }
        public bool CollapseActionView()
        {
            if (!IsActionViewExpanded || _listener?.OnMenuItemActionCollapse(this) == false) return false;
            IsActionViewExpanded = false;
            return true;
        }
        public IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener) { _listener = listener; return this; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        /// <summary>Adds the items of Resources/menu/&lt;name&gt;.xml beside the app, each with its action view class.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var name = ResourceTable.Name("Menu", menuRes);
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "menu", name + ".xml");
            // A missing menu file adds nothing here, unlike Android, which throws
            // Resources.NotFoundException.
            if (name == null || !File.Exists(file))
                return;
            foreach (var item in XDocument.Load(file).Descendants("item"))
            {
                var attributes = item.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                var id = attributes.TryGetValue("id", out var idName) ? ResourceTable.Id("Id", idName.Substring(idName.IndexOf('/') + 1)) : 0;
                attributes.TryGetValue("title", out var title);
                title = title == null ? null : LayoutInflater.Resolve(title);
                var menuItem = menu.Add(0, id, 0, title);
                if (attributes.TryGetValue("actionViewClass", out var className))
                {
                    var type = AndroidHost.FindType(className) ?? throw new InvalidOperationException($"actionViewClass {className} not found");
                    menuItem.ActionView = ViewFactory.Create(type, (menu as Menu)?.Context);
                }
            }
        }
    }

    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> _listeners = new List<IOnGlobalLayoutListener>();
        public bool IsAlive => true;
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _listeners.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _listeners.Remove(listener);
        public void DispatchOnGlobalLayout() { foreach (var l in _listeners.ToList()) l.OnGlobalLayout(); }

        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
    }

    public static class ViewAnimationUtils
    {
        /// <summary>
        /// All arguments are ignored and a bare ValueAnimator is returned, unlike Android, whose
        /// animator clips the view to a changing circle.
        /// </summary>
        public static Android.Animation.Animator CreateCircularReveal(View view, int centerX, int centerY, float startRadius, float endRadius) => new Android.Animation.ValueAnimator();
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;
        internal ViewPropertyAnimator(View view) { _view = view; }
        /// <summary>
        /// The duration is ignored, unlike Android, where it sets how long the animation runs.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long duration) => this;
        /// <summary>The animation is not played: the view takes its end value.</summary>
        public ViewPropertyAnimator Alpha(float value) { _view.Alpha = value; return this; }
    }

    [Flags]
    public enum SoftInput { AdjustResize = 16, AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { DrawsSystemBarBackgrounds = int.MinValue }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { }
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; }
        public Drawable BackgroundDrawable { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1 }
    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }
        /// <summary>
        /// The token and flags are ignored and the keyboard always ends hidden, unlike Android,
        /// which acts only for the window with that token and honours ImplicitOnly.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { var was = IsKeyboardShown; IsKeyboardShown = false; return was; }
        /// <summary>
        /// Flags are ignored and true is always returned, unlike Android, which can return false
        /// when the view is not the input method's current target.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) { IsKeyboardShown = true; return true; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;
    }
}
