// Written for the build from its callers (GridGroupRow, GridCellFactoryBase): the first cell of a group row on
// Android, after the UWP grid's GridGroupRowCell (040): the group's expand/collapse icon and its text; a tap on it
// toggles IsCollapsed and raises IsCollapsedChanged. Its settings are also dependency properties, which the Forms
// grid's renderer (202) binds to the Forms cell (a tap's IsCollapsed is written back to it).
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// The header cell of a group row: an icon showing whether the group is collapsed and the group's text.
    /// </summary>
    public class GridGroupRowCell : ViewGroup, IDependencyObject
    {
        public static readonly DependencyProperty GroupTextProperty = DependencyPropertyEx.Register<GridGroupRowCell, string>("GroupText", "", null, (s, o, n) => s.GroupText = n);
        public static readonly DependencyProperty GroupTextColorProperty = DependencyPropertyEx.Register<GridGroupRowCell, Color?>("GroupTextColor", null, null, (s, o, n) => s.GroupTextColor = n);
        public static readonly DependencyProperty ExpandDownProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>("ExpandDown", true, null, (s, o, n) => s.ExpandDown = n);
        public static readonly DependencyProperty IsCollapsedProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>("IsCollapsed", false, null, (s, o, n) => s.IsCollapsed = n);
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty = DependencyPropertyEx.Register<GridGroupRowCell, C1IconTemplate>("GroupExpandedIconTemplate", null, null, (s, o, n) => s.GroupExpandedIconTemplate = n);
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty = DependencyPropertyEx.Register<GridGroupRowCell, C1IconTemplate>("GroupCollapsedIconTemplate", null, null, (s, o, n) => s.GroupCollapsedIconTemplate = n);

        private readonly TextView _label;
        private C1Icon _icon;
        private bool _isCollapsed;
        private bool _expandDown = true;
        private C1IconTemplate _expandedTemplate, _collapsedTemplate;

        public GridGroupRowCell(Context context) : base(context)
        {
            _label = new TextView(context);
            _label.SetLineBreakMode(LineBreakModeEx.NoWrap);
            AddView(_label);
            Click += (s, e) => IsCollapsed = !IsCollapsed;
            UpdateIcon();
        }

        public string GroupText
        {
            get { return _label.Text; }
            set { _label.SetText(value ?? ""); }
        }

        public Color? GroupTextColor
        {
            set
            {
                _label.SetForeground(value);
                if (_icon != null)
                    _icon.Color = value;
            }
        }

        public Typeface GroupTypeface
        {
            set { if (value != null) _label.Typeface = value; }
        }

        public double GroupTextSize
        {
            set { if (DoubleEx.IsFinite(value)) _label.TextSize = (float)value; }
        }

        /// <summary>
        /// Whether the group's rows are below the header (an expanded group shows a down chevron).
        /// </summary>
        public bool ExpandDown
        {
            get { return _expandDown; }
            set { _expandDown = value; UpdateIcon(); }
        }

        public C1IconTemplate GroupExpandedIconTemplate
        {
            get { return _expandedTemplate; }
            set { _expandedTemplate = value; UpdateIcon(); }
        }

        public C1IconTemplate GroupCollapsedIconTemplate
        {
            get { return _collapsedTemplate; }
            set { _collapsedTemplate = value; UpdateIcon(); }
        }

        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;
                    // a binding that writes to its source (the Forms cell) gets the new state
                    IsCollapsedProperty.SetValue(this, value, true);
                    UpdateIcon();
                    OnIsCollapsedChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsCollapsedChanged;

        protected internal virtual void OnIsCollapsedChanged(EventArgs e)
        {
            IsCollapsedChanged?.Invoke(this, e);
        }

        private void UpdateIcon()
        {
            var template = _isCollapsed
                ? (_collapsedTemplate ?? C1IconTemplate.ChevronRight)
                : (_expandedTemplate ?? (_expandDown ? C1IconTemplate.ChevronDown : C1IconTemplate.ChevronUp));
            var color = _icon?.Color;
            if (_icon != null)
                RemoveView(_icon);
            _icon = template.CreateIcon();
            _icon.Color = color;
            AddView(_icon, 0);
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var unspecified = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            _label.Measure(unspecified, unspecified);
            var iconSize = Math.Max(_label.MeasuredHeight, 1);
            _icon.Measure(MeasureSpec.MakeMeasureSpec(iconSize, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(iconSize, MeasureSpecMode.Exactly));
            var width = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? iconSize + _label.MeasuredWidth : MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? iconSize : MeasureSpec.GetSize(heightMeasureSpec);
            SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var height = b - t;
            var iconSize = _icon.MeasuredWidth;
            var top = (height - iconSize) / 2;
            _icon.Layout(0, top, iconSize, top + iconSize);
            var labelTop = (height - _label.MeasuredHeight) / 2;
            _label.Layout(iconSize, labelTop, r - l, labelTop + _label.MeasuredHeight);
        }
    }
}
