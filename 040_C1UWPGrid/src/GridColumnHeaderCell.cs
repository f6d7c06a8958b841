using System;
#if WINDOWS_UWP
using C1.CollectionView;
using C1.UWP.Core;
using Windows.System.Threading;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using Windows.UI.Xaml.Shapes;
using XamlGrid = Windows.UI.Xaml.Controls.Grid;
namespace C1.UWP.Grid
#else
using C1.DataCollection;
using C1.WPF.Core;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using LineBreakModeEx = C1.WPF.Core.C1LineBreakMode;
using XamlGrid = System.Windows.Controls.Grid;
using ColorEx = C1.WPF.Grid.GridBrushes;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents the <see cref="BrateTra"/> cell which shows the columns headers.
    /// </summary>
    public class GridColumnHeaderCell : XamlGrid, IDependencyObject
    {
        #region Properties

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, string>("Title", "",
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitlePadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitlePaddingProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Thickness>("TitlePadding", ThicknessEx.Create(4),
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleAlignmentProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, HorizontalAlignment>("TitleAlignment", HorizontalAlignmentEx.Left,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>("TitleColor", ColorEx.Default,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, double>("TitleFontSize", double.NaN,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontFamilyProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, FontFamily>("TitleFontFamily", null,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontWeightProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, FontWeight>("TitleFontWeight", FontWeights.Normal,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="TitleFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontStyleProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, FontStyle>("TitleFontStyle", FontStyleEx.Normal,
            propertyChanged: (s, o, n) => s.UpdateTitle());
        /// <summary>
        /// Identifies the <see cref="SortState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortStateProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>("SortState", (SortDirection?)null,
            propertyChanged: (s, o, n) => s.UpdateSort());
        /// <summary>
        /// Identifies the <see cref="SortColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>("SortColor", ColorEx.Default,
            propertyChanged: (s, o, n) => s.UpdateSort());
        /// <summary>
        /// Identifies the <see cref="OutlineBorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderColorProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>("OutlineBorderColor", ColorEx.Default);
        /// <summary>
        /// Identifies the <see cref="OutlineBorderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderWidthProperty = DependencyPropertyEx.Register<GridColumnHeaderCell, double>("OutlineBorderWidth", 0);

        /// <summary>
        /// The title label sits in the star-sized middle column.
        /// </summary>
        private TextBlock _nameLabel;
        /// <summary>
        /// The outline panel holds one button per group level. It has no column set, so it stays in
        /// column 0, which is auto-sized.
        /// </summary>
        private StackPanel _outlinesPanel;
        /// <summary>
        /// The sort button is a display-only arrow. User interaction is turned off in Initialize,
        /// so taps pass to the header cell.
        /// </summary>
        private C1ToggleButton _sortButton;

        /// <summary>
        /// This font reads the Title font properties lazily through delegates, so UpdateTitle
        /// always applies the current values.
        /// </summary>
        private C1Font _titleFont;

        /// <summary>
        /// Gets or sets the caption text displayed in the cell.
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the Padding that defines the extra space between the title and the border of the cell.
        /// </summary>
        public Thickness TitlePadding
        {
            get
            {
                return (Thickness)GetValue(TitlePaddingProperty);
            }
            set
            {
                SetValue(TitlePaddingProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the horizontal alignment of the title in the cell.
        /// </summary>
        public HorizontalAlignment TitleAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(TitleAlignmentProperty);
            }
            set
            {
                SetValue(TitleAlignmentProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text color in the cell.
        /// </summary>
        public Brush TitleColor
        {
            get
            {
                return (Brush)GetValue(TitleColorProperty);
            }
            set
            {
                SetValue(TitleColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the title font size.
        /// </summary>
        public double TitleFontSize
        {
            get
            {
                return (double)GetValue(TitleFontSizeProperty);
            }
            set
            {
                SetValue(TitleFontSizeProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the title font family.
        /// </summary>
        public FontFamily TitleFontFamily
        {
            get
            {
                return (FontFamily)GetValue(TitleFontFamilyProperty);
            }
            set
            {
                SetValue(TitleFontFamilyProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the title font weight.
        /// </summary>
        public FontWeight TitleFontWeight
        {
            get
            {
                return (FontWeight)GetValue(TitleFontWeightProperty);
            }
            set
            {
                SetValue(TitleFontWeightProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the title font style.
        /// </summary>
        public FontStyle TitleFontStyle
        {
            get
            {
                return (FontStyle)GetValue(TitleFontStyleProperty);
            }
            set
            {
                SetValue(TitleFontStyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the current sorting state of the column.
        /// </summary>
        public SortDirection? SortState
        {
            get
            {
                return (SortDirection?)GetValue(SortStateProperty);
            }
            set
            {
                SetValue(SortStateProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the sort button.
        /// </summary>
        public Brush SortColor
        {
            get
            {
                return (Brush)GetValue(SortColorProperty);
            }
            set
            {
                SetValue(SortColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets border color of outline cells.
        /// </summary>
        public Brush OutlineBorderColor
        {
            get
            {
                return (Brush)GetValue(OutlineBorderColorProperty);
            }
            set
            {
                SetValue(OutlineBorderColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets border width of the outline cells.
        /// </summary>
        public double OutlineBorderWidth
        {
            get
            {
                return (double)GetValue(OutlineBorderWidthProperty);
            }
            set
            {
                SetValue(OutlineBorderWidthProperty, value);
            }
        }
        #endregion //Properties

        #region Events

        /// <summary>
        /// Fired when the user taps the group outline cell.
        /// </summary>
        public event EventHandler<GridOutlineEventArgs> OutlineTapped;
        /// <summary>
        /// Called before the <see cref="OutlineTapped"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="GridOutlineEventArgs"/> that contains the event data.</param>
        protected internal void OnOutlineTapped(GridOutlineEventArgs e)
        {
            OutlineTapped?.Invoke(this, e);
        }

        #endregion //Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnHeaderCell"/> class.
        /// </summary>
        public GridColumnHeaderCell()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The delegates are evaluated when the font is applied. A NaN size and a null family
            // are the property defaults, and the values passed through as they stand.
            _titleFont = new C1Font(
                getFontSize: () => TitleFontSize,
                getFontFamily: () => TitleFontFamily,
                getFontWeight: () => TitleFontWeight,
                getFontStyle: () => TitleFontStyle
                );

            // The three columns are outline buttons (auto), title (star) and sort arrow (auto).
            // The title therefore takes whatever width is left and is clipped, not wrapped, when
            // space runs out.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            _nameLabel = new TextBlock();
            _sortButton = new C1ToggleButton();
            _outlinesPanel = new StackPanel();

            LabelEx.SetLineBreakMode(_nameLabel, LineBreakModeEx.NoWrap);
            _sortButton.SetBackgroundColor(ColorEx.Transparent);
            _sortButton.Padding = ThicknessEx.Create(0, 4, 4, 4);
            // Interaction is disabled so the arrow only reflects SortState. Sorting has to come
            // from the cell's own tap handling, not from toggling this button.
            ViewEx.SetUserInteractionEnabled(_sortButton, false);
            _sortButton.VerticalAlignment = VerticalAlignment.Stretch;
            _sortButton.VerticalContentAlignment = VerticalAlignment.Stretch;
            _outlinesPanel.Orientation = Orientation.Horizontal;
            _sortButton.BorderThickness = new Thickness(0);
            // Checked content is an upward-pointing triangle (apex at y = 0), shown for Ascending.
            // The 12x8 size matches the unchecked shape.
            _sortButton.CheckedContent = ShapeEx.CreatePolygon(0, 8, 12, 8, 6, 0);
            // Unchecked content is the downward-pointing triangle. It is shown for Descending, and
            // also while hidden when SortState is null.
            _sortButton.UncheckedContent = ShapeEx.CreatePolygon(0, 0, 12, 0, 6, 8);
            _sortButton.IsTabStop = false;

            SetColumn(_nameLabel, 1);
            SetColumn(_sortButton, 2);

            // Children are added in this order, but column placement, not insertion order, decides
            // the layout. The outline panel relies on the default column 0.
            Children.Add(_outlinesPanel);
            Children.Add(_nameLabel);
            Children.Add(_sortButton);
            UpdateSort();
        }

        #endregion //Constructors

        #region Implementation

        private void UpdateTitle()
        {
            LabelEx.SetText(_nameLabel, Title);
            _nameLabel.SetForegroundColor(TitleColor);
            LabelEx.SetAlignments(_nameLabel, TitleAlignment, VerticalAlignment.Center);
            LabelEx.SetMargin(_nameLabel, TitlePadding);
            LabelEx.SetFont(_nameLabel, _titleFont);
        }
        private void UpdateSort()
        {
            // A null SortState hides the arrow entirely. IsChecked is still set, to false, so no
            // stale direction remains for when it becomes visible.
            ViewEx.SetVisible(_sortButton, SortState != null);
            // Only Ascending maps to checked. Descending and null both give unchecked.
            _sortButton.IsChecked = SortState == SortDirection.Ascending;
            _sortButton.Foreground = SortColor;
        }
        #endregion //Implementation

        #region Outlines

        /// <summary>
        /// Builds maxGroupLevel + 1 buttons, labelled 1 to maxGroupLevel + 1. For example,
        /// maxGroupLevel 2 gives buttons "1", "2", "3". With zero or less, the panel is only
        /// cleared, so no buttons remain.
        /// </summary>
        internal void BuildOutlines(int maxGroupLevel, Brush color)
        {
            // Clearing first keeps rebuilds from piling up buttons across repeated calls.
            RemoveOutlines();
            if (maxGroupLevel > 0)
            {
                for (int groupLevel = 0; groupLevel <= maxGroupLevel; groupLevel++)
                {
                    var outline = new Border();
                    outline.Background = ColorEx.Transparent;
                    // The outline border color and width are read now. Changing those properties
                    // later does not restyle existing buttons until BuildOutlines runs again.
                    outline.BorderThickness = new Thickness(0, 0, OutlineBorderWidth, 0);
                    outline.BorderBrush = OutlineBorderColor;
                    // Tapping a button reports its position in the panel. It is not reported by
                    // the groupLevel variable, so the panel must hold only these buttons.
                    new C1TapHelper(outline).Tapped += OnOutlineTapped;
                    // The hover handlers cast Child to TextBlock, which depends on the Child
                    // assignment below, made before any pointer event can fire.
#if WINDOWS_UWP
                    outline.PointerEntered += (s, e) => (outline.Child as TextBlock).Opacity = 1;
#else
                    outline.MouseEnter += (s, e) => (outline.Child as TextBlock).Opacity = 1;
#endif
#if WINDOWS_UWP
                    outline.PointerExited += (s, e) => (outline.Child as TextBlock).Opacity = 0.4;
#else
                    outline.MouseLeave += (s, e) => (outline.Child as TextBlock).Opacity = 0.4;
#endif
                    var textBlock = new TextBlock();
                    // The dim 0.4 opacity at rest must match the value restored on PointerExited.
                    textBlock.Opacity = 0.4;
                    textBlock.Text = $"{groupLevel + 1}";
                    textBlock.VerticalAlignment = VerticalAlignment.Top;
                    textBlock.TextAlignment = TextAlignment.Left;
                    textBlock.Margin = new Thickness(6, 0, 6, 0);
                    outline.Child = textBlock;
                    _outlinesPanel.AddChild(outline);
                }
            }
        }
        internal void RemoveOutlines()
        {
            _outlinesPanel.ClearChildren();
        }

        /// <summary>
        /// index is the zero-based child index, so button "1" reports 0. If sender is not a panel
        /// child, the index comes from GetChildIndex unchanged.
        /// </summary>
        private void OnOutlineTapped(object sender, C1TappedEventArgs e)
        {
            var index = _outlinesPanel.GetChildIndex(sender as FrameworkElement);
            var args = new GridOutlineEventArgs(index);
            OnOutlineTapped(args);
            // The tap is marked handled so it does not also act as a tap on the header cell.
            e.Handled = true;
        }

        #endregion
    }
}
