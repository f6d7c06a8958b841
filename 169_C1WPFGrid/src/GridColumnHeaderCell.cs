using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DataFilter;
using C1.WPF.Input;
using DataTemplateEx = C1.WPF.Core.DataTemplateEx;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a visual element that displays header information for a <see cref="GridColumn"/>.
    /// </summary>
    [C1ControlAttribute(CheckLicense = false, GenerateTheme = true)]
    [C1TemplatePartAttribute(Name = "Root", Type = typeof(GridColumnHeaderPanel))]
    [C1TemplatePartAttribute(Name = "TitleLabel", Type = typeof(TextBlock))]
    [C1TemplatePartAttribute(Name = "SortButton", Type = typeof(C1ToggleButton))]
    [C1TemplatePartAttribute(Name = "OutlinesPanel", Type = typeof(StackPanel))]
    [C1TemplatePartAttribute(Name = "OptionsDropDown", Type = typeof(C1DropDownButton))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
    [StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(TextBlock))]
    [TemplatePart(Name = "Root", Type = typeof(GridColumnHeaderPanel))]
    [TemplatePart(Name = "TitleLabel", Type = typeof(TextBlock))]
    [TemplatePart(Name = "SortButton", Type = typeof(C1ToggleButton))]
    [TemplatePart(Name = "OutlinesPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "OptionsDropDown", Type = typeof(C1DropDownButton))]
    public class GridColumnHeaderCell : C1View, IDependencyObject
    {
        /// <summary>
        /// Used both as the default title padding and as the sort button padding, 4 on every side.
        /// </summary>
        private const double DEFAULT_SORT_PADDING = 4d;

        /// <summary>
        /// Gets or sets header title text
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
        private string _title = "";
        /// <summary>
        /// Gets or sets padding for title
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
        private Thickness _titlePadding = ThicknessEx.Create(DEFAULT_SORT_PADDING);
        /// <summary>
        /// Gets or sets horizontal alignment for column title
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
        private HorizontalAlignment _titleAlignment = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets a <see cref="C1.DataCollection.SortDirection"/> value that describes the sort state of header cell.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
        private SortDirection? _sortState;

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for ascending sorting.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
        private C1IconTemplate _sortAscendingIconTemplate;

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for descending sorting.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
        private C1IconTemplate _sortDescendingIconTemplate;

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for indeterminate sorting.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _sortIndeterminateIconTemplate;

        /// <summary>
        /// Gets or sets a boolean value that indicates whether cell has sort button.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
        private bool _showSort = true;

        /// <summary>
        /// Gets or sets sort icon position.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
        private GridSortIconPosition _sortIconPosition = GridSortIconPosition.Inline;

        /// <summary>
        /// Gets or sets the maximum number of level outlines.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateOutlines))]
        private int _maxOutline = -1;

        /// <summary>
        /// Gets or sets brush that specifies the background of outline.
        /// </summary>
        [C1DependencyProperty]
        private Brush _outlineColor;
        /// <summary>
        /// Gets or sets brush that specifies the <see cref="BorderBrush"/> of outline.
        /// </summary>
        [C1DependencyProperty]
        private Brush _outlineBorderColor;
        /// <summary>
        /// Gets or sets value that that specifies the <see cref="BorderThickness"/> of outline.
        /// </summary>
        [C1DependencyProperty]
        private double _outlineBorderWidth;

        /// <summary>
        /// Gets or sets whether options drop-down menu is opened.
        /// </summary>
        [C1DependencyProperty]
        private bool _isOptionsDropDownOpen;

        /// <summary>
        /// Occurs when <see cref="IsOptionsDropDownOpen"/> changes is its value.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsOptionsDropDownOpenChanged;

        /// <summary>
        /// Gets or sets options drop-down menu content.
        /// </summary>
        [C1DependencyProperty]
        private object _optionsDropDownContent;

        /// <summary>
        /// Gets or sets the options drop-down menu visibility.
        /// </summary>
        [C1DependencyProperty]
        private GridColumnOptionsMenuVisibility _optionsMenuVisibility = GridColumnOptionsMenuVisibility.MouseOver;

        /// <summary>
        /// Gets or sets the <see cref="C1IconTemplate"/> that represents the options dropdown button icon.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _optionsIconTemplate = C1IconTemplate.ThreeDotsHorizontal;
        
        /// <summary>
        /// The theme is resolved from this cell on first access of Theme. Dispose releases it only
        /// if it was created.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;

        private GridColumnHeaderPanel _elementRoot;
        private TextBlock _elementTitleLabel;
        private C1ToggleButton _elementSortButton;
        private StackPanel _elementOutlinesPanel;
        private C1DropDownButton _elementOptionsDropDown;

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty;
        /// <summary>
        /// Identifies the <see cref="TitlePadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitlePaddingProperty;
        /// <summary>
        /// Identifies the <see cref="TitleAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleAlignmentProperty;
        /// <summary>
        /// Identifies the <see cref="WordWrap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WordWrapProperty;
        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty;
        /// <summary>
        /// Identifies the <see cref="SortState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortStateProperty;
        /// <summary>
        /// Identifies the <see cref="SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty;
        /// <summary>
        /// Identifies the <see cref="SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty;
        /// <summary>
        /// Identifies the <see cref="SortIndeterminateIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIndeterminateIconTemplateProperty;
        /// <summary>
        /// Identifies the <see cref="ShowSort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty;
        /// <summary>
        /// Identifies the <see cref="SortIconPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty;
        /// <summary>
        /// Identifies the <see cref="MaxOutline"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxOutlineProperty;
        /// <summary>
        /// Identifies the <see cref="OutlineColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineColorProperty;
        /// <summary>
        /// Identifies the <see cref="OutlineBorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderColorProperty;
        /// <summary>
        /// Identifies the <see cref="OutlineBorderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderWidthProperty;
        /// <summary>
        /// Identifies the <see cref="IsOptionsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOptionsDropDownOpenProperty;
        /// <summary>
        /// Identifies the <see cref="OptionsDropDownContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsDropDownContentProperty;
        /// <summary>
        /// Identifies the <see cref="OptionsMenuVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsMenuVisibilityProperty;
        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty;
        /// <summary>
        /// Identifies the <see cref="OptionsIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsIconTemplateProperty;

        /// <summary>
        /// Occurs when <see cref="GridColumnHeaderCell"/> outline is tapped.
        /// </summary>
        public event EventHandler<GridOutlineEventArgs> OutlineTapped;

        /// <summary>
        /// Raises the <see cref="GridColumnHeaderCell.OutlineTapped"/> event.
        /// </summary>
        /// <param name="e">The <see cref="GridOutlineEventArgs"/> instance containing the event data.</param>
        protected internal void OnOutlineTapped(GridOutlineEventArgs e)
        {
            OutlineTapped?.Invoke(this, e);
        }

        private void OnOptionsDropDownOpenChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            // Visibility is updated first, so the button stays visible while its menu is open even
            // when the pointer has left the cell.
            UpdateOptionsDropDownVisibility();

            IsOptionsDropDownOpenChanged?.Invoke(this, e);

            // Focus moves only when the menu opens. It is deferred through the dispatcher so it
            // runs after the drop-down content has been shown. Focus moves only when
            // OptionsDropDownContent is a FrameworkElement.
            if (_elementOptionsDropDown.IsDropDownOpen)
            {
                DispatcherEx.BeginInvoke(this.Dispatcher, new Action(() => (OptionsDropDownContent as FrameworkElement)?.MoveFocus(new TraversalRequest(FocusNavigationDirection.First))));
            }
        }

        /// <summary>
        /// Drops the title padding on the side the sort icon shares with the title. With a
        /// TitlePadding of 4 on every side and a visible sort button, Inline gives (0,4,4,4) and
        /// Left or Right give (4,4,0,4). Any other position, or a hidden button, keeps TitlePadding
        /// as set.
        /// </summary>
        private Thickness GetTitlePadding(bool isSortButtonVisible)
        {
            Thickness titlePadding = TitlePadding;

            switch (SortIconPosition)
            {
                case GridSortIconPosition.Inline:
                    if (isSortButtonVisible)
                    {
                        titlePadding = ThicknessEx.Create(0d, TitlePadding.Top, TitlePadding.Right, TitlePadding.Bottom);
                    }
                    break;
                case GridSortIconPosition.Left:
                case GridSortIconPosition.Right:
                    if (isSortButtonVisible)
                    {
                        titlePadding = ThicknessEx.Create(TitlePadding.Left, TitlePadding.Top, 0d, TitlePadding.Bottom);
                    }
                    break;
            }

            return titlePadding;
        }

        /// <summary>
        /// Invoked when <see cref="C1.WPF.Core.C1View.Font"/> value is changed.
        /// </summary>
        protected override void OnFontChanged()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Property callbacks can fire before the template is applied, when the parts are still
            // null. InitializeUI replays this update once the parts exist.
            if (!IsUIInitialized)
            {
                return;
            }

            _elementTitleLabel.Text = Title;
            _elementTitleLabel.Style = TitleStyle;
            UpdatePadding();
        }

        private void UpdatePadding()
        {
            // Padding depends on whether the sort button is visible, so it must be recomputed
            // after every change to that visibility.
            _elementTitleLabel.SetMargin(GetTitlePadding(ViewEx.IsVisible(_elementSortButton)));
        }

        private void UpdateSort()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            if (ShowSort)
            {
                // Ascending maps to checked and Descending to unchecked. No sort state maps to
                // indeterminate (null).
                _elementSortButton.IsChecked = SortState.HasValue ? SortState == SortDirection.Ascending : (bool?)null;

                // An unsorted column hides the button unless an indeterminate icon template is
                // set.
                if (!_elementSortButton.IsChecked.HasValue && SortIndeterminateIconTemplate == null)
                {
                    _elementSortButton.SetVisible(false);
                }
                else
                {
                    _elementSortButton.SetVisible(true);
                }
            }
            else
            {
                _elementSortButton.SetVisible(false);
            }

            UpdatePadding();
        }

        private void UpdateElementsPositions()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            // The root panel lays out the sort icon and title. Padding is recomputed because it
            // depends on SortIconPosition.
            _elementRoot.SortIconPosition = SortIconPosition;
            _elementRoot.TitleAlignment = TitleAlignment;
            UpdatePadding();
        }

        private void UpdateSortIcons()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            C1Icon indeterminateIcon = null;

            // If only one of the two templates is set, both directions use it, and the missing
            // direction is flipped vertically below. If neither is set, the chevrons are used
            // unflipped.
            var ascendingTemplate = SortAscendingIconTemplate ?? SortDescendingIconTemplate ?? C1IconTemplate.ChevronUp;
            var descendingTemplate = SortDescendingIconTemplate ?? SortAscendingIconTemplate ?? C1IconTemplate.ChevronDown;

            var ascendingIcon = DataTemplateEx.CreateContent<C1Icon>(ascendingTemplate);
            var descendingIcon = DataTemplateEx.CreateContent<C1Icon>(descendingTemplate);

            if (SortIndeterminateIconTemplate != null)
            {
                indeterminateIcon = DataTemplateEx.CreateContent<C1Icon>(SortIndeterminateIconTemplate);
            }

            ascendingIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
            descendingIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);

            if (indeterminateIcon != null)
            {
                indeterminateIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
            }

            // Centre origin so that a ScaleY of -1 flips the icon in place rather than moving it
            // out of its slot.
            ascendingIcon.RenderTransformOrigin = new Point(0.5, 0.5);
            ascendingIcon.RenderTransform = new ScaleTransform();
            descendingIcon.RenderTransformOrigin = new Point(0.5, 0.5);
            descendingIcon.RenderTransform = new ScaleTransform();

            if (indeterminateIcon != null)
            {
                indeterminateIcon.RenderTransformOrigin = new Point(0.5, 0.5);
                indeterminateIcon.RenderTransform = new ScaleTransform();
            }

            if (SortAscendingIconTemplate == null && SortDescendingIconTemplate != null)
            {
                ascendingIcon.SetRenderAnchorToCenter();
                ascendingIcon.SetRenderScaleY(-1);
            }

            if (SortDescendingIconTemplate == null && SortAscendingIconTemplate != null)
            {
                descendingIcon.SetRenderAnchorToCenter();
                descendingIcon.SetRenderScaleY(-1);
            }

            // Checked content is the ascending icon and unchecked the descending one, which
            // matches the IsChecked mapping in UpdateSort.
            _elementSortButton.CheckedContent = ascendingIcon;
            _elementSortButton.UncheckedContent = descendingIcon;
            // May be null. UpdateSort then hides the button while the column is unsorted, so the
            // empty indeterminate content is never shown.
            _elementSortButton.IndeterminateContent = indeterminateIcon;
        }

        private void UpdateOutlines()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            BuildOutlines(MaxOutline, OutlineColor);
        }

        private void BuildOutlines(int maxGroupLevel, Brush brush)
        {
            // Existing markers are removed first so a rebuild never appends to an earlier set.
            _elementOutlinesPanel?.ClearChildren();

            // Markers are built only for values above zero, so the default of -1 and a value of 0
            // both leave the panel empty. The loop is inclusive: a MaxOutline of 2 gives three
            // markers labelled 1, 2 and 3.
            if (maxGroupLevel > 0)
            {
                for (var groupLevel = 0; groupLevel <= maxGroupLevel; groupLevel++)
                {
                    var outline = new Border
                    {
                        Background = BrushEx.Transparent,
                        BorderThickness = new Thickness(0d, 0d, OutlineBorderWidth, 0d),
                        BorderBrush = OutlineBorderColor
                    };

                    new C1TapHelper(outline, false, true, true).Tapped += OnOutlineTapped;

                    // Markers rest at 0.4 opacity and go to full opacity while hovered.
                    outline.MouseEnter += (s, e) => ((outline.Child as TextBlock)).Opacity = 1;
                    outline.MouseLeave += (s, e) => ((outline.Child as TextBlock)).Opacity = 0.4;

                    var text = new TextBlock
                    {
                        Opacity = 0.4,
                        Text = $"{groupLevel + 1}",
                        VerticalAlignment = VerticalAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        Margin = new Thickness(6, 0, 6, 0)
                    };

                    outline.Child = text;
                    _elementOutlinesPanel.AddChild(outline);
                }
            }
        }

        private void OnOutlineTapped(object sender, C1TappedEventArgs e)
        {
            // The marker's position in the panel is its zero-based level, because the panel holds
            // only these markers. Tapping the marker labelled 2 reports index 1.
            var args = new GridOutlineEventArgs(_elementOutlinesPanel.GetChildIndex(sender as FrameworkElement));
            OnOutlineTapped(args);
            // Marks the tap as handled once OutlineTapped has been raised.
            e.Handled = true;
        }

        /// <summary>
        /// Invoked when a mouse pointer enters <see cref="UIElement"/>.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateOptionsDropDownVisibility();
        }

        /// <summary>
        /// Invoked whenever an unhandled <see cref="UIElement.MouseLeave"/> event reaches 
        /// this element in its route. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data. The event data reports that the mouse pointer 
        /// was moved away from this element.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateOptionsDropDownVisibility();
        }

        private void UpdateOptionsDropDownVisibility()
        {
            if (_elementOptionsDropDown != null)
            {
                // The && binds tighter than ||, so Visible always shows the button, MouseOver
                // shows it only while the menu is open or the pointer is over the cell, and any
                // other value collapses it.
                var visibility = OptionsMenuVisibility == GridColumnOptionsMenuVisibility.Visible
                    || OptionsMenuVisibility == GridColumnOptionsMenuVisibility.MouseOver
                    && (IsOptionsDropDownOpen || IsMouseOver)
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                _elementOptionsDropDown.Visibility = visibility;
            }
        }

        private void UpdateWordWrap()
        {
            // Guards on the part itself rather than IsUIInitialized. WordWrap can change before
            // the template is applied, and InitializeUI calls this again afterwards.
            var elementTitleLabel = _elementTitleLabel;
            if (elementTitleLabel is null)
            {
                return;
            }

            elementTitleLabel.SetWordWrap(WordWrap);
        }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether title is wrapped when too long.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateWordWrap))]
        private bool _wordWrap = false;

        /// <summary>
        /// Gets or sets style for title TextBlock element.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
        private Style _titleStyle;

        /// <summary>
        /// Gets or sets the style of the drop-down.
        /// </summary>
        [C1DependencyProperty]
        private Style _popupStyle;

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme => _getThemeFunc.Value;

        /// <summary>
        /// Initializes a new static instance of the <see cref="GridColumnHeaderCell"/> class.
        /// </summary>
        static GridColumnHeaderCell()
        {
            // Each registration's callback calls the same update method named in the field's
            // C1DependencyProperty attribute.
            TitleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, string>("Title", "", null,
                (cell, o, n) =>
                {
                    cell.UpdateTitle();
                }, null, false);

            TitlePaddingProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Thickness>("TitlePadding", ThicknessEx.Create(DEFAULT_SORT_PADDING), null,
                (cell, o, n) =>
                {
                    cell.UpdateTitle();
                }, null, false);

            TitleAlignmentProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, HorizontalAlignment>("TitleAlignment", HorizontalAlignmentEx.Left, null,
                (cell, o, n) =>
                {
                    cell.UpdateElementsPositions();
                }, null, false);

            WordWrapProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, bool>("WordWrap", false, null,
                (cell, o, n) =>
                {
                    cell.UpdateWordWrap();
                }, null, false);

            TitleStyleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Style>("TitleStyle", null, null,
                (cell, o, n) =>
                {
                    cell.UpdateTitle();
                }, null, false);

            SortStateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>("SortState", null, null,
                (cell, o, n) =>
                {
                    cell.UpdateSort();
                }, null, false);

            SortAscendingIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>("SortAscendingIconTemplate", null, null,
                (cell, o, n) =>
                {
                    cell.UpdateSortIcons();
                }, null, false);

            SortDescendingIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>("SortDescendingIconTemplate", null, null,
                (cell, o, n) =>
                {
                    cell.UpdateSortIcons();
                }, null, false);

            SortIndeterminateIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>("SortIndeterminateIconTemplate", null, null,
                (cell, o, n) =>
                {
                    cell.OnSortIndeterminateIconTemplateChanged();
                }, null, false);

            ShowSortProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, bool>("ShowSort", true, null,
                (cell, o, n) =>
                {
                    cell.UpdateSort();
                }, null, false);

            SortIconPositionProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, GridSortIconPosition>("SortIconPosition", GridSortIconPosition.Inline, null,
                (cell, o, n) =>
                {
                    cell.UpdateElementsPositions();
                }, null, false);

            MaxOutlineProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, int>("MaxOutline", -1, null,
                (cell, o, n) =>
                {
                    cell.UpdateOutlines();
                }, null, false);

            // OutlineColor, OutlineBorderColor and OutlineBorderWidth have empty callbacks. A
            // change to them is applied only when the markers are next built, after a MaxOutline
            // change or a template application.
            OutlineColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>("OutlineColor", null, null,
                (cell, o, n) =>
                {
                }, null, false);

            OutlineBorderColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>("OutlineBorderColor", null, null,
                (cell, o, n) =>
                {
                }, null, false);

            OutlineBorderWidthProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, double>("OutlineBorderWidth", 0d, null,
                (cell, o, n) =>
                {
                }, null, false);

            // No callback here. Opening and closing reach UpdateOptionsDropDownVisibility through
            // the drop-down's IsDropDownOpenChanged event, which is bound to this property.
            IsOptionsDropDownOpenProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, bool>("IsOptionsDropDownOpen", false, null,
                (cell, o, n) =>
                {
                }, null, false);

            OptionsDropDownContentProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, object>("OptionsDropDownContent", null, null,
                (cell, o, n) =>
                {
                }, null, false);

            OptionsMenuVisibilityProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, GridColumnOptionsMenuVisibility>("OptionsMenuVisibility", GridColumnOptionsMenuVisibility.MouseOver, null,
                (cell, o, n) =>
                {
                    cell.OnOptionsMenuVisibilityChanged();
                }, null, false);

            PopupStyleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Style>("PopupStyle", null, null,
                (cell, o, n) =>
                {
                }, null, false);

            OptionsIconTemplateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, C1IconTemplate>("OptionsIconTemplate", C1IconTemplate.ThreeDotsHorizontal, null,
                (cell, o, n) =>
                {
                }, null, false);

            // Points the default style lookup at this type so the themed template for the header
            // cell is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridColumnHeaderCell), new FrameworkPropertyMetadata(typeof(GridColumnHeaderCell)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnHeaderCell"/> class.
        /// </summary>
        public GridColumnHeaderCell()
        {
            // Deferred because the theme context depends on this cell and is needed only on
            // demand.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));

            InitializeModel();
        }

        /// <summary>
        /// Builds the visual tree when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // On a repeated template application, the previous parts are finalized before new ones
            // are fetched.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            // The flag is set before the parts are fetched. InitializeUI uses every part without a
            // null check, so the template must supply all five named parts.
            IsUIInitialized = true;

            _elementRoot = GetTemplateChild("Root") as GridColumnHeaderPanel;
            _elementTitleLabel = GetTemplateChild("TitleLabel") as TextBlock;
            _elementSortButton = GetTemplateChild("SortButton") as C1ToggleButton;
            _elementOutlinesPanel = GetTemplateChild("OutlinesPanel") as StackPanel;
            _elementOptionsDropDown = GetTemplateChild("OptionsDropDown") as C1DropDownButton;

            InitializeUI();
        }

        /// <summary>
        /// Releases the resources used by the cell.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check makes a repeated Dispose call a no-op for this class's own
            // cleanup.
            if (!IsDisposed && disposing)
            {
                if (IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }

                // Only the sort button and the drop-down are disposed here. The other parts are
                // just released.
                _elementSortButton?.Dispose();
                _elementOptionsDropDown?.Dispose();

                _elementRoot = null;
                _elementTitleLabel = null;
                _elementSortButton = null;
                _elementOutlinesPanel = null;
                _elementOptionsDropDown = null;

                // Checking IsValueCreated avoids creating a theme only to dispose it.
                if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                {
                    _getThemeFunc.Value.Dispose();
                }
                _getThemeFunc = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // A transparent background rather than none, so the whole cell area receives mouse
            // input, including the hover events that show the options menu.
            Background = BrushEx.Transparent;
        }

        private void InitializeUI()
        {
            _elementSortButton.Background = BrushEx.Transparent;
            _elementSortButton.Padding = ThicknessEx.Create(DEFAULT_SORT_PADDING);
            // The sort button only displays the sort state. It takes no input, is not a tab stop,
            // and starts hidden until UpdateSort decides its visibility.
            _elementSortButton.SetUserInteractionEnabled(false);
            _elementSortButton.SetVisible(false);
            _elementSortButton.CornerRadius = CornerRadiusEx.Create(0d);
            _elementSortButton.CheckedBackground = BrushEx.Transparent;
            _elementSortButton.BorderThickness = default(Thickness);
            _elementSortButton.IsTabStop = false;
            _elementSortButton.VerticalAlignment = VerticalAlignment.Center;
            _elementSortButton.VerticalContentAlignment = VerticalAlignment.Center;

            _elementOutlinesPanel.Orientation = Orientation.Horizontal;

            _elementOptionsDropDown.Focusable = false;
            _elementOptionsDropDown.BorderThickness = ThicknessEx.Create(0d);
            _elementOptionsDropDown.CornerRadius = CornerRadiusEx.Create(0d);
            _elementOptionsDropDown.Background = new SolidColorBrush(Colors.Transparent);
            // The icon is then taken from OptionsIconTemplate through the binding below, whose
            // default is the same icon.
            _elementOptionsDropDown.DropDownIconTemplate = C1IconTemplate.ThreeDotsHorizontal;
            _elementOptionsDropDown.IsDropDownOpenChanged += OnOptionsDropDownOpenChanged;
            // Two-way binding keeps IsOptionsDropDownOpen and the drop-down's own open state in
            // step. This is why that property needs no change callback of its own.
            BindingEx.SetBinding(_elementOptionsDropDown, C1DropDownButton.IsDropDownOpenProperty, this, nameof(IsOptionsDropDownOpen), BindingMode.TwoWay, null, true);
            BindingEx.SetBinding(_elementOptionsDropDown, ContentControl.ContentProperty, this, nameof(OptionsDropDownContent), BindingMode.Default, null, true);
            BindingEx.SetBinding(_elementOptionsDropDown, C1DropDownButton.DropDownIconTemplateProperty, this, nameof(OptionsIconTemplate), BindingMode.Default, null, true);

            // Every update skipped while IsUIInitialized was false is replayed here. UpdateSort
            // runs after UpdateTitle, so the padding set by UpdateTitle, which assumed a hidden
            // sort button, is recomputed once the button's real visibility is known.
            UpdateTitle();
            UpdateWordWrap();
            UpdateSortIcons();
            UpdateSort();
            UpdateElementsPositions();
            UpdateOutlines();
            UpdateOptionsDropDownVisibility();
        }

        private void FinalizeUI()
        {
        }

        /// <summary>
        /// Gets or sets header title text
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Gets or sets padding for title
        /// </summary>
        public Thickness TitlePadding
        {
            get => (Thickness)GetValue(TitlePaddingProperty);
            set => SetValue(TitlePaddingProperty, value);
        }

        /// <summary>
        /// Gets or sets horizontal alignment for column title
        /// </summary>
        public HorizontalAlignment TitleAlignment
        {
            get => (HorizontalAlignment)GetValue(TitleAlignmentProperty);
            set => SetValue(TitleAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether title is wrapped when too long.
        /// </summary>
        public bool WordWrap
        {
            get => (bool)GetValue(WordWrapProperty);
            set => SetValue(WordWrapProperty, value);
        }

        /// <summary>
        /// Gets or sets style for title TextBlock element.
        /// </summary>
        public Style TitleStyle
        {
            get => (Style)GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets a <see cref="C1.DataCollection.SortDirection"/> value that describes the sort state of header cell.
        /// </summary>
        public SortDirection? SortState
        {
            get => (SortDirection?)GetValue(SortStateProperty);
            set => SetValue(SortStateProperty, value);
        }

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for ascending sorting.
        /// </summary>
        public C1IconTemplate SortAscendingIconTemplate
        {
            get => (C1IconTemplate)GetValue(SortAscendingIconTemplateProperty);
            set => SetValue(SortAscendingIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for descending sorting.
        /// </summary>
        public C1IconTemplate SortDescendingIconTemplate
        {
            get => (C1IconTemplate)GetValue(SortDescendingIconTemplateProperty);
            set => SetValue(SortDescendingIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a <see cref="C1IconTemplate"/> value that represents icon for indeterminate sorting.
        /// </summary>
        public C1IconTemplate SortIndeterminateIconTemplate
        {
            get => (C1IconTemplate)GetValue(SortIndeterminateIconTemplateProperty);
            set => SetValue(SortIndeterminateIconTemplateProperty, value);
        }

        /// <summary>
        /// The indeterminate template affects both the icon content and whether an unsorted column
        /// shows the button, so both updates run.
        /// </summary>
        private void OnSortIndeterminateIconTemplateChanged()
        {
            UpdateSortIcons();
            UpdateSort();
        }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether cell has sort button.
        /// </summary>
        public bool ShowSort
        {
            get => (bool)GetValue(ShowSortProperty);
            set => SetValue(ShowSortProperty, value);
        }

        /// <summary>
        /// Gets or sets sort icon position.
        /// </summary>
        public GridSortIconPosition SortIconPosition
        {
            get => (GridSortIconPosition)GetValue(SortIconPositionProperty);
            set => SetValue(SortIconPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum number of level outlines.
        /// </summary>
        public int MaxOutline
        {
            get => (int)GetValue(MaxOutlineProperty);
            set => SetValue(MaxOutlineProperty, value);
        }

        /// <summary>
        /// Gets or sets brush that specifies the background of outline.
        /// </summary>
        public Brush OutlineColor
        {
            get => (Brush)GetValue(OutlineColorProperty);
            set => SetValue(OutlineColorProperty, value);
        }

        /// <summary>
        /// Gets or sets brush that specifies the <see cref="BorderBrush"/> of outline.
        /// </summary>
        public Brush OutlineBorderColor
        {
            get => (Brush)GetValue(OutlineBorderColorProperty);
            set => SetValue(OutlineBorderColorProperty, value);
        }

        /// <summary>
        /// Gets or sets value that that specifies the <see cref="BorderThickness"/> of outline.
        /// </summary>
        public double OutlineBorderWidth
        {
            get => (double)GetValue(OutlineBorderWidthProperty);
            set => SetValue(OutlineBorderWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets whether options drop-down menu is opened.
        /// </summary>
        public bool IsOptionsDropDownOpen
        {
            get => (bool)GetValue(IsOptionsDropDownOpenProperty);
            set => SetValue(IsOptionsDropDownOpenProperty, value);
        }

        /// <summary>
        /// Gets or sets options drop-down menu content.
        /// </summary>
        public object OptionsDropDownContent
        {
            get => GetValue(OptionsDropDownContentProperty);
            set => SetValue(OptionsDropDownContentProperty, value);
        }

        /// <summary>
        /// Gets or sets the options drop-down menu visibility.
        /// </summary>
        public GridColumnOptionsMenuVisibility OptionsMenuVisibility
        {
            get => (GridColumnOptionsMenuVisibility)GetValue(OptionsMenuVisibilityProperty);
            set => SetValue(OptionsMenuVisibilityProperty, value);
        }

        private void OnOptionsMenuVisibilityChanged()
        {
            UpdateOptionsDropDownVisibility();
        }

        /// <summary>
        /// Gets or sets the style of the drop-down.
        /// </summary>
        public Style PopupStyle
        {
            get => (Style)GetValue(PopupStyleProperty);
            set => SetValue(PopupStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="C1IconTemplate"/> that represents the options dropdown button icon.
        /// </summary>
        public C1IconTemplate OptionsIconTemplate
        {
            get => (C1IconTemplate)GetValue(OptionsIconTemplateProperty);
            set => SetValue(OptionsIconTemplateProperty, value);
        }
    }
}
