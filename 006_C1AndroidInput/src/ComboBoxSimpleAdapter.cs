/*
 * Supplies the drop-down rows from the combo box's item source. ItemCount and OnBindViewHolder
 * read the source as a read-only collection and list, so it must implement both. Row views come
 * from C1ComboBox.CreateItemView with a null item; each bind sets the text, alignment, background
 * and the combo box's text hook. A tap on a row selects its position through OnItemSelected.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;
using Java.Lang;
using Math = Java.Lang.Math;
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Graphics;
using C1.DataCollection;

namespace C1.Android.Input
{
    class ComboBoxHolder : RecyclerView.ViewHolder
    {
        public ComboBoxHolder(View itemView) : base(itemView)
        {
        }
    }

    class ComboBoxSimpleAdapter : RecyclerView.Adapter
    {
        IEnumerable<object> _source;
        public C1ComboBox ComboBox { get; set; }

        public ComboBoxSimpleAdapter(C1ComboBox source)
        {
            ComboBox = source;
        }

        public override int ItemCount
        {
            get
            {
                // A null source counts as zero rows; any other source must implement
                // IReadOnlyCollection<object> or this cast throws.
                return _source == null ? 0 : ((IReadOnlyCollection<object>)_source).Count;
            }
        }

        public override int GetItemViewType(int position)
        {
            return base.GetItemViewType(position);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = ((IReadOnlyList<object>)_source)[position];
            var holderItem = (ComboBoxHolder)holder;
            var itemView = holderItem.ItemView;

            // Rows are recycled, so each bind resets the background and padding before the row is
            // filled.
            itemView.SetBackgroundColor(Color.Transparent);
            var paddingLeft = 16;
            var paddingRight = 16;
            var paddingTop = 16;
            var paddingBottom = 0;
            // These padding values are raw pixels, not dp.
            itemView.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
            if (itemView is TextView textView)
            {
                textView.Text = ObjectEx.GetPropertyValue<string>(item, ComboBox.DisplayMemberPath, new DefaultValueConverter());
                // Only the horizontal part of TextAlignment is used, and rows are always centred
                // vertically.
                textView.SetAlignments(ComboBox.TextAlignment & GravityFlags.HorizontalGravityMask, GravityFlags.CenterVertical);
                // Gives the combo box a hook once the row shows its text; the auto-complete uses
                // it to mark the typed text.
                ComboBox.OnItemTextBound(textView);
            }
            // Each bind ends with the drop-down background, so a recycled row does not keep
            // another row's selection colour.
            itemView.Background = new ColorDrawable(ComboBox.DropDownBackgroundColor);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = ComboBox.CreateItemView(null);
            // The row height is DEFAULT_COMBOBOX_ROW_HEIGHT in dp converted to pixels, so every
            // row has the fixed height that the drop-down height calculation assumes.
            view.LayoutParameters = new RecyclerView.LayoutParams(-1 , ComboBox.DEFAULT_COMBOBOX_ROW_HEIGHT.DpToPixel(ComboBox.Context));

            var holder = new ComboBoxHolder(view);
            // A tap on a row selects its item.
            view.Click += (s, e) => ComboBox.OnItemSelected(holder.AdapterPosition);
            return holder;
        }

        internal void SetSource(IEnumerable<object> source)
        {
            _source = source;
            // Every row is rebound after the new source is stored, so counts and texts match it.
            NotifyDataSetChanged();
        }
    }
}
