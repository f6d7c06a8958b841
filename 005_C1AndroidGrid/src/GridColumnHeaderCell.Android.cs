/*
 * Implements a grid column header cell as a view that lays out, from left to right, a row of
 * numbered outline labels, the title text and a sort toggle button. Dependency properties hold the
 * title text, padding, alignment, colour and font, and the sort state, colour, icons and icon
 * position. Most of their change callbacks rerun UpdateTitle, UpdateSort, UpdateSortIcons or
 * UpdateSortIconPosition, which push values onto the child views and recompute the title margin.
 * OnMeasure sums the children's widths and takes their tallest height. OnLayout pins the outline
 * labels to the left and splits the remaining width between title and button according to
 * SortIconPosition and TitleAlignment. Tapping an outline label raises OutlineTapped with that
 * label's zero-based index.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.CollectionView;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a cell within a <see cref="GridColumn"/>'s header cells.
    /// </summary>
    public class GridColumnHeaderCell: ViewGroup, IDependencyObject
    {

        private TextView _nameLabel;
        /// <summary>
        /// Horizontal panel holding the numbered TextViews that BuildOutlines creates; it is
        /// emptied on every rebuild.
        /// </summary>
        private LinearLayout _outlinesPanel;
        /// <summary>
        /// Hidden until SortState has a value; when checked (ascending) it shows CheckedContent,
        /// the up icon, and otherwise UncheckedContent, the down icon.
        /// </summary>
        private C1ToggleButton _sortButton;

        /// <summary>
        /// Given delegates for TitleTextSize and TitleTypeface rather than their values, so
        /// UpdateTitle can hand the same instance to the label after either property changes.
        /// </summary>
        private C1Font _titleFont;

        /// <summary>
        /// Static, so it is converted once from 4 dips to pixels using the application context; it
        /// is applied as the sort button's padding on every side.
        /// </summary>
        private static double DEFAULT_SORT_PADDING = Application.Context.ConvertDipsToPixels(4);

        /// <summary>
        /// Private get/set wrappers over the dependency property objects; every public property
        /// accessor below goes through them.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }



        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Android.Grid.GridColumnHeaderCell"/> class.
        /// </summary>
        /// <param name="context">Specifies the context for this control.</param>
        public GridColumnHeaderCell(Context context) : base(context)
        {
            Initialize();
        }
        private void Initialize()
        {
            // Children are created here in the constructor, so the update methods below can assume
            // they exist.
            _titleFont = new C1Font(() => TitleTextSize, () => TitleTypeface);
            _nameLabel = new TextView(Context);
            _sortButton = new C1ToggleButton(Context);
            _outlinesPanel = new LinearLayout(Context);
            _outlinesPanel.Orientation = global::Android.Widget.Orientation.Horizontal;

            // One LayoutParams instance is shared by the button and the label: content width, full
            // parent height.
            var parameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            _sortButton.LayoutParameters = parameters;
            _nameLabel.LayoutParameters = parameters;

            // Keeps the title on one line, so its measured width is the full text width used by
            // GetIntrinsicContentSize.
            _nameLabel.SetLineBreakMode(LineBreakModeEx.NoWrap);
            // The button is display-only: it has a transparent background, cannot be interacted
            // with and stays hidden until a sort state is set.
            _sortButton.SetBackground(ColorEx.Transparent);
            _sortButton.Padding = ThicknessEx.Create(DEFAULT_SORT_PADDING);
            _sortButton.SetUserInteractionEnabled(false);
            _sortButton.SetVisible(false);

            // Add order decides which child DispatchTouchEvent tests first; positions are set
            // explicitly in LayoutInternal.
            this.AddChild(_outlinesPanel);
            this.AddChild(_nameLabel);
            this.AddChild(_sortButton);

            // Builds the icons, applies the default null sort state (button hidden) and sets the
            // title margin; title text, colour and font reach the label only through UpdateTitle,
            // which is not called here.
            UpdateSortIcons();
            UpdateSort();
            UpdateSortIconPosition();
        }

        #endregion constructor

        #region public properties

        #region title
        /// <summary>
        /// Gets or sets the title of the column header.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, string>
            ("Title", "", null, (s, o, n) => s.UpdateTitle());

        /// <summary>
        /// Gets or sets the padding of the title within the column's header cell.
        /// </summary>
        public C1Thickness TitlePadding
        {
            get { return (C1Thickness)GetValue(TitlePaddingProperty); }
            set { SetValue(TitlePaddingProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="TitlePadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitlePaddingProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1Thickness>
            ("TitlePadding", ThicknessEx.Create(4), null, (s, o, n) => s.UpdateTitle());

        /// <summary>
        /// Lets the caller replace the NoWrap mode set in Initialize; with wrapping, measured width
        /// no longer equals full text width.
        /// </summary>
        internal void SetLineBreakMode(LineBreakModeEx lineBreakMode)
        {
            var textView = _nameLabel;
            if (textView == null)
            {
                return;
            }

            textView.SetLineBreakMode(lineBreakMode);
        }

        #endregion title

        #region title alignment
        /// <summary>
        /// Gets or sets the title alignment.
        /// </summary>
        public GravityFlags TitleAlignment
        {
            get { return (GravityFlags)GetValue(TitleAlignmentProperty); }
            set { SetValue(TitleAlignmentProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="TitleAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleAlignmentProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, GravityFlags>
            ("TitleAlignment", HorizontalAlignmentEx.Left, null, (s, o, n) => s.UpdateTitle());
        #endregion title alignment

        #region title color
        /// <summary>
        /// Gets the title color.
        /// </summary>
        public Color? TitleColor
        {
            get { return (Color?)GetValue(TitleColorProperty); }
            set { SetValue(TitleColorProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="TitleColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Color?>
            ("TitleColor", ColorEx.Default, null, (s, o, n) => s.UpdateTitle());
        #endregion title color

        #region title text size
        /// <summary>
        /// Gets the title text size.
        /// </summary>
        public float TitleTextSize
        {
            get { return (float)GetValue(TitleTextSizeProperty); }
            set { SetValue(TitleTextSizeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="TitleTextSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleTextSizeProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, float>
            ("TitleTextSize", float.NaN, null, (s, o, n) => s.UpdateTitle());
        #endregion title text size

        #region title typeface
        /// <summary>
        /// Gets the title typeface.
        /// </summary>
        public Typeface TitleTypeface
        {
            get { return (Typeface)GetValue(TitleTypefaceProperty); }
            set { SetValue(TitleTypefaceProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="TitleTypeface"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleTypefaceProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Typeface>
            ("TitleTypeface", null, null, (s, o, n) => s.UpdateTitle());
        #endregion title typeface

        #region sortstate
        /// <summary>
        /// Gets or sets the current sort direction for the sort arrow.
        /// </summary>
        /// <remarks>
        /// Typically, the grid control takes care of setting or resetting this value.  However, this void of functionality is provided
        /// if an application is customizing the appearance of the grid.
        /// </remarks>
        public SortDirection? SortState
        {
            get { return (SortDirection?)GetValue(SortStateProperty); }
            set { SetValue(SortStateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SortState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortStateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>
            (nameof(SortState), null, null, (s, o, n) => s.UpdateSort());
        #endregion sortstate

        #region sortcolor
        /// <summary>
        /// Gets or sets the color of the sort icon.
        /// </summary>
        public Color? SortColor
        {
            get { return (Color?)GetValue(SortColorProperty); }
            set { SetValue(SortColorProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SortColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Color?>
            (nameof(SortColor), ColorEx.Default, null, (s, o, n) => s.UpdateSort());
        #endregion sortcolor

        #region sortascendingicon
        /// <summary>
        /// Gets or sets the up icon.
        /// </summary>
        /// <remarks>This is the icon displayed when the column is sorted.</remarks>
        public C1IconTemplate SortAscendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>
            (nameof(SortAscendingIconTemplate), null, null, (s, o, n) => s.UpdateSortIcons());
        #endregion sortascendingicon

        #region sortdescendingicon
        /// <summary>
        /// Gets or sets the down icon.
        /// </summary>
        /// <remarks>This is the icon displayed when the column is sorted.</remarks>
        public C1IconTemplate SortDescendingIconTemplate
        {
            get { return (C1IconTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>
            (nameof(SortDescendingIconTemplate), null, null, (s, o, n) => s.UpdateSortIcons());
        #endregion sortdescendingicon

        #region sorticonposition
        /// <summary>
        /// Gets or sets a <see cref="GridSortIconPosition"/> value that specifies the position of sorting icon relative to header caption. 
        /// </summary>
        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SortIconPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, GridSortIconPosition>
            (nameof(SortIconPosition), GridSortIconPosition.Inline, null, (s, o, n) => s.UpdateSortIconPosition());
        #endregion sorticonposition

        #region outlineBorderColor

        /// <summary>
        /// Gets or sets the border color of the outline.
        /// </summary>
        public Color? OutlineBorderColor
        {
            get { return (Color?)GetValue(OutlineBorderColorProperty); }
            set { SetValue(OutlineBorderColorProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="OutlineBorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Color?>
            (nameof(OutlineBorderColor), ColorEx.Default, null);

        #endregion outlineBorderColor

        #region outlineBorderWidth

        /// <summary>
        /// Gets or sets the border width for this part of the grid.
        /// </summary>
        public double OutlineBorderWidth
        {
            get { return (double)GetValue(OutlineBorderWidthProperty); }
            set { SetValue(OutlineBorderWidthProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="OutlineBorderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderWidthProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, double>
            (nameof(OutlineBorderWidth), 0, null);

        #endregion outlineBorderWidth

        #endregion public properties

        #region events

        /// <summary>
        /// Event that is raised after a outline number is tapped.
        /// </summary>
        public event EventHandler<GridOutlineEventArgs> OutlineTapped;
        /// <summary>
        /// Raises the <see cref="OutlineTapped"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected internal void OnOutlineTapped(GridOutlineEventArgs e)
        {
            OutlineTapped?.Invoke(this, e);
        }

        #endregion events

        #region private methods

        #region title
        /// <summary>
        /// The label's own alignment is always left and vertically centred; horizontal placement by
        /// TitleAlignment comes from the rectangle LayoutInternal gives the label.
        /// </summary>
        void UpdateTitle()
        {
            _nameLabel.SetText(Title);
            _nameLabel.SetForeground(TitleColor);
            _nameLabel.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
            _nameLabel.SetFont(_titleFont);

            UpdatePadding();
        }

        /// <summary>
        /// Uses TitlePadding as the label margin, but when the sort button is visible it zeroes one
        /// side: the left for Inline, the right for Left or Right. Example: padding 4 on all sides,
        /// Inline, button visible gives a margin of (0, 4, 4, 4). It reads IsVisible, so callers
        /// must change visibility first.
        /// </summary>
        void UpdatePadding()
        {
            var padding = TitlePadding;

            switch (SortIconPosition)
            {
                case GridSortIconPosition.Inline:
                    if (_sortButton.IsVisible())
                    {
                        padding = ThicknessEx.Create(0, TitlePadding.Top, TitlePadding.Right, TitlePadding.Bottom);
                    }
                    break;

                case GridSortIconPosition.Right:
                case GridSortIconPosition.Left:
                    if (_sortButton.IsVisible())
                    {
                        padding = ThicknessEx.Create(TitlePadding.Left, TitlePadding.Top, 0, TitlePadding.Bottom);
                    }
                    break;
            }

            _nameLabel.SetMargin(padding);
        }


        #endregion title

        #region touch handlers
        /// <summary>
        /// Hit-tests each child in add order at the event's raw screen coordinates. The first child
        /// hit gets the event after the base dispatch, and its OnTouchEvent result is returned; if
        /// none is hit, only the base dispatch runs.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            foreach (var child in this.Children())
            {
                var hitView = child.HitTest(new C1Point(e.RawX, e.RawY), 1);
                if (hitView != null)
                {
                    base.DispatchTouchEvent(e);
                    return hitView.OnTouchEvent(e);
                }
            }
            return base.DispatchTouchEvent(e);
        }
        #endregion touch handlers
        #region sort
        /// <summary>
        /// Descending leaves the button unchecked, so it shows the down icon; padding is updated
        /// last because it depends on the visibility just set.
        /// </summary>
        void UpdateSort()
        {
            _sortButton.SetVisible(SortState.HasValue);
            _sortButton.IsChecked = SortState == SortDirection.Ascending;
            _sortButton.SetForeground(SortColor);

            UpdatePadding();
        }

        /// <summary>
        /// Arrangement depends on the icon position, so a new measure and layout pass is requested.
        /// </summary>
        void UpdateSortIconPosition()
        {
            this.InvalidateMeasure();
            UpdatePadding();
        }

        /// <summary>
        /// If only one template is set, the other direction reuses it flipped vertically (Y scale
        /// -1); with none set, the default up and down chevrons are used unflipped, and with both
        /// set each is used as is. Both icons are rendered at 15 by 15 dips.
        /// </summary>
        void UpdateSortIcons()
        {
            var upIcon = (SortAscendingIconTemplate ?? SortDescendingIconTemplate ?? C1IconTemplate.ChevronUp).CreateIcon();
            var downIcon = (SortDescendingIconTemplate ?? SortAscendingIconTemplate ?? C1IconTemplate.ChevronDown).CreateIcon();

            upIcon.SetRenderSize(Context.ConvertDipsToPixels(15), Context.ConvertDipsToPixels(15));
            downIcon.SetRenderSize(Context.ConvertDipsToPixels(15), Context.ConvertDipsToPixels(15));

            if (SortAscendingIconTemplate == null && SortDescendingIconTemplate != null)
            {
                upIcon.SetRenderScaleY(-1);
            }

            if (SortDescendingIconTemplate == null && SortAscendingIconTemplate != null)
            {
                downIcon.SetRenderScaleY(-1);
            }

            // Checked means ascending, so the up icon is the checked content.
            _sortButton.CheckedContent = upIcon;
            _sortButton.UncheckedContent = downIcon;
        }
        #endregion sort
        #region outlines

        /// <summary>
        /// Clears the panel, then for maxGroupLevel &gt; 0 adds maxGroupLevel + 1 labels numbered
        /// from 1; for example, 2 gives "1", "2", "3". Zero or a negative value leaves the panel
        /// empty. When labels are built, color must have a value, since color.Value is read for
        /// each label.
        /// </summary>
        internal void BuildOutlines(int maxGroupLevel, Color? color)
        {
            RemoveOutlines();
            if (maxGroupLevel > 0)
            {
                for (var i = 0; i <= maxGroupLevel; i++)
                {
                    var textView = new TextView(Context);
                    var param = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
                    textView.LayoutParameters = param;
                    textView.SetMinWidth((int)Context.ConvertDipsToPixels(30));
                    textView.Gravity = GravityFlags.Center;
                    textView.SetPadding(ThicknessEx.Create(Context.ConvertDipsToPixels(4)));
                    textView.Text = (i + 1).ToString();
                    textView.SetTextColor(color.Value);
                    // The handler computes the label's index when tapped, not when the label is
                    // built.
                    textView.Click += OnOutlineTapped;
                    _outlinesPanel.AddChild(textView);
                }
            }
        }

        internal void RemoveOutlines()
        {
            _outlinesPanel.ClearChildren();
        }

        /// <summary>
        /// The index is the label's position in the panel, so tapping "1" reports 0.
        /// </summary>
        void OnOutlineTapped(object sender, EventArgs e)
        {
            var args = new GridOutlineEventArgs(_outlinesPanel.GetChildIndex(sender as View));
            OnOutlineTapped(args);
        }
        #endregion outlines

        #endregion private methods

        #region layouting

        #region measuring
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Converts edges to a rectangle of width r - l and height b - t; LayoutInternal
            // arranges children relative to (0, 0) and uses only the size.
            LayoutInternal(new C1Rect(l, t, r - l, b - t));
        }

        /// <summary>
        /// The content size is used as measured without clamping to the spec, so it can exceed the
        /// available width.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var availableSize = new C1Size(widthMeasureSpec.DoubleFromMeasureSpec(), heightMeasureSpec.DoubleFromMeasureSpec());
            var itemSize = GetIntrinsicContentSize(availableSize);

            SetMeasuredDimension((int)itemSize.Width, (int)itemSize.Height);
        }
       

        

        /// <summary>
        /// Each child is measured with unbounded width and the available height; widths add up and
        /// the tallest height wins, while a hidden button counts as zero. Example: outlines 60,
        /// button 20, title 80 gives width 160.
        /// </summary>
        C1Size GetIntrinsicContentSize(C1Size availableSize)
        {
            var outlinesSize = _outlinesPanel.GetMeasureSize(new C1Size(Double.PositiveInfinity, availableSize.Height));
            var leftCellWidth = outlinesSize.Width;
            var maxHeightCell = outlinesSize.Height;

            var buttonSize = _sortButton.IsVisible() ? _sortButton.GetMeasureSize(new C1Size(Double.PositiveInfinity, availableSize.Height)) : new C1Size();
            var titleSize = _nameLabel.GetMeasureSize(new C1Size(Double.PositiveInfinity, availableSize.Height));

            var width = leftCellWidth + buttonSize.Width + titleSize.Width;
            var height = MathEx.Max(maxHeightCell, buttonSize.Height, titleSize.Height);

            return new C1Size(width, height);
        }

        /// <summary>
        /// Uses the desired sizes from the last measure. Outlines take up to the full width, the
        /// button up to what remains, and the title up to the rest, never below zero. widthDiff is
        /// the slack left after the title, used to shift it for Center or Right alignment.
        /// </summary>
        void LayoutInternal(C1Rect rect)
        {
            var outlinesSize = _outlinesPanel.GetDesiredSize();
            var width0 = Math.Min(outlinesSize.Width, rect.Width);
            _outlinesPanel.Arrange(new C1Rect(0, 0, width0, rect.Height));

            var buttonSize = _sortButton.IsVisible() ? _sortButton.GetDesiredSize() : new C1Size();
            var width1 = Math.Min(buttonSize.Width, rect.Width - width0);

            var titleSize = _nameLabel.GetDesiredSize();
            var availableWidth = Math.Max(0, rect.Width - (width0 + width1));

            var width2 = Math.Min(availableWidth, titleSize.Width);
            var widthDiff = availableWidth - width2;
            var x = width0;
            // Example: width 200, outlines 60, button 20, title 80 gives width1 20, availableWidth
            // 120, width2 80, widthDiff 40. With Center, Inline puts the label at 100 and the
            // button right after it at 180. Left puts the button at 60 and the label at 120. Right
            // puts the label at 100 and the button at 180.
            switch (SortIconPosition)
            {
                case GridSortIconPosition.Inline:
                    if (TitleAlignment == HorizontalAlignmentEx.Center)
                    {
                        x += widthDiff / 2;
                    }
                    else if (TitleAlignment == HorizontalAlignmentEx.Right)
                    {
                        x += widthDiff;
                    }
                    _nameLabel.Arrange(new C1Rect(x, 0, width2, rect.Height));
                    _sortButton.Arrange(new C1Rect(x + width2, 0, width1, rect.Height));
                    break;
                case GridSortIconPosition.Left:
                    x += width1;
                    if (TitleAlignment == HorizontalAlignmentEx.Center)
                    {
                        x += widthDiff / 2;
                    }
                    else if (TitleAlignment == HorizontalAlignmentEx.Right)
                    {
                        x += widthDiff;
                    }
                    _sortButton.Arrange(new C1Rect(width0, 0, width1, rect.Height));
                    // Left and Right arrange the label with the full availableWidth, while Inline
                    // uses only the text width so the button can follow it directly.
                    _nameLabel.Arrange(new C1Rect(x, 0, availableWidth, rect.Height));
                    break;
                case GridSortIconPosition.Right:
                    if (TitleAlignment == HorizontalAlignmentEx.Center)
                    {
                        x += widthDiff / 2;
                    }
                    else if (TitleAlignment == HorizontalAlignmentEx.Right)
                    {
                        x += widthDiff;
                    }
                    _nameLabel.Arrange(new C1Rect(x, 0, availableWidth, rect.Height));
                    // The Right case anchors the button to the cell's right edge, regardless of
                    // where the title sits.
                    _sortButton.Arrange(new C1Rect(rect.Width - width1, 0, width1, rect.Height));
                    break;
            }

        }
        #endregion measuring

        #endregion layouting
    }
}
