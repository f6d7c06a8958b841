/*
 * Provides the iOS views and column collection for a grid. The column header cell places
 * outline-level buttons, a title label and a sort arrow side by side. The group row cell pairs a
 * collapse toggle with a text label. The loading cell shows a spinner and raises a load-more event
 * once it is bound. The header and group cells keep their state in dependency properties, and the
 * registered change callbacks at the bottom of each class are what push new values into the child
 * views. Layout in both cells is worked out in LayoutSubviews from the children's intrinsic sizes,
 * and the collection keeps each column's owner link and resolves names and width limits.
 */
using System;
using System.Linq;
using Foundation;
using UIKit;
using CoreGraphics;
using ObjCRuntime;
using C1.iOS;
using C1.iOS.Core;
using C1.CollectionView;
using System.Linq.Expressions;
namespace C1.iOS.Grid
{
    /// <summary>
    /// The children are added in the order outlines panel, name label, sort button. Setting a
    /// property does nothing visible except through the change callback registered for it in the
    /// DependencyProperty region.
    /// </summary>
    public class GridColumnHeaderCell : UIView, IDependencyObject
    {
        #region Control Model
        private C1Label _nameLabel;
        private UIView _outlinesPanel;
        private C1ToggleButton _sortButton;
        private C1Font _titleFont;
        /// <summary>
        /// These helpers are the only route to the property store, so every public setter goes
        /// through the dependency property and triggers its registered callback.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        public GridColumnHeaderCell()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Built from a delegate that reads TitleFont, not from a captured font value. It must
            // exist before UpdateTitle runs, because UpdateTitle hands it to the label.
            _titleFont = new C1Font(() => TitleFont);

            _nameLabel = new C1Label();
            _sortButton = new C1ToggleButton();
            _outlinesPanel = new UIView();

            _nameLabel.SetLineBreakMode(LineBreakModeEx.NoWrap);
            _sortButton.SetBackgroundColor(ColorEx.Transparent);
            _sortButton.Padding = ThicknessEx.Create(0, 4, 4, 4);
            // The sort button only displays direction and takes no taps; its checked state is
            // driven entirely by SortState in UpdateSort.
            _sortButton.SetUserInteractionEnabled(false);
            // The unchecked text is a down triangle and the checked text an up triangle, matching
            // IsChecked being true only for Ascending.
            _sortButton.UncheckedText = "\u25BC";
            _sortButton.CheckedText = "\u25B2";

            this.AddChild(_outlinesPanel);
            this.AddChild(_nameLabel);
            this.AddChild(_sortButton);
        }

        /// <summary>
        /// Gets or sets title in the header cell.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="UIEdgeInsets"/> that describes the amount of blank space defined by an header cell control.
        /// </summary>
        public UIEdgeInsets TitlePadding
        {
            get { return (UIEdgeInsets)GetValue(TitlePaddingProperty); }
            set { SetValue(TitlePaddingProperty, value); }
        }
        /// <summary>
        /// Gets or sets the title value alignment.
        /// </summary>
        public UIControlContentHorizontalAlignment TitleAlignment
        {
            get { return (UIControlContentHorizontalAlignment)GetValue(TitleAlignmentProperty); }
            set { SetValue(TitleAlignmentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="UIColor"/> used for the header title text.
        /// </summary>
        public UIColor TitleColor
        {
            get { return (UIColor)GetValue(TitleColorProperty); }
            set { SetValue(TitleColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="UIFont"/> used for the header title text.
        /// </summary>
        public UIFont TitleFont
        {
            get { return (UIFont)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }
        /// <summary>
        /// Gets or sets the sort state.
        /// </summary>
        public SortDirection? SortState
        {
            get { return (SortDirection?)GetValue(SortStateProperty); }
            set { SetValue(SortStateProperty, value); }
        }
        /// <summary>
        /// Gets or sets sort direction icon color.
        /// </summary>
        public UIColor SortColor
        {
            get { return (UIColor)GetValue(SortColorProperty); }
            set { SetValue(SortColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets Outline border color.
        /// </summary>
        public UIColor OutlineBorderColor
        {
            get { return (UIColor)GetValue(OutlineBorderColorProperty); }
            set { SetValue(OutlineBorderColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets Outline border width.
        /// </summary>
        public double OutlineBorderWidth
        {
            get { return (double)GetValue(OutlineBorderWidthProperty); }
            set { SetValue(OutlineBorderWidthProperty, value); }
        }

        /// <summary>
        /// Raised when a tap event occurs on outline.
        /// </summary>
        public event EventHandler<GridOutlineEventArgs> OutlineTapped;
        protected internal void OnOutlineTapped(GridOutlineEventArgs e)
        {
            if (OutlineTapped != null)
            {
                OutlineTapped(this, e);
            }
        }

        private void UpdateTitle()
        {
            _nameLabel.SetText(Title);
            _nameLabel.SetForegroundColor(TitleColor);
            _nameLabel.SetAlignments(TitleAlignment, VerticalAlignmentEx.Center);
            _nameLabel.SetMargin(TitlePadding);
            _nameLabel.SetFont(_titleFont);
        }

        private void UpdateSort()
        {
            // Visibility feeds layout, which reserves width for the button only when it is
            // visible. The relayout request makes the label grow or shrink to match, so a null
            // SortState lets the label run to the right edge.
            _sortButton.SetVisible(SortState.HasValue);
            SetNeedsLayout();

            // Null and Descending both leave the button unchecked (down arrow); only Ascending
            // checks it (up arrow).
            _sortButton.IsChecked = (SortState.HasValue && SortState.Value == SortDirection.Ascending);
            _sortButton.Color = SortColor;
        }
        /// <summary>
        /// Existing buttons are cleared first, so repeated calls replace rather than accumulate. A
        /// maxGroupLevel of zero or less leaves the panel empty. Otherwise it creates maxGroupLevel
        /// + 1 buttons titled from 1 upward; for example, maxGroupLevel 2 gives buttons "1", "2"
        /// and "3".
        /// </summary>
        internal void BuildOutlines(int maxGroupLevel, UIColor color)
        {
            RemoveOutlines();
            if (maxGroupLevel > 0)
            {
                for (int level = 0; level <= maxGroupLevel; level++)
                {
                    UIButton button = new UIButton();
                    button.SetBackgroundColor(ColorEx.Transparent);
                    button.SetTitle((level + 1).ToString());
                    button.SetForegroundColor(ColorEx.AccentBackground);
                    button.AddClickListener(OnOutlineTapped);
                    _outlinesPanel.AddChild(button);
                }
            }
            // Requested even when no buttons were added, so the label shifts back to the left edge
            // after outlines are removed.
            SetNeedsLayout();
        }

        internal void RemoveOutlines()
        {
            _outlinesPanel.ClearChildren();
        }
        private void OnOutlineTapped(object sender, EventArgs e)
        {
            // The level reported is the tapped button's position among the panel's children. The
            // button titled "1" sits at index 0, so tapping it reports 0.
            GridOutlineEventArgs args = new GridOutlineEventArgs(_outlinesPanel.GetChildIndex<UIView>(sender as UIView));
            OnOutlineTapped(args);
        }
        #endregion

        #region Layout

        public override CGSize IntrinsicContentSize
        {
            get
            {
                return GetIntrinsicContentSize();
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            LayoutInternal();
        }

        /// <summary>
        /// Width is the sum of all outline buttons, the sort button (only if visible) and the
        /// label; height is the tallest of the three. For example, two 20-wide outline buttons, a
        /// 16-wide arrow and a 60-wide label give a width of 116.
        /// </summary>
        private CGSize GetIntrinsicContentSize()
        {
            nfloat outlinesWidth = 0, outlinesHeight = 0;
            foreach (UIView element in _outlinesPanel.Subviews)
            {
                CGSize outlineSize = element.GetIntrinsicContentSize(new CGSize(Double.PositiveInfinity, Double.PositiveInfinity));
                outlinesWidth += outlineSize.Width;
                outlinesHeight = (float)Math.Max((float)outlinesHeight, (float)outlineSize.Height);
            }
            CGSize sortButtonSize = _sortButton.IsVisible() ? _sortButton.IntrinsicContentSize : new CGSize();
            CGSize nameLabelSize = _nameLabel.IntrinsicContentSize;
            return new CGSize(outlinesWidth + sortButtonSize.Width + nameLabelSize.Width, MathEx.Max(outlinesHeight, sortButtonSize.Height, nameLabelSize.Height));
        }
        /// <summary>
        /// Outline buttons go left to right at their intrinsic widths, and horizontalShift ends as
        /// the total outline width. The label fills the gap up to the sort button, which is pinned
        /// to the right edge. With a frame width of 200, outlines of 40 and an arrow of 20, the
        /// label sits at x 40 with width 140 and the arrow at x 180.
        /// </summary>
        private void LayoutInternal()
        {
            // outlines panel
            nfloat horizontalShift = 0;
            foreach (UIView element in _outlinesPanel.Subviews)
            {
                CGSize elemSize = element.IntrinsicContentSize;
                // Positions are in the panel's own coordinates, starting from 0, and each button
                // is given the full cell height.
                element.Arrange(new CGRect(horizontalShift, 0, elemSize.Width, Frame.Height));
                horizontalShift += elemSize.Width;
            }

            //outline element
            CGSize sortButtonSize = _sortButton.IsVisible() ? _sortButton.IntrinsicContentSize : new CGSize();
            // A hidden sort button counts as zero size, so the label then extends to the full
            // remaining width.
            _outlinesPanel.Arrange(new CGRect(0, 0, horizontalShift, Frame.Height));
            _nameLabel.Arrange(new CGRect(horizontalShift, 0, Frame.Width - ((horizontalShift) + sortButtonSize.Width), Frame.Height));
            _sortButton.Arrange(new CGRect(Frame.Width - sortButtonSize.Width, 0, sortButtonSize.Width, Frame.Height));
        }
        #endregion
        #region DependencyProperty

        /// <summary>
        /// Each registration gives the name, the default, a null argument and a change callback.
        /// All five title properties call UpdateTitle, which reapplies every label setting, so
        /// changing any one of them refreshes the whole label. The defaults are an empty title,
        /// padding of 4 on every side and left alignment.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, string>(nameof(Title), "", null, (s, o, n) => s.UpdateTitle());
        public static readonly DependencyProperty TitlePaddingProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIEdgeInsets>(nameof(TitlePadding), ThicknessEx.Create(4), null, (s, o, n) => s.UpdateTitle());
        public static readonly DependencyProperty TitleAlignmentProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIControlContentHorizontalAlignment>
            (nameof(TitleAlignment), HorizontalAlignmentEx.Left, null, (s, o, n) => s.UpdateTitle());
        public static readonly DependencyProperty TitleColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIColor>(nameof(TitleColor), ColorEx.Default, null, (s, o, n) => s.UpdateTitle());
        public static readonly DependencyProperty TitleFontProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIFont>(nameof(TitleFont), null, null, (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// SortState and SortColor both call UpdateSort, which resets visibility, checked state and
        /// colour together.
        /// </summary>
        public static readonly DependencyProperty SortStateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>(nameof(SortState), null, null, (s, o, n) => s.UpdateSort());
        public static readonly DependencyProperty SortColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIColor>(nameof(SortColor), ColorEx.Default, null, (s, o, n) => s.UpdateSort());
        /// <summary>
        /// The outline border properties register no change callback, so setting them updates no
        /// child view in this class.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, UIColor>(nameof(OutlineBorderColor), ColorEx.Default);
        public static readonly DependencyProperty OutlineBorderWidthProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, double>(nameof(OutlineBorderWidth), 0);
        #endregion
    }
    /// <summary>
    /// The toggle sits at the left at its intrinsic width and the label takes the rest of the
    /// width. IsCollapsed and the toggle's IsChecked are kept in step by a two-way binding.
    /// </summary>
    public class GridGroupRowCell : UIView, IDependencyObject
    {
        #region Control Model
        private C1Label _groupLabel;
        private C1ToggleButton _toggleButton;
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        public GridGroupRowCell()
        {
            Initialize();
        }

        private void Initialize()
        {
            _toggleButton = new C1ToggleButton();
            _groupLabel = new C1Label();

            _groupLabel.SetMargin(ThicknessEx.Create(4));
            _groupLabel.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
            _groupLabel.SetLineBreakMode(LineBreakModeEx.NoWrap);
            _toggleButton.SetBackgroundColor(ColorEx.Transparent);
            // Runs before any colour change can occur, because OnGroupTextColorChanged casts
            // CheckedContent and UncheckedContent to C1Label and needs them to exist.
            OnExpandDownChanged();

            this.AddChild(_toggleButton);
            this.AddChild(_groupLabel);
            // With the two-way binding, tapping the toggle writes IsCollapsed, and its callback
            // then raises IsCollapsedChanged. Setting IsCollapsed in code likewise moves the
            // toggle.
            _toggleButton.SetBinding(C1ToggleButton.IsCheckedProperty, this, X => X.IsCollapsed, mode: BindingMode.TwoWay);
        }

        /// <summary>
        /// Gets or sets group text.
        /// </summary>
        public string GroupText
        {
            get { return (string)GetValue(GroupTextProperty); }
            set { SetValue(GroupTextProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="UIColor"/> used for the group text.
        /// </summary>
        public UIColor GroupTextColor
        {
            get { return (UIColor)GetValue(GroupTextColorProperty); }
            set { SetValue(GroupTextColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether to expand the group to down or up. By default is expand down.
        /// </summary>
        public bool ExpandDown
        {
            get { return (bool)GetValue(ExpandDownProperty); }
            set { SetValue(ExpandDownProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        /// <summary>
        /// Raised when group state is changed.
        /// </summary>
        public event EventHandler IsCollapsedChanged;
        protected internal virtual void OnIsCollapsedChanged(EventArgs e)
        {
            if(IsCollapsedChanged!=null)
            {
                IsCollapsedChanged(this,e);
            }
        }

        private void UpdateGroupText()
        {
            _groupLabel.SetText(GroupText);
        }
        private void OnGroupTextColorChanged()
        {
            // The colour is applied to the toggle itself, to both of its content labels and to the
            // group label, so the arrow and the text match.
            _toggleButton.SetForegroundColor(GroupTextColor);
            (_toggleButton.CheckedContent as C1Label).SetForegroundColor(GroupTextColor);
            (_toggleButton.UncheckedContent as C1Label).SetForegroundColor(GroupTextColor);
            _groupLabel.SetForegroundColor(GroupTextColor);
        }
        private void OnIsCollapsedChanged()
        {
            // When the change came from the toggle through the binding, IsChecked already holds
            // this value. The event is raised either way.
            _toggleButton.IsChecked = IsCollapsed;
            OnIsCollapsedChanged(new EventArgs());
        }

        /// <summary>
        /// Rebuilds the toggle button content when ExpandDown changes.
        /// </summary>
        private void OnExpandDownChanged()
        {
            // New labels are created on every call, in a courier font. The checked (collapsed)
            // content is a right-pointing triangle. The unchecked content is a down triangle when
            // ExpandDown is true and an up triangle otherwise.
            C1Label checkedLabel = new C1Label();
            C1Label uncheckContent = new C1Label();
            string font = "courier";
            checkedLabel.SetFont(C1Font.Create(fontFamily: font));
            checkedLabel.SetText("\u25BA");
            checkedLabel.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
            _toggleButton.CheckedContent = checkedLabel;

            uncheckContent.SetFont(C1Font.Create(fontFamily: font));
            uncheckContent.SetText(ExpandDown ? "\u25BC" : "\u25B2");
            uncheckContent.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
            _toggleButton.UncheckedContent = uncheckContent;
        }
        #endregion
        #region Layout

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            CGSize buttonSize = _toggleButton.IntrinsicContentSize;
            // Both children use the full cell height. For example, a cell 300 wide with a 24-wide
            // toggle puts the label at x 24 with width 276.
            _toggleButton.Frame = new CGRect(0, 0, buttonSize.Width, this.Frame.Height);
            _groupLabel.Frame = new CGRect(buttonSize.Width, 0, Frame.Width - buttonSize.Width, this.Frame.Height);
        }
        #endregion
        #region DependencyProperty

        public static readonly DependencyProperty GroupTextProperty = DependencyPropertyEx.Register<GridGroupRowCell, string>(nameof(GroupText), "", null, (s, o, n) => s.UpdateGroupText());
        public static readonly DependencyProperty GroupTextColorProperty = DependencyPropertyEx.Register<GridGroupRowCell, UIColor>(nameof(GroupTextColor), ColorEx.Default, null, (s, o, n) => s.OnGroupTextColorChanged());
        /// <summary>
        /// ExpandDown defaults to true and IsCollapsed also defaults to true; changing ExpandDown
        /// swaps the toggle's content labels.
        /// </summary>
        public static readonly DependencyProperty ExpandDownProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>(nameof(ExpandDown), true, null, (s, o, n) => s.OnExpandDownChanged());
        public static readonly DependencyProperty IsCollapsedProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>(nameof(IsCollapsed), true, null, (s, o, n) => s.OnIsCollapsedChanged());
        #endregion
    }
    /// <summary>
    /// Shows a spinner and asks for more data. SetBound(true) queues a LoadMoreItems event, and
    /// SetLoading starts the spinner when loading turns on.
    /// </summary>
    public class GridIncrementalLoadingCell : UIView
    {
        UIActivityIndicatorView _activityIndicator;

        /// <summary>
        /// _loading remembers the last value given to SetLoading, so repeated calls with the same
        /// value do nothing.
        /// </summary>
        bool _bound, _loading;

        public GridIncrementalLoadingCell()
        {
            Initialize();
        }
        /// <summary>
        /// Initializes the Layout views.
        /// </summary>
        private void Initialize()
        {
            _activityIndicator = new UIActivityIndicatorView();
            _activityIndicator.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray;
            AddSubview(_activityIndicator);
        }

        public event EventHandler LoadMoreItems;
        private void OnLoadMoreItems()
        {
            if (LoadMoreItems != null)
            {
                LoadMoreItems(this, new EventArgs());
            }
        }

        public void SetBound(bool bound)
        {
            _bound = bound;
            if (bound)
            {
                // The event is queued on the main thread rather than raised inside SetBound, so
                // handlers run after the current call returns. Each SetBound(true) queues one
                // event, so two such calls raise it twice.
                this.BeginInvokeOnMainThread(() =>
                {
                    OnLoadMoreItems();
                });
            }
        }

        public void SetLoading(bool loading)
        {
            if (loading != _loading)
            {
                _loading = loading;
                // Only the change to true touches the spinner; a change to false just updates the
                // flag.
                if (loading)
                {
                    _activityIndicator.StartAnimating();
                }
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // The spinner fills the cell's own bounds, so it lines up wherever the cell sits.
            _activityIndicator.Frame = Bounds;
        }



    }
    /// <summary>
    /// Sets each column's Columns reference whenever it is inserted or replaces another. It also
    /// finds columns by name or binding and resolves width limits, falling back to the owning
    /// grid's settings.
    /// </summary>
    public class GridColumnCollection : GridRowColCollection<GridColumn>
    {
        internal GridColumnCollection(FlexGrid grid)
        {
            this.Grid = grid;
        }

        internal FlexGrid Grid { get; private set; }

        /// <summary>
        /// Looks the name up through IndexOf and passes the result, -1 when nothing matches, to the
        /// integer indexer.
        /// </summary>
        public GridColumn this[string columnName]
        {
            get{ return this[IndexOf(columnName)];}
        }
        protected override void InsertItem(int index, GridColumn column)
        {
            // Setting the owner on both insert and replace means a column placed by either route
            // refers back to this collection.
            column.Columns = this;
            base.InsertItem(index, column);
        }
        protected override void SetItem(int index, GridColumn column)
        {
            column.Columns = this;
            base.SetItem(index, column);
        }

        /// <summary>
        /// The search is case-insensitive and checks ColumnName before Binding for each column, so
        /// the lowest index wins. If column 0 has binding "name" and column 1 has ColumnName
        /// "Name", then "NAME" returns 0. A null colName matches the first column whose name or
        /// binding is null.
        /// </summary>
        public int IndexOf(string colName)
        {
            for (int i = 0; i < this.Count;i++)
            {
                if (String.Equals(colName, this[i].ColumnName, StringComparison.OrdinalIgnoreCase))
                { 
                    return i;
                }
                if (String.Equals(colName, this[i].Binding, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A MinSize of zero or more is used as given; a negative one means unset. An unset value
        /// falls back to the grid's minimum only when this is the grid's own Columns collection,
        /// and to 0 otherwise. For example, MinSize -1 on grid.Columns yields
        /// Grid.ActualMinColumnWidth.
        /// </summary>
        internal double ActualMinWidth
        {
            get
            {
                if (MinSize >= 0)
                {
                    return MinSize;
                }

                if (Grid == null || this != this.Grid.Columns)
                {
                    return 0;
                }

                return Grid.ActualMinColumnWidth;
            }
        }

        /// <summary>
        /// Mirrors ActualMinWidth: a MaxSize of zero or more is used as given, otherwise the grid's
        /// maximum applies for its own collection and positive infinity (no limit) for any other.
        /// </summary>
        internal double ActualMaxWidth
        {
            get
            {
                if (MaxSize >= 0)
                {
                    return MaxSize;
                }

                if (this.Grid == null || this != this.Grid.Columns)
                {
                    return double.PositiveInfinity;
                }

                return this.Grid.ActualMaxColumnWidth;
            }
        }

    }
}
