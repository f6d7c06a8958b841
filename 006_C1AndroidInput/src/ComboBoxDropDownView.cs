/*
 * Shows the combo box items as a vertical RecyclerView. It refuses padding, and SetSource keeps a
 * single ComboBoxSimpleAdapter for the owning C1ComboBox and hands it each new item source. The
 * combo box scrolls this view and looks up row views in it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;
using System;
using System.Collections.Generic;
using Math = Java.Lang.Math;

namespace C1.Android.Input
{
    // https://stackoverflow.com/questions/37750056/how-to-get-recyclerview-layout-manager-when-creating-custom-view-which-extends

    /// <summary>
    /// 콤보 박스의 아이템 컨테이너
    /// </summary>
    public class ComboBoxDropDownView : RecyclerView
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="ComboBoxDropDownView" /> class.
        /// </summary>
        public ComboBoxDropDownView(Context context) : base(context)
        {
            // C1ComboBox.MoveToPosition casts the layout manager to LinearLayoutManager to find
            // the visible rows; any other manager makes it jump straight to the row.
            SetLayoutManager(new LinearLayoutManager(context));
        }

        /// <summary>
        /// Padding requests are ignored, so no padding can be set on the list through either of
        /// these methods.
        /// </summary>
        public override void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public override void SetPaddingRelative(int left, int top, int right, int bottom)
        {
        }

        internal ComboBoxSimpleAdapter _adapter;

        private C1ComboBox p_comboBox;

        /// <summary>
        /// 콤보 박스 컴포넌트 제어 (최상위 단계)
        /// </summary>
        internal C1ComboBox ComboBox
        {
            get
            {
                return this.p_comboBox;
            }
            set
            {
                this.p_comboBox = value;
            }
        }

        /// <summary>
        /// The adapter is created on the first call and reused after that. It is set on the view
        /// again before the source is handed to it, and the source may be null.
        /// </summary>
        internal void SetSource(IEnumerable<object> source)
        {
            var adapter = (ComboBoxSimpleAdapter)GetAdapter();
            if (adapter == null)
            {
                adapter = _adapter = new ComboBoxSimpleAdapter(ComboBox);
            }

            SetAdapter(adapter);
            adapter.SetSource(source);
        }

        internal void UpdateLayoutDirection(FlowDirection flowDirection)
        {
            var layoutDirection = flowDirection == FlowDirection.RightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
            LayoutDirection = layoutDirection;
        }
    }
}
