using System;
using System.Linq.Expressions;
#if WINDOWS_UWP
using C1.UWP.Core;
using C1.CollectionView;
using Windows.System.Threading;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Shapes;
using XamlGrid = Windows.UI.Xaml.Controls.Grid;
namespace C1.UWP.Grid
#else
using C1.WPF.Core;
using C1.DataCollection;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using LineBreakModeEx = C1.WPF.Core.C1LineBreakMode;
using XamlGrid = System.Windows.Controls.Grid;
using ColorEx = C1.WPF.Grid.GridBrushes;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents the <see cref="BrateTra"/> cell which shows the group rows text.
    /// </summary>
    public class GridGroupRowCell : XamlGrid, IDependencyObject
    {
        #region Properties

        /// <summary>
        /// Identifies the <see cref="GroupText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupTextProperty = DependencyPropertyEx.Register<GridGroupRowCell, string>("GroupText", "", propertyChanged: (s, o, n) => s.UpdateGroupText());
        /// <summary>
        /// Identifies the <see cref="GroupTextColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupTextColorProperty = DependencyPropertyEx.Register<GridGroupRowCell, Brush>("GroupTextColor", ColorEx.Default,
            propertyChanged: (s, o, n) => s.OnGroupTextColorChanged());
        /// <summary>
        /// Identifies the <see cref="ExpandDown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandDownProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>("ExpandDown", true,
            propertyChanged: (s, o, n) => s.OnExpandDownChanged());
        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>("IsCollapsed", true,
            propertyChanged: (s, o, n) => s.OnIsCollapsedChanged());
        /// <summary>
        /// Gets or sets the text in group rows.
        /// </summary>
        public string GroupText
        {
            get
            {
                return (string)GetValue(GroupTextProperty);
            }
            set
            {
                SetValue(GroupTextProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the text color color in group rows.
        /// </summary>
        public Brush GroupTextColor
        {
            get
            {
                return (Brush)GetValue(GroupTextColorProperty);
            }
            set
            {
                SetValue(GroupTextColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets whether the button pointed down if the group row is expanded.
        /// </summary>
        public bool ExpandDown
        {
            get
            {
                return (bool)GetValue(ExpandDownProperty);
            }
            set
            {
                SetValue(ExpandDownProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets whether the group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return (bool)GetValue(IsCollapsedProperty);
            }
            set
            {
                SetValue(IsCollapsedProperty, value);
            }
        }
        #endregion //Properties

        #region Events

        /// <summary>
        /// Fired when the <see cref="IsCollapsed"/> property value has changed.
        /// </summary>
        public event EventHandler IsCollapsedChanged;
        /// <summary>
        /// Called before the <see cref="IsCollapsedChanged"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnIsCollapsedChanged(EventArgs e)
        {
            IsCollapsedChanged?.Invoke(this, e);
        }

        #endregion //Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRowCell"/> class.
        /// </summary>
        public GridGroupRowCell()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Column 0 is auto-sized for the toggle arrow. Column 1 takes the remaining width for
            // the caption.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition());

            _toggleButton = new C1ToggleButton();
            _groupLabel = new TextBlock
            {
                Margin = ThicknessEx.Create(4),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
            };
            LabelEx.SetLineBreakMode(_groupLabel, LineBreakModeEx.NoWrap);

            _toggleButton.SetBackgroundColor(ColorEx.Transparent);
            ViewEx.SetAlignments(_toggleButton, HorizontalAlignment.Center, VerticalAlignment.Stretch);
            _toggleButton.BorderThickness = new Thickness(0);
            _toggleButton.Padding = new Thickness(8, 0, 8, 0);
            _toggleButton.IsTabStop = false;

            // This must run before any GroupTextColor change, because OnGroupTextColorChanged
            // casts both contents to Polygon. Recreating the polygons carries over any Fill set
            // earlier, so a later ExpandDown change keeps the group text color.
            OnExpandDownChanged();

            SetColumn(_groupLabel, 1);

            this.AddChild(_toggleButton);
            this.AddChild(_groupLabel);

            // The two-way binding keeps toggle taps and IsCollapsed in sync: checked means
            // collapsed. OnIsCollapsedChanged also sets IsChecked, which is redundant with the
            // binding but harmless.
#if WINDOWS_UWP
            _toggleButton.SetBinding(C1ToggleButton.IsCheckedProperty, this, X => X.IsCollapsed, mode: BindingMode.TwoWay);
#else
            _toggleButton.SetBinding(C1ToggleButton.IsCheckedProperty, new Binding("IsCollapsed") { Source = this, Mode = BindingMode.TwoWay });
#endif
        }

        #endregion //Constructors

        #region Implementation

        private void UpdateGroupText()
        {
            LabelEx.SetText(_groupLabel, GroupText);
        }

        private C1ToggleButton _toggleButton;
        private TextBlock _groupLabel;

        /// <summary>
        /// This assumes both toggle contents are Polygons, which holds because OnExpandDownChanged
        /// always creates them.
        /// </summary>
        private void OnGroupTextColorChanged()
        {
            _toggleButton.SetForegroundColor(GroupTextColor);
            (_toggleButton.CheckedContent as Polygon).Fill = GroupTextColor;
            (_toggleButton.UncheckedContent as Polygon).Fill = GroupTextColor;
            _groupLabel.SetForegroundColor(GroupTextColor);
        }
        /// <summary>
        /// The event is raised for every property change, whether it came from code or from the
        /// toggle through the binding.
        /// </summary>
        private void OnIsCollapsedChanged()
        {
            _toggleButton.IsChecked = IsCollapsed;
            OnIsCollapsedChanged(new EventArgs());
        }
        private void OnExpandDownChanged()
        {
            var fill = (_toggleButton.CheckedContent as Polygon)?.Fill;
            // The collapsed shape is always a right-pointing triangle, 10 wide and 16 high.
            _toggleButton.CheckedContent = ShapeEx.CreatePolygon(0, 0, 0, 16, 10, 8);
            // The expanded shape is a 12x12 corner triangle. ExpandDown picks which corner it
            // fills, so it points down-right or up-right.
            _toggleButton.UncheckedContent = ExpandDown ? ShapeEx.CreatePolygon(0, 12, 12, 12, 12, 0) : ShapeEx.CreatePolygon(0, 0, 12, 0, 12, 12);
            if (fill != null)
            {
                (_toggleButton.CheckedContent as Polygon).Fill = fill;
                (_toggleButton.UncheckedContent as Polygon).Fill = fill;
            }
        }

        #endregion
    }
}
