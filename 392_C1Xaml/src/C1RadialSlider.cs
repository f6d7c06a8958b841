/*
 * C1RadialSlider lays numeric marks out on a C1RadialPanel, turns pointer positions into angles
 * and turns angles into values. Setting RadialNumericItem supplies that item's Items as
 * ItemsSource, and each item is wrapped in a ContentControl. Update then copies the item's margin,
 * styles, angles and colors onto the slider and adds three extra elements to the panel: a hover
 * pointer, a pointer for the committed value and a label for values that fall between marks.
 * Pointer moves place the hover pointer and show a tip through the parent C1RadialMenu, while a
 * release converts the angle to a value and hands it to the numeric item. The file also holds
 * ItemsControl container helpers and two binding converters, one scaling a double by the binding
 * parameter and one turning a double into a uniform Thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using System.Linq.Expressions;

namespace C1.Xaml
{
    public partial class C1RadialSlider : ItemsControl
    {
        /// <summary>
        /// Its Output is copied to CircularBrush on load and on every OutputChanged; Update sizes
        /// it to the slider and sets its two colors and its angle.
        /// </summary>
        private C1CircularGradientBrushBuilder _builder;
        private C1RadialMenu _menu;
        /// <summary>
        /// Follows the pointer while it hovers over the panel and is collapsed again when the
        /// pointer leaves.
        /// </summary>
        private ContentControl _pointer;
        /// <summary>
        /// Marks the angle of the current value, set on release or in Update from the numeric
        /// item's Value.
        /// </summary>
        private ContentControl _valuePointer;
        /// <summary>
        /// Shows the value as text at its angle, but only when the value matches no mark.
        /// </summary>
        private ContentControl _valueElement;
        private C1RadialPanel _panel;

        #region Dependency properties

        /// <summary>
        /// Style for the hover and value pointers, reached through bindings made in Update; Update
        /// replaces it with the numeric item's PointerStyle when that is set.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty =
            DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1RadialSlider),
            new PropertyMetadata(null));

        /// <summary>
        /// Written only through the private setter of CircularBrush, from the brush builder's
        /// Output.
        /// </summary>
        public static readonly DependencyProperty CircularBrushProperty =
            DependencyProperty.Register("CircularBrush", typeof(Brush), typeof(C1RadialSlider),
            new PropertyMetadata(null));

        #endregion

        #region Private properties
        /// <summary>
        /// Copies the builder's current Output before subscribing, so the brush is set even if
        /// OutputChanged is never raised; the builder is then placed in the window's visual tree.
        /// </summary>
        private void C1RadialSlider_Loaded(object sender, RoutedEventArgs e)
        {
            CircularBrush = _builder.Output;
            _builder.OutputChanged += _builder_OutputChanged;
            InsertElementIntoVisualTree(_builder);
        }
        private void _builder_OutputChanged(object sender, EventArgs e)
        {
            CircularBrush = _builder.Output;
        }
        /// <summary>
        /// Set by OnApplyTemplate once the base template is applied; _templateLoadedProperly stays
        /// false when the template checks report errors.
        /// </summary>
        internal bool _isLoaded;
        internal bool _templateLoadedProperly;

        /// <summary>
        /// Stops taking brush updates and detaches the builder from its parent panel. This lets the
        /// next Loaded insert it again, because insertion is skipped for an element that already
        /// has a visual parent.
        /// </summary>
        private void C1RadialSlider_Unloaded(object sender, RoutedEventArgs e)
        {
            _builder.OutputChanged -= _builder_OutputChanged;
            if (_builder.Parent != null)
            {
                (_builder.Parent as Panel).Children.Remove(_builder);
            }
        }
        /// <summary>
        /// Gives an element a visual parent in the window's root layout, and does nothing if it
        /// already has one. The root content is used when it is a Panel; otherwise the first Panel
        /// among its descendants is used. With no window content or no panel, the element stays
        /// unparented.
        /// </summary>
        private static void InsertElementIntoVisualTree(FrameworkElement el)
        {
            if (VisualTreeHelper.GetParent(el) == null)
            {
                var temp = Windows.UI.Xaml.Window.Current.Content as FrameworkElement;
                if (temp != null)
                {
                    Panel pnl = temp as Panel;
                    if (pnl == null)
                        pnl = temp.GetChildren<Panel>().FirstOrDefault();
                    if (pnl != null)
                    {
                        try
                        {
                            // Index 0 puts it before every other child, so it is drawn beneath
                            // them.
                            pnl.Children.Insert(0, el);
                            var grd = pnl as Grid;
                            if (grd != null)
                            {
                                // Spanning all rows and columns gives the element the whole grid's
                                // area; a grid with one or no definitions needs no span.
                                if (grd.RowDefinitions != null && grd.RowDefinitions.Count > 1)
                                    Grid.SetRowSpan(el, grd.RowDefinitions.Count);
                                if (grd.ColumnDefinitions != null && grd.ColumnDefinitions.Count > 1)
                                    Grid.SetColumnSpan(el, grd.ColumnDefinitions.Count);
                            }
                        }
                        catch
                        {
                            // Any failure while inserting or setting spans is swallowed, and the
                            // method returns.
                            pnl = null;
                        }
                    }

                }
            }
        }

        #endregion Private properties

        #region Public properties
        /// <summary>
        /// Gets or sets the Style to apply to Pointers.
        /// </summary>
        /// <value>
        /// A <see cref="Style"/> with a Path or Shape inside.
        /// </value>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the generated CircularGradientBrush.
        /// </summary>
        /// <value>
        /// A read only <see cref="Brush"/> used to generate circular brush for circular slider.
        /// </value>
        public Brush CircularBrush
        {
            get { return (Brush)GetValue(CircularBrushProperty); }
            private set { SetValue(CircularBrushProperty, value); }
        }
        /// <summary>
        /// This is a reference to live instance of <see cref="C1RadialMenu"/> parent.
        /// </summary>
        /// <value>
        /// A read only <see cref="C1RadialMenu"/> live instance parent of this <see cref="C1RadialItem"/>.
        /// If this <see cref="C1RadialItem"/> doesn't have a <see cref="C1RadialMenu"/> parent, it will return null.
        /// </value>
        public C1RadialMenu Menu
        {
            // The lookup result is kept only once a parent is found; while it is null, every
            // access walks the tree again.
            get
            {
                if (_menu == null) // we need to use lazy loading for initialization because the parent can be created only at runtime
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                return _menu;
            }
            internal set { _menu = value; }
        }

        /// <summary>
        /// Lazily caches ItemsPanelRoot as a C1RadialPanel. Before the items panel exists it
        /// returns null without caching, so callers check for null; any other panel type throws
        /// ArgumentException on first access.
        /// </summary>
        private C1RadialPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    if (ItemsPanelRoot != null && !(ItemsPanelRoot is C1RadialPanel))
                        throw new ArgumentException(string.Format("The C1RadialSlider only works with C1RadialPanel. It doesn't support {0} as ItemsPanelTemplate.", ItemsPanelRoot.GetType().ToString()));
                    _panel = ItemsPanelRoot as C1RadialPanel;
                }
                return _panel;
            }
        }
        private C1RadialNumericItem _numericItem;
        public C1RadialNumericItem RadialNumericItem
        {
            get { return _numericItem; }
            internal set
            {
                // Clearing the panel also removes the pointers and the value label, and Update
                // re-adds them because it adds each one only when the panel lacks it. The Angle
                // attached value is cleared first so no removed child keeps its old position.
                if (_numericItem != value)
                {
                    _numericItem = value;
                    if (Panel != null)
                    {
                        foreach (FrameworkElement child in Panel.Children)
                        {
                            child.ClearValue(C1RadialPanel.AngleProperty);
                        }
                        Panel.Children.Clear();
                    }
                    if (_numericItem != null)
                    {
                        ItemsSource = _numericItem.Items;
                    }
                }
                // Runs on every set, even when the same item is assigned again, so a reassignment
                // refreshes styles, colors and positions.
                Update();
            }
        }
        #endregion Public properties

        static C1RadialSlider()
        {
        }
        /// <summary>
        /// Initializes a new instance of the C1RadialSlider class
        /// </summary>
        public C1RadialSlider()
            : base()
        {
            // Makes the platform look up the default style keyed by this type.
            DefaultStyleKey = typeof(C1RadialSlider);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Returning false means every item, even a UI element, is wrapped in a new ContentControl
        /// from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return false;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        /// <summary>
        /// Each mark container is half as wide as the slider's current width and takes its border
        /// brush from the menu's AccentBrush.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var cc = element as ContentControl;
            if (cc != null)
            {
                base.PrepareContainerForItemOverride(element, item);
                cc.Width = ActualWidth * .5;
                cc.SetBinding(ContentControl.BorderBrushProperty, Menu, m => m.AccentBrush);
            }
        }
        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            // While a finger or pen is down the menu's navigation button is disabled; release and
            // exit enable it again.
            if (e.Pointer.IsInContact)
            {
                Menu._elementNavigationButton.IsEnabled = false;
            }
            if (Panel != null)
            {
                // Moves only the hover pointer; the committed value and the numeric item stay
                // unchanged until release.
                var angle = AngleFromPoint(e.GetCurrentPoint(Panel).Position);
                _pointer.Visibility = Visibility.Visible;
                C1RadialPanel.SetAngle(_pointer, angle);
                Panel.InvalidateArrange();
                Menu.ShowTip(ValueFromAngle(angle).ToString());
            }
            base.OnPointerMoved(e);
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            Menu._elementNavigationButton.IsEnabled = true;
            if (Panel != null)
            {
                // Follows the same angle-to-value path as hover, but commits the result: the value
                // pointer and label move, and the numeric item's OnValueClick receives the value.
                var angle = AngleFromPoint(e.GetCurrentPoint(Panel).Position);
                var value = ValueFromAngle(angle);
                UpdateElements(angle, value);
                Panel.InvalidateArrange();
                _numericItem.OnValueClick(value);
                Menu.ShowTip(value.ToString());
            }
            base.OnPointerReleased(e);
        }
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            // Hides the hover pointer and the tip; the value pointer keeps its place.
            Menu._elementNavigationButton.IsEnabled = true;
            _pointer.Visibility = Visibility.Collapsed;
            Panel.InvalidateArrange();
            Menu.HideTip();
            base.OnPointerExited(e);
        }
        /// <summary>
        /// Pushes the numeric item's settings onto the slider and rebuilds the extra elements; it
        /// does nothing while no numeric item is set. The widths are half of ActualWidth at the
        /// moment of the call.
        /// </summary>
        internal void Update()
        {
            if (_numericItem != null)
            {
                Padding = _numericItem.SliderMargin;
                PointerStyle = _numericItem.PointerStyle ?? PointerStyle;
                ItemContainerStyle = _numericItem.MarkStyle ?? ItemContainerStyle;
                _builder.Height = ActualHeight;
                _builder.Width = ActualWidth;
                _builder.Color1 = GetColor(Menu.Background);
                _builder.Color2 = GetColor(_numericItem.AccentBrush);
                _builder.Angle = _numericItem.GaugeStartAngle;

                _pointer.SetBinding(ContentControl.StyleProperty, this, m => m.PointerStyle);
                _pointer.Width = ActualWidth * .5;
                _pointer.SetBinding(ContentControl.BorderBrushProperty, Menu, m => m.AccentBrush);

                _valuePointer.SetBinding(ContentControl.StyleProperty, this, m => m.PointerStyle);
                _valuePointer.SetBinding(ContentControl.BorderBrushProperty, Menu, m => m.AccentBrush);
                _valuePointer.Width = ActualWidth * .5;

                var c = GetColor(Menu.Background);
                // Keeps the menu background's color with alpha 160 of 255, so the label is partly
                // transparent.
                c = Color.FromArgb(160, c.R, c.G, c.B);
                _valueElement.Background = new SolidColorBrush(c);
                _valueElement.SetBinding(ContentControl.BorderBrushProperty, Menu, m => m.AccentBrush);
                _valueElement.SetBinding(ContentControl.StyleProperty, this, m => m.ItemContainerStyle);
                _valueElement.SetBinding(ContentControl.ForegroundProperty, this, m => m.Foreground);
                _valueElement.Width = ActualWidth * .5;

                if (Panel != null)
                {
                    Panel.StartAngle = _numericItem.MarkStartAngle;
                    Panel.EndAngle = _numericItem.MarkEndAngle;
                }
                if (Panel != null)
                {
                    // Each extra element is added once and starts collapsed; the Contains checks
                    // stop repeated Update calls from adding duplicates.
                    if (!Panel.Children.Contains(_pointer))
                    {
                        _pointer.Visibility = Visibility.Collapsed;
                        Panel.Children.Add(_pointer);
                    }
                    if (!Panel.Children.Contains(_valueElement))
                    {
                        _valueElement.Visibility = Visibility.Collapsed;
                        Panel.Children.Add(_valueElement);
                    }
                    if (!Panel.Children.Contains(_valuePointer))
                    {
                        _valuePointer.Visibility = Visibility.Collapsed;
                        Panel.Children.Add(_valuePointer);
                    }
                    Panel.InvalidateArrange();
                }
                // A NaN Value means no value is set, so the value pointer and the label stay
                // hidden.
                if (!double.IsNaN(_numericItem.Value))
                {
                    UpdateElements(AngleFromValue(_numericItem.Value), _numericItem.Value);
                }
                else
                {
                    _valueElement.Visibility = Visibility.Collapsed;
                    _valuePointer.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Always shows the value pointer at the angle. The label is hidden when the value equals
        /// some item exactly, because that mark already shows the number; otherwise the label is
        /// shown at the same angle with the value as content. Example: with items 0, 10 and 20, a
        /// value of 15 shows the label with 15.
        /// </summary>
        private void UpdateElements(double angle, double value)
        {
            _valuePointer.Visibility = Visibility.Visible;
            C1RadialPanel.SetAngle(_valuePointer, angle);
            bool hideValueElement = true;
            foreach (object item in Items)
            {
                if (Convert.ToDouble(item) == value)
                {
                    hideValueElement = false;
                    _valueElement.Visibility = Visibility.Collapsed;
                    break;
                }
            }
            if (hideValueElement)
            {
                _valueElement.Content = value;
                _valueElement.Visibility = Visibility.Visible;
                C1RadialPanel.SetAngle(_valueElement, angle);
            }
        }
        /// <summary>
        /// Relies on ColorConverter to turn the brush into a Color; the result is unboxed, so the
        /// converter must return a Color.
        /// </summary>
        private static Color GetColor(Brush brush)
        {
            return (Color)ColorConverter.Convert(brush, typeof(Color));
        }
        /// <summary>
        /// Marks are spaced evenly by (MarkEndAngle - MarkStartAngle) / Items.Count, so the last
        /// mark sits one step short of MarkEndAngle. A value matching a mark takes that mark's
        /// angle, and a value between two marks is interpolated linearly. Fewer than three items, a
        /// NaN value or a value at or below the minimum returns the start angle.
        /// </summary>
        private double AngleFromValue(double value)
        {
            if (Items.Count <= 2 || double.IsNaN(value) || value <= _numericItem.MinimumInternal)
                return _numericItem.MarkStartAngle;
            var startAngle = _numericItem.MarkStartAngle;
            var endAngle = _numericItem.MarkEndAngle;
            var start = _numericItem.MinimumInternal;
            var end = _numericItem.MaximumInternal;
            var stepsCount = Items.Count;
            var step = (endAngle - startAngle) / stepsCount;
            if (value >= _numericItem.MaximumInternal)
            {
                return _numericItem.MarkEndAngle - step;
            }
            var values = Items.Select(Convert.ToDouble).ToList();
            foreach (var item in values)
            {
                if (item == value)
                {
                    return startAngle + (values.IndexOf(item)) * step;
                }
                if (item > value)
                {
                    end = item;
                    break;
                }
                if (item < value)
                {
                    start = item;
                }
            }
            // Example: start angle 0, end angle 360 and items 0, 10, 20, 30 give a step of 90. For
            // value 15 the neighbors are 10 at 90 and 20 at 180, so the result is 90 + 5 * 90 / 10
            // = 135.
            startAngle = _numericItem.MarkStartAngle + (values.IndexOf(start)) * step;
            endAngle = _numericItem.MarkStartAngle + (values.IndexOf(end)) * step;

            return startAngle + (value - start) * (endAngle - startAngle) / (end - start);
        }
        /// <summary>
        /// Converts a point in panel coordinates to degrees around the panel center, measured
        /// clockwise from the positive x axis. y2 flips y so that it grows upward, and the constant
        /// is 180 / pi. Right of center gives 0, below gives 90, left gives 180, and straight above
        /// gives -90. Points up and to the left come out between 180 and 270, so all results lie in
        /// [-90, 270).
        /// </summary>
        private double AngleFromPoint(Point location)
        {
            double angle;
            double x2 = location.X - Panel.ActualWidth * .5;
            double y2 = Panel.ActualHeight * .5 - location.Y;

            if (x2 == 0.0)
                angle = y2 < 0.0 ? 90 : -90;
            else
                angle =(double)57.295779513 * ((double)(x2 < 0.0 ? -Math.Atan((double)y2 / (double)x2) + Math.PI : -Math.Atan((double)y2 / (double)x2)));

            return angle;
        }
        /// <summary>
        /// Maps an angle back to a value using the Angle attached values of the mark containers,
        /// taken in item order. No containers gives 0, and one container gives its content.
        /// </summary>
        private double ValueFromAngle(double angle)
        {
            IList<ContentControl> list = new List<ContentControl>();
            foreach (var item in Items)
            {
                var cc = ContainerFromItem(item) as ContentControl;
                if (cc != null)
                    list.Add(cc);
            }

            if (list.Count == 0)
                return 0;
            if (list.Count == 1)
                return Convert.ToDouble(list[0].Content);
            // Brings the angle into [GaugeStartAngle, GaugeStartAngle + 360] before it is compared
            // with the mark angles.
            while (angle > _numericItem.GaugeStartAngle + (double)360)
                angle -= (double)360;
            while (angle < _numericItem.GaugeStartAngle)
                angle += (double)360;

            var beforeAngle = double.NaN;
            var afterAngle = double.NaN;
            var minimum = _numericItem.MinimumInternal;
            var maximum = _numericItem.MaximumInternal;
            // Keeps the last mark below the angle as the lower bound and stops at the first mark
            // above it; an exact match returns that mark's value directly.
            for (int i = 0; i < list.Count; i++)
            {
                var itemAngle = C1RadialPanel.GetAngle(list[i]);
                if (itemAngle == angle)
                {
                    return Convert.ToDouble(list[i].Content);
                }
                else if (itemAngle > angle)
                {
                    afterAngle = itemAngle;
                    maximum = Convert.ToDouble(list[i].Content);
                    break;
                }
                else if (itemAngle < angle)
                {
                    beforeAngle = itemAngle;
                    minimum = Convert.ToDouble(list[i].Content);
                }
            }
            // Here the angle precedes every mark. Being within 2 degrees of the last mark,
            // directly or across the 360 wrap, counts as the maximum; anything else counts as the
            // minimum.
            if (double.IsNaN(beforeAngle))
            {
                var diff = Math.Abs(angle - C1RadialPanel.GetAngle(list[list.Count - 1]));
                if (diff <= 2 || Math.Abs(360 - diff) <= 2)
                    return _numericItem.MaximumInternal;
                else
                    return _numericItem.MinimumInternal;
            }
            if (double.IsNaN(afterAngle)) // it can happen so this is a safety
                return _numericItem.MaximumInternal;
            if (afterAngle == beforeAngle)
                return minimum; //rather then to divide by 0 :D
            // Interpolates linearly between the two neighboring marks and rounds to a whole
            // number, with ties going to even. Example: with mark 0 at 0 degrees and mark 10 at 30
            // degrees, 15 degrees gives 5, and 4.5 degrees gives 1.5, which rounds to 2.
            return Math.Round(minimum + ((angle - beforeAngle) * (maximum - minimum)) / (afterAngle - beforeAngle), 0, MidpointRounding.ToEven);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding
        /// layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>
        /// . In simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            if (!string.IsNullOrEmpty(errors))
            {

                _templateLoadedProperly = false;
                _isLoaded = false;

                if (Template == null)
                {
                    return;
                }
                // Outside design mode a failed template check throws; in the designer the control
                // just stays unloaded.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialSlider.\nDetails: {0}", errors));
                }
            }
            else
            {
                _templateLoadedProperly = true;
            }
        }

        /// <summary>
        /// Looks up a named template part and passes it, its expected type and the errors string by
        /// reference to ApplyTemplateHelper.VerifyTemplateChild. It returns the part cast to T, or
        /// null when the part is missing or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Performs the same check for an entry in the root element's Resources, labelled as a
        /// resource rather than a template part.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object o = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, o, required, ref errors);
            return o as T;
        }

        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
    }

    #region Static Helper

    internal static class C1RadialMenuExtensions
    {
        /// <summary>
        /// Returns the generated container when it is an ItemsControl, otherwise the item itself
        /// when that is one, and otherwise null.
        /// </summary>
        internal static ItemsControl GetContainer(this ItemsControl control, object item)
        {
            return control.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl ?? item as ItemsControl;
        }
        /// <summary>
        /// Collects, in item order, the containers from GetContainer that are of type T; a null
        /// control or no matches gives an empty list.
        /// </summary>
        internal static IList<T> GetContainers<T>(this ItemsControl control)
        {
            IList<T> list = new List<T>();
            if (control != null)
            {
                foreach (object item in control.Items)
                {
                    object container = control.GetContainer(item);
                    if (container != null && container is T)
                    {
                        list.Add((T)container);
                    }
                }
            }
            return list;
        }
    }

    #endregion
    /// <summary>
    /// Multiplies a double by the binding parameter, which may be a double or a string parsed first
    /// with the invariant culture and then with the current culture. Example: value 100 with
    /// parameter "0.5" gives 50. Non-double values and a null or empty parameter pass through
    /// unchanged.
    /// </summary>
    public class AngleConverter : Windows.UI.Xaml.Data.IValueConverter
    {
        // Binding converter to multiply value with given parameter.
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is double && parameter != null)
            {
                double factor = Double.NaN;
                if (parameter is double)
                {
                    factor = (double)parameter;
                }
                else if (parameter is string && !string.IsNullOrEmpty((string)parameter))
                {
                    // 'parameter' is declared as String. So, this try to parse it as double if value is passed accordingly. 
                    if (!Double.TryParse((string)parameter, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out factor))
                        Double.TryParse((string)parameter, out factor);
                }

                if (!Double.IsNaN(factor))
                    return ((double)value) * factor;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
    }

    /// <summary>
    /// Turns a double into a Thickness with the same width on all four sides, so 4 becomes 4,4,4,4.
    /// Other values pass through unchanged, and ConvertBack returns its input as is.
    /// </summary>
    public class DoubleToThicknessConverter : Windows.UI.Xaml.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is double)
            {
                return new Thickness((double)value);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
    }
}
