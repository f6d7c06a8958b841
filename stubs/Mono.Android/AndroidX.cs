// A plain stand-in for AndroidX's RecyclerView (Xamarin.AndroidX.RecyclerView, which needs the device platform): the
// list keeps its adapter and layout manager and creates and binds a row view for each of the adapter's items, so the
// rows can be read and tapped on .NET.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        Adapter _adapter;
        LayoutManager _layoutManager;
        public RecyclerView(Context context) : base(context) { }

        public Adapter GetAdapter() => _adapter;
        public void SetAdapter(Adapter adapter) { _adapter = adapter; if (adapter != null) adapter.Owner = this; Rebind(); }
        public LayoutManager GetLayoutManager() => _layoutManager;
        public void SetLayoutManager(LayoutManager layout) { _layoutManager = layout; if (layout is LinearLayoutManager l) l.Owner = this; }

        /// <summary>Creates and binds one row a item of the adapter (no recycling on the stand-in).</summary>
        internal void Rebind()
        {
            RemoveAllViews();
            if (_adapter == null)
                return;
            for (int i = 0; i < _adapter.ItemCount; i++)
            {
                var holder = _adapter.OnCreateViewHolder(this, _adapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                _adapter.OnBindViewHolder(holder, i);
                holder.ItemView.Tag = holder;
                AddView(holder.ItemView);
            }
        }

        public ViewHolder FindViewHolderForLayoutPosition(int position) => position >= 0 && position < ChildCount ? (ViewHolder)GetChildAt(position).Tag : null;
        /// <summary>The first row shown (every row is laid out on the stand-in).</summary>
        public int FirstVisiblePosition { get; private set; }
        public void ScrollToPosition(int position) => FirstVisiblePosition = position;
        public void SmoothScrollToPosition(int position) => ScrollToPosition(position);
        public void ScrollBy(int x, int y) { }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Owner;
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public void NotifyDataSetChanged() => Owner?.Rebind();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
        internal RecyclerView Owner;
        public int FindFirstVisibleItemPosition() => Owner == null || Owner.ChildCount == 0 ? -1 : Owner.FirstVisiblePosition;
        public int FindLastVisibleItemPosition() => Owner == null ? -1 : Owner.ChildCount - 1;
    }
}
