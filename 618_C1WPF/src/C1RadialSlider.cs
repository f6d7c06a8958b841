/*
 * Implements a circular slider whose items are numeric marks laid out by a radial panel, and whose
 * pointer angle maps to a value between those marks. When a numeric item is assigned, its Items
 * become the marks, and Update copies its angles, styles and colors onto the slider, the gauge
 * brush builder and three overlay elements kept in the template's pointer panel. Mouse moves turn
 * the cursor position into an angle and a value shown as a tip, and a left-button release commits
 * that value to the numeric item. The template must be applied and the numeric item set before the
 * mouse handlers run, since they read the pointer panel and the numeric item without checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF
{
    /// <summary>
    /// Represents an ItemsControl that allows a user to select from a range of values by pulling a slider control along a circular track. 
    /// </summary>
    [TemplatePart(Name = PointerPanelElementName, Type = typeof(C1RadialPanel))]
    public class C1RadialSlider : ItemsControl
    {
        /// <summary>
        /// Cached by the Menu getter; stays null and is searched again on every get until an
        /// ancestor menu is found or the setter assigns one.
        /// </summary>
        private C1RadialMenu _menu = null;
        private C1RadialPanel _panel = null;
        /// <summary>
        /// Element whose Output brush is copied into CircularBrush; it must sit in the visual tree,
        /// so Loaded inserts it and Unloaded removes it.
        /// </summary>
        C1CircularGradientBrushBuilder _builder;

        /// <summary>
        /// Hover pointer: follows the mouse at half opacity and is collapsed again when the mouse
        /// leaves.
        /// </summary>
        private ContentControl _pointer;
        /// <summary>
        /// Value pointer and value label mark the committed value; Update adds all three elements
        /// to the pointer panel and UpdateElements positions them.
        /// </summary>
        private ContentControl _valuePointer;
        private ContentControl _valueElement;
        /// <summary>
        /// Set by OnApplyTemplate: true only when the required pointer panel part was found.
        /// </summary>
        internal bool _templateLoadedProperly = false;

        /// <summary>
        /// Identifies the <see cref="PointerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty = DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1RadialSlider), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="CircularBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CircularBrushProperty = DependencyProperty.Register("CircularBrush", typeof(Brush), typeof(C1RadialSlider), new PropertyMetadata(null));

        static C1RadialSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialSlider), new FrameworkPropertyMetadata(typeof(C1RadialSlider)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialSlider"/> class.
        /// </summary>
        public C1RadialSlider()
        {
            // The overlay elements and builder exist from construction, so Update and the mouse
            // handlers can touch them before any template is applied.
            SetCustomDefaultValues();
        }
        
        private void SetCustomDefaultValues()
        {
            _builder = new C1CircularGradientBrushBuilder();

            _pointer = new ContentControl();
            _pointer.Opacity = 0.5;
            _valuePointer = new ContentControl();
            _valueElement = new ContentControl();

            // Loaded and Unloaded are paired so the builder subscription and its place in the tree
            // follow the control's lifetime; a reload subscribes and inserts again.
            Loaded += C1RadialSlider_Loaded;
            Unloaded += C1RadialSlider_Unloaded;
        }

        private void C1RadialSlider_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the current output first, because the subscription below only reports later
            // changes.
            CircularBrush = _builder.Output;
            _builder.OutputChanged += _builder_OutputChanged;
            InsertElementIntoVisualTree(_builder);
        }

        private void _builder_OutputChanged(object sender, EventArgs e)
        {
            CircularBrush = _builder.Output;
        }

        private void C1RadialSlider_Unloaded(object sender, RoutedEventArgs e)
        {
            _builder.OutputChanged -= _builder_OutputChanged;
            // The builder is taken out of the panel it was inserted into, so a later Loaded finds
            // it without a parent and can insert it again.
            if (_builder.Parent != null)
                ((Panel)_builder.Parent).Children.Remove(_builder);
        }

        /// <summary>
        /// Uses the root visual itself when it is a Panel, otherwise the first Panel found among
        /// its children; the element goes in at index 0, ahead of the panel's existing children. An
        /// element that already has a visual parent is left alone, and an exception from the insert
        /// is swallowed, leaving the element outside the tree.
        /// </summary>
        private void InsertElementIntoVisualTree(FrameworkElement el)
        {
            // if element is already in visual tree -> do nothing
            if (VisualTreeHelper.GetParent(el) == null)
            {
                // go through visual tree
                var root = this.C1GetRootVisual() as FrameworkElement;
                if (root != null)
                {
                    // try to get panel
                    Panel pnl = root as Panel;

                    if (pnl == null)
                        pnl = root.GetChildren<Panel>().FirstOrDefault();

                    if (pnl != null)
                    {
                        // add element to visual tree
                        try
                        {
                            pnl.Children.Insert(0, el);
                        }
                        catch
                        {
                            pnl = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Pointer's style of the C1RadialSlider control.
        /// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }
        /// <summary>
        /// Gets the circular brush to used in Gauge appearance.
        /// </summary>
        public Brush CircularBrush
        {
            get { return (Brush)GetValue(CircularBrushProperty); }
            private set { SetValue(CircularBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1RadialMenu"/> this slider is inserted into.
        /// </summary>
        /// <remarks>
        /// This property is not supposed to be used in code - it's assigned automatically when 
        /// <see cref="C1RadialMenu"/> instance creates its children.
        /// </remarks>
        public C1RadialMenu Menu 
        {
            get 
            {
                // Resolved lazily from the visual tree, because an ancestor menu exists only once
                // the slider is placed inside one.
                if (_menu == null)
                {
                    _menu =
                        VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                }
                return _menu;
            }
            // Lets the owning menu assign itself directly, skipping the tree search.
            internal set 
            {
                _menu = value;
            }
        }

        private C1RadialPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    // Only a C1RadialPanel is accepted as the items host; any other panel type
                    // throws, while a missing host leaves the cache null so the next access tries
                    // again.
                    Panel panel = this.GetItemsHost(true);
                    if (panel != null && !(panel is C1RadialPanel))
                    {
                        throw new ArgumentException(string.Format("The C1RadialSlider only works with C1RadialPanel. It doesn't support {0} as ItemsPanelTemplate.", panel.GetType().ToString()));
                    }
                    _panel = panel as C1RadialPanel;
                }
                return _panel;
            }
        }

        private C1RadialNumericItem _numericItem;
        internal bool _isLoaded;

        /// <summary>
        /// Gets or sets the <see cref="C1RadialNumericItem"/> instance.
        /// </summary>
        public C1RadialNumericItem RadialNumericItem
        {
            get { return _numericItem; }
            internal set
            {
                // On a new numeric item, the attached angles are cleared and the pointer panel is
                // emptied, so the following Update adds the three overlay elements again with
                // fresh positions.
                if(_numericItem != value)
                {
                    _numericItem = value;
                    if (_elementPointerPanel != null)
                    {
                        foreach (FrameworkElement item in _elementPointerPanel.Children)
                        {
                            item.ClearValue(C1RadialPanel.AngleProperty);
                        }
                        _elementPointerPanel.Children.Clear();
                    }
                    if (_numericItem != null)
                    {
                        // The numeric item's Items become this control's marks, and every
                        // angle/value conversion below walks them.
                        this.ItemsSource = _numericItem.Items;
                    }
                }
                // Update runs even when the same item is assigned again, so re-assigning refreshes
                // sizes and colors.
                Update();
            }
        }

        internal C1RadialPanel _elementPointerPanel;
        internal const string PointerPanelElementName = "PointerPanel";
        /// <summary>
        /// Called when the <see cref="C1RadialSlider"/> control is instantiated during
        /// the loading process. Finds the <see cref="C1RadialPanel"/> template child.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Collects messages from every template part check; a non-empty list means a required
            // part is missing or has the wrong type.
            string errorList = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            _elementPointerPanel = GetTemplateChild<C1RadialPanel>(PointerPanelElementName, true, ref errorList);

            if (!string.IsNullOrEmpty(errorList))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;
                // With no template there is nothing to report, and in design mode a bad template
                // is tolerated instead of throwing.
                if (Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialSlider.\nDetails: {0}", errorList));
                }
            }
            else
            {
                _templateLoadedProperly = true;
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject templateChild = GetTemplateChild(childName);
            // Records a message in errors when the child is missing and required, or present with
            // the wrong type; the caller decides whether to throw.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks the resource up in the root element's own Resources under the given key and
            // checks it like a template part.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #region ** public helpers

        /// <summary>
        /// Items are plain values, so each gets a generated ContentControl; ValueFromAngle relies
        /// on that container type and its Content.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return false;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ContentControl container = element as ContentControl;
            if (container != null)
            {
                base.PrepareContainerForItemOverride(element, item);

                // Marks are half the slider's width, the same width Update gives the pointers;
                // ActualWidth is read when the container is prepared, so it is 0 before the first
                // layout.
                container.Width = ActualWidth * 0.5;
                // Binds the mark border to the menu's accent brush through the lambda-based
                // SetBinding helper, keeping marks and pointers the same color.
                container.SetBinding(Control.BorderBrushProperty, Menu, m => m.AccentBrush);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While the left mouse button is held with a mouse pointer, the menu's navigation
            // button is disabled; button-up and mouse-leave enable it again.
            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse &&
                e.LeftButton == MouseButtonState.Pressed)
            {
                Menu._elementNavigationButton.IsEnabled = false;
            }

            if (_elementPointerPanel != null)
            {
                // Hover preview only: moves the half-opaque pointer and shows the value it would
                // pick, without committing anything.
                var angle = AngleFromPoint(e.GetPosition(_elementPointerPanel));
                _pointer.Visibility = Visibility.Visible;
                C1RadialPanel.SetAngle(_pointer, angle);
                _elementPointerPanel.InvalidateArrange();
                Menu.ShowTip(ValueFromAngle(angle).ToString());
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Marking the press handled keeps it from reaching ancestors such as the menu.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            Menu._elementNavigationButton.IsEnabled = true;
            if (_elementPointerPanel != null)
            {
                var angle = AngleFromPoint(e.GetPosition(_elementPointerPanel));
                var value = ValueFromAngle(angle);

                // Release commits: the value pointer and label move to the angle, then the numeric
                // item is told the value and the tip shows it.
                UpdateElements(angle, value);

                _elementPointerPanel.InvalidateArrange();
                _numericItem.OnValueClick(value);
                Menu.ShowTip(value.ToString());
            }
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving restores the navigation button, hides the hover pointer and the tip; the
            // pointer panel is used without a null check here.
            Menu._elementNavigationButton.IsEnabled = true;
            _pointer.Visibility = Visibility.Collapsed;
            _elementPointerPanel.InvalidateArrange();
            Menu.HideTip();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Pushes the numeric item's settings into the slider; a null style on the numeric item
        /// keeps the slider's current style. Nothing happens until a numeric item is assigned.
        /// </summary>
        internal void Update()
        {
            if (_numericItem != null)
            {
                this.Padding = _numericItem.SliderMargin;
                this.PointerStyle = _numericItem.PointerStyle ?? this.PointerStyle;
                this.ItemContainerStyle = _numericItem.MarkStyle ?? this.ItemContainerStyle;

                // The gauge builder gets the slider's size and blends the menu background with the
                // accent brush, starting at the gauge start angle.
                _builder.Height = this.ActualHeight;
                _builder.Width = this.ActualWidth;
                _builder.Color1 = GetColor(Menu.Background);
                _builder.Color2 = GetColor(_numericItem.AccentBrush);
                _builder.Angle = _numericItem.GaugeStartAngle;

                _pointer.SetBinding(FrameworkElement.StyleProperty, this, m => m.PointerStyle);
                _pointer.Width = ActualWidth * 0.5;
                _pointer.SetBinding(Control.BorderBrushProperty, Menu, m => m.AccentBrush);
                _valuePointer.SetBinding(FrameworkElement.StyleProperty, this, m => m.PointerStyle);
                _valuePointer.SetBinding(Control.BorderBrushProperty, Menu, m => m.AccentBrush);
                _valuePointer.Width = ActualWidth * 0.5;

                var color = GetColor(Menu.Background);
                // Same color as the menu background but with alpha 160 of 255, so the label
                // backdrop is partly transparent.
                color = Color.FromArgb(160, color.R, color.G, color.B);
                _valueElement.Background = new SolidColorBrush(color);
                _valueElement.SetBinding(Control.BorderBrushProperty, Menu, m => m.AccentBrush);
                _valueElement.SetBinding(FrameworkElement.StyleProperty, this, m => m.ItemContainerStyle);
                _valueElement.SetBinding(Control.ForegroundProperty, this, m => m.Foreground);
                _valueElement.Width = ActualWidth * 0.5;

                // Both panels get the same mark angle range, so overlay angles and mark angles are
                // measured in one frame.
                if (Panel != null)
                {
                    Panel.StartAngle = _numericItem.MarkStartAngle;
                    Panel.EndAngle = _numericItem.MarkEndAngle;
                }

                if (_elementPointerPanel != null)
                {
                    _elementPointerPanel.StartAngle = _numericItem.MarkStartAngle;
                    _elementPointerPanel.EndAngle = _numericItem.MarkEndAngle;
                }

                if (_elementPointerPanel != null)
                {
                    // The Contains checks let Update run many times while adding each overlay only
                    // once; new overlays start collapsed until a value places them.
                    if(!_elementPointerPanel.Children.Contains(_pointer))
                    {
                        _pointer.Visibility = Visibility.Collapsed;
                        _elementPointerPanel.Children.Add(_pointer);
                    }

                    if(!_elementPointerPanel.Children.Contains(_valueElement))
                    {
                        _valueElement.Visibility = Visibility.Collapsed;
                        _elementPointerPanel.Children.Add(_valueElement);
                    }

                    if (!_elementPointerPanel.Children.Contains(_valuePointer))
                    {
                        _valuePointer.Visibility = Visibility.Collapsed;
                        _elementPointerPanel.Children.Add(_valuePointer);
                    }

                    _elementPointerPanel.InvalidateArrange();
                }

                // A NaN value means no committed value, so the value pointer and label stay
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
        /// The value pointer is always shown. The numeric label appears only when the value is not
        /// exactly one of the marks: with marks 0, 10, 20, a value of 15 shows "15" and a value of
        /// 10 shows no label. Items of any numeric type are converted to double.
        /// </summary>
        private void UpdateElements(double angle, double value)
        {
            _valuePointer.Visibility = Visibility.Visible;
            C1RadialPanel.SetAngle(_valuePointer, angle);

            var label = true;
            // Compares by exact double equality, so a value that misses a mark by a rounding error
            // still gets a label.
            foreach (double item in Items.Cast<object>().Select(Convert.ToDouble))
            {
                if (item == value)
                {
                    label = false;
                    _valueElement.Visibility = Visibility.Collapsed;
                    break;
                }
            }
            if (label)
            {
                _valueElement.Content = value;
                _valueElement.Visibility = Visibility.Visible;
                C1RadialPanel.SetAngle(_valueElement, angle);
            }
        }

        /// <summary>
        /// The brush is converted through ColorConverter.Convert and the result is unboxed as a
        /// Color.
        /// </summary>
        private static Color GetColor(Brush brush)
        {
            return (Color)ColorConverter.Convert(brush, typeof(Color));
        }

        #endregion ** public helpers
        /// <summary>
        /// Marks are spaced (end - start) / count apart, mark i sitting at start + i * step. A
        /// value between two marks is interpolated linearly between their angles: start 0, end 360,
        /// marks 0, 10, 20, 30 give step 90, and value 15 lies between mark 10 at 90 and mark 20 at
        /// 180, returning 90 + 5 * 90 / 10 = 135. Three or fewer marks, a NaN value or a value at
        /// or below the minimum return the start angle.
        /// </summary>
        private double AngleFromValue(double value)
        {
            if (Items.Count > 2 && !double.IsNaN(value) && value > _numericItem.MinimumInternal)
            {
                double start = _numericItem.MarkStartAngle;
                double end = _numericItem.MarkEndAngle;
                double minimum = _numericItem.MinimumInternal;
                double maximum = _numericItem.MaximumInternal;
                int count = Items.Count;

                double step = (end - start) / count;

                if (value >= _numericItem.MaximumInternal)
                {
                    // Values at or beyond the maximum snap to the last mark's angle, which is one
                    // step before the end angle.
                    return _numericItem.MarkEndAngle - step;
                }
                else
                {
                    var values = Items.Cast<object>().Select(Convert.ToDouble).ToList();
                    foreach (double item in values)
                    {
                        if (item == value)
                        {
                            // An exact match returns the mark's own angle without interpolating.
                            return start + values.IndexOf(item) * step;
                        }

                        if (item > value)
                        {
                            maximum = item;
                            break;
                        }
                        else if (item < value)
                        {
                            minimum = item;
                        }
                    }

                    start = _numericItem.MarkStartAngle + values.IndexOf(minimum) * step;
                    end = _numericItem.MarkStartAngle + values.IndexOf(maximum) * step;

                    // Linear interpolation between the angles of the bracketing marks.
                    return start + (value - minimum) * (end - start) / (maximum - minimum);
                }
            }
            else
            {
                return _numericItem.MarkStartAngle;
            }
        }

        /// <summary>
        /// Measures from the pointer panel's center with y flipped to point up; 57.295779513 is 180
        /// / π, turning radians into degrees. Angles grow clockwise on screen from 0 at the right:
        /// a point right of center gives 0, directly below gives 90, left gives 180, directly above
        /// gives -90, so results fall in (-90, 270].
        /// </summary>
        private double AngleFromPoint(Point location)
        {
            double angle;
            double xPoint = location.X - _elementPointerPanel.ActualWidth * 0.5;
            double yPoint = _elementPointerPanel.ActualHeight * 0.5 - location.Y;
            if (xPoint == 0)
            {
                angle = (yPoint < 0) ? 90 : -90;
            }
            else
            {
                angle = 57.295779513 * ((xPoint < 0) ? -Math.Atan(yPoint / xPoint) + Math.PI : -Math.Atan(yPoint / xPoint));
            }
            return angle;
        }

        /// <summary>
        /// Only marks with a generated container are used, and each container's Content is
        /// converted to double. Marks are walked in item order; their angles are assumed to rise.
        /// </summary>
        private double ValueFromAngle(double angle)
        {
            IList<ContentControl> children = new List<ContentControl>();
            foreach (var item in Items)
            {
                var el = ItemContainerGenerator.ContainerFromItem(item) as ContentControl;
                if (el != null)
                {
                    children.Add(el);
                }
            }

            // With no generated containers, for example before layout, the value is 0.
            if (children.Count == 0)
            {
                return 0;
            }
            if (children.Count == 1)
            {
                // only one element cannot be interpolated
                return Convert.ToDouble(children[0].Content);
            }

            while (angle > _numericItem.GaugeStartAngle + 360) angle -= 360;
            while (angle < _numericItem.GaugeStartAngle) angle += 360;

            // By this point the angle has been wrapped into [GaugeStartAngle, GaugeStartAngle +
            // 360]; these stay NaN until a mark below or above that angle is found.
            double correspondingAngleSmall = double.NaN;
            double correspondingAngleLarge = double.NaN;

            // default values for interpolation
            double valueSmall = _numericItem.MinimumInternal;
            // Kept as the bounds when the angle has no mark on one side.
            double valueLarge = _numericItem.MaximumInternal;
            for (int i = 0; i < children.Count; i++)
            {
                double childAngle = C1RadialPanel.GetAngle(children[i]);

                // An angle exactly on a mark returns that mark's value.
                if (childAngle == angle)
                {
                    return Convert.ToDouble(children[i].Content);
                }
                else if (childAngle > angle)
                {
                    correspondingAngleLarge = childAngle;
                    valueLarge = Convert.ToDouble(children[i].Content);
                    break;
                }
                else if (childAngle < angle)
                {
                    correspondingAngleSmall = childAngle;
                    valueSmall = Convert.ToDouble(children[i].Content);
                }
            }

            // interpolate
            if (double.IsNaN(correspondingAngleSmall))
            {
                // first item is before the rotation "zero-line"
                // use the last item to evaluate the angle resolution
                var last = C1RadialPanel.GetAngle(children[children.Count - 1]);
                // The angle is before the first mark. Within 2 degrees of the last mark, directly
                // or across the 360 wrap, it counts as the maximum: last mark at 270 and angle 269
                // give resolution 1, so the maximum is returned. Otherwise it falls to the
                // minimum.
                double resolution = Math.Abs(angle - last);
                if (resolution <= 2 || Math.Abs(360.0 - resolution) <= 2)
                {
                    // the angle smaller that the angle resolution -> result should be the maximum
                    return _numericItem.MaximumInternal;
                }
                return _numericItem.MinimumInternal; // the angle is larger than current resolution -> return the mimimum
            }
            else if (double.IsNaN(correspondingAngleLarge))
            {
                // last item is before the rotation "zero-line"
                return _numericItem.MaximumInternal;
            }
            else if (correspondingAngleLarge == correspondingAngleSmall)
            {
                // Two marks at the same angle would divide by zero, so the lower mark's value is
                // used.
                return valueSmall;
            }
            else
            {
                // interpolate like:
                // p = p1 + (angle - angle1) * (p2 - p1) / (angle2 - angle1)
                var value = valueSmall + (angle - correspondingAngleSmall) * (valueLarge - valueSmall) / (correspondingAngleLarge - correspondingAngleSmall);
                // Marks 0 at 90 degrees and 10 at 180 degrees with angle 135 give 0 + 45 * 10 / 90
                // = 5; results are rounded to whole numbers with ties to even, so 2.5 becomes 2.
                return Math.Round(value, 0, MidpointRounding.ToEven);
            }
        }
    }

    /// <summary>
    /// Helpers that map an items control's items to their containers.
    /// </summary>
    internal static class C1RadialMenuExtensions
    {
        internal static ItemsControl GetContainer(this ItemsControl control, object item)
        {
            // Returns the generated container when it is an ItemsControl, otherwise the item
            // itself if it is one, otherwise null.
            var result = control.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
            return result ?? item as ItemsControl;
        }

        /// <summary>
        /// A null control gives an empty list; items whose container is null or not a T are
        /// skipped, so the result can be shorter than Items.
        /// </summary>
        internal static IList<T> GetContainers<T>(this ItemsControl control)
        {
            IList<T> result = new List<T>();
            if (control != null)
            {
                foreach (var item in control.Items)
                {
                    object container = control.GetContainer(item);
                    if (container != null && container is T)
                    {
                        result.Add((T)container);
                    }
                }
            }
            return result;
        }
    }


}
