// Stands in for MvvmCross.DroidX.RecyclerView: the bound recycler view, its adapter over an items source (with item
// templates chosen by a template selector) and view holders whose binding context holds the item.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using AndroidRecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        object GetItem(int viewPosition);
        IMvxTemplateSelector ItemTemplateSelector { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
    }

    public class MvxRecyclerView : AndroidRecyclerView
    {
        /// <summary>
        /// The layout's MvxItemTemplate and MvxTemplateSelector attributes are not read in this
        /// stub, unlike MvvmCross, which builds the template selector from them; here the selector
        /// must be set in code.
        /// </summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter()) { }
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter()) { }
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            Adapter = adapter;
        }
        public MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Adapter = new MvxRecyclerAdapter();
        }

        public IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set => SetAdapter(value as Adapter);
        }

        public IEnumerable ItemsSource { get => Adapter?.ItemsSource; set => Adapter.ItemsSource = value; }
        public ICommand ItemClick { get => Adapter?.ItemClick; set => Adapter.ItemClick = value; }
        public ICommand ItemLongClick { get => Adapter?.ItemLongClick; set => Adapter.ItemLongClick = value; }
        public IMvxTemplateSelector ItemTemplateSelector { get => Adapter?.ItemTemplateSelector; set => Adapter.ItemTemplateSelector = value; }
    }

    public class MvxRecyclerAdapter : AndroidRecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable _itemsSource;

        public MvxRecyclerAdapter() : this(null) { }
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        protected IMvxAndroidBindingContext BindingContext { get; }
        public IMvxTemplateSelector ItemTemplateSelector { get; set; }
        public ICommand ItemClick { get; set; }
        public ICommand ItemLongClick { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set => SetItemsSource(value);
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (ReferenceEquals(_itemsSource, value))
                return;
            if (_itemsSource is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
            _itemsSource = value;
            if (_itemsSource is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Every change redraws the whole list in this stub, unlike MvvmCross, which notifies only
        /// the added, moved, removed or replaced range and redraws everything only on a reset.
        /// </summary>
        void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();

        public override int ItemCount => _itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetItem(int viewPosition) => _itemsSource?.Cast<object>().ElementAtOrDefault(viewPosition);

        public override int GetItemViewType(int position) => ItemTemplateSelector?.GetItemViewType(GetItem(position)) ?? 0;

        /// <summary>The item's view is its template layout (chosen by the template selector for the view type).</summary>
        public override AndroidRecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context);
            var layoutId = ItemTemplateSelector?.GetItemLayoutId(viewType) ?? 0;
            return new MvxRecyclerViewHolder(context.BindingInflate(layoutId, null), context)
            {
                Click = ItemClick,
                LongClick = ItemLongClick,
            };
        }

        public override void OnBindViewHolder(AndroidRecyclerView.ViewHolder holder, int position)
        {
            if (holder is MvxRecyclerViewHolder viewHolder)
                viewHolder.DataContext = GetItem(position);
        }
    }

    /// <summary>A shown item: a click on its view runs the list's item click command with the item.</summary>
    public class MvxRecyclerViewHolder : AndroidRecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (s, e) => Execute(Click);
            itemView.LongClick += (s, e) => Execute(LongClick);
        }

        public IMvxBindingContext BindingContext { get; set; }
        public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }
        public ICommand Click { get; set; }
        public ICommand LongClick { get; set; }

        void Execute(ICommand command)
        {
            if (command?.CanExecute(DataContext) == true)
                command.Execute(DataContext);
        }
    }
}

namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }
        int GetItemViewType(object forItemObject);
        int GetItemLayoutId(int fromViewType);
    }

    public abstract class MvxTemplateSelector<TItem> : IMvxTemplateSelector where TItem : class
    {
        public int ItemTemplateId { get; set; }
        public int GetItemViewType(object forItemObject) => SelectItemViewType(forItemObject as TItem);
        public abstract int GetItemLayoutId(int fromViewType);
        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}
