/*
 * Implements a radial slider that shows the items of a C1RadialNumericItem as marks on a
 * C1RadialPanel and lets the mouse pick a value around the circle. Setting RadialNumericItem feeds
 * its Items into ItemsSource and calls Update. Update copies styles, angles and colors onto three
 * pieces: the marks panel, the template's PointerPanel, and three ContentControls made at
 * construction (a hover pointer, a value pointer and a value label). Mouse moves turn the cursor
 * into an angle and then into a value shown as a tip on the parent menu. Releasing the left button
 * commits that value through the numeric item. Menu is read without a null check in Update and the
 * mouse handlers, so they expect the slider to sit under a C1RadialMenu or to have Menu assigned.
 */
using System;
using System.Collections.Generic;
using C1.WPF.Core;
using C1.CodeGeneration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Input;

namespace C1.WPF.Menu
{
    #region C1RadialSlider

    /// <summary>
    /// C1RadialSlider
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "PointerPanel", Type = typeof(C1RadialPanel))]
    [TemplatePart(Name = "PointerPanel", Type = typeof(C1RadialPanel))]
    public class C1RadialSlider : ItemsControl, IComponent
    {
        /// <summary>
        /// Identifies the <see cref="PointerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty = DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1RadialSlider), new PropertyMetadata(null));

        /// <summary>
        /// Define style for pointer item.
        /// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }

        /// <summary>
        /// Represents a Brush dependency property for Show value on Radial slider pointer
        /// </summary>
        public static readonly DependencyProperty CircularBrushProperty = DependencyProperty.Register("CircularBrush", typeof(Brush), typeof(C1RadialSlider), new PropertyMetadata(null));

        /// <summary>
        /// Represents a Brush dependency property for Show value on Radial slider pointer
        /// </summary>

        public Brush CircularBrush
        {
            get { return (Brush)GetValue(CircularBrushProperty); }
            // Only the brush builder's output is written here: once on Loaded, and again each time
            // the builder raises OutputChanged.
            private set { SetValue(CircularBrushProperty, value); }
        }

        /// <summary>
        /// Created in InitializeModel. It is put into the visual tree on Loaded and taken out on
        /// Unloaded. Update sets its size, two colors and angle.
        /// </summary>
        private C1CircularGradientBrushBuilder _builder;

        /// <summary>
        /// get hold of the existing menu element.
        /// </summary>
        public C1RadialMenu Menu
        {
            get
            {
                // The search up the visual parents runs only while no menu is cached. If no
                // C1RadialMenu ancestor exists, the result stays null and the search repeats on
                // the next read.
                if (_menu == null)
                {
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                }

                return _menu;
            }

            // Assigning a menu here skips the ancestor search altogether.
            internal set
            {
                _menu = value;
            }
        }

        private C1RadialMenu _menu;
        /// <summary>
        /// _pointer follows the mouse while hovering, and _valuePointer marks the committed value.
        /// _valueElement shows that value as a number when it is not one of the marks. All three
        /// are created once in InitializeModel and added to the pointer panel by Update.
        /// </summary>
        private ContentControl _pointer;
        private ContentControl _valuePointer;
        private ContentControl _valueElement;

        /// <summary>
        /// The current output is copied before subscribing, so CircularBrush has a brush even if
        /// the builder never reports a change.
        /// </summary>
        private void C1RadialSlider_Loaded(object sender, RoutedEventArgs e)
        {
            CircularBrush = _builder.Output;
            _builder.OutputChanged += new EventHandler(_builder_OutputChanged);
            InsertElementIntoVisualTree(_builder);
        }

        private void _builder_OutputChanged(object sender, EventArgs e)
        {
            CircularBrush = _builder.Output;
        }

        /// <summary>
        /// Removing a new delegate over the same method detaches the handler added on Loaded,
        /// because delegates compare by target and method. The builder is then taken out of its
        /// panel so the next Loaded can insert it again.
        /// </summary>
        private void C1RadialSlider_Unloaded(object sender, RoutedEventArgs e)
        {
            _builder.OutputChanged -= new EventHandler(_builder_OutputChanged);
            if (_builder.Parent != null)
            {
                ((Panel)_builder.Parent).Children.Remove(_builder);
            }
        }

        private void InsertElementIntoVisualTree(FrameworkElement el)
        {
            // Runs only for an element without a visual parent, so a repeated Loaded does not
            // insert the builder twice.
            if (VisualTreeHelper.GetParent(el) == null)
            {
                var root = this.C1GetRootVisual() as FrameworkElement;

                if (root != null)
                {
                    var panel = root as Panel;
                    if (panel == null)
                    {
                        Panel firstOrDefault = root.GetChildren(true).OfType<Panel>().FirstOrDefault();
                        panel = firstOrDefault;
                    }
                    if (panel != null)
                    {
                        try
                        {
                            // Index 0 places the element first among the panel's children, so it
                            // is drawn beneath siblings that share its ZIndex.
                            panel.Children.Insert(0, el);

                            // support layout over Grids
                            var grid = panel as Grid;
                            if (grid != null)
                            {
                                // On a Grid with several rows or columns, the element spans all of
                                // them instead of sitting in the first cell.
                                if (grid.RowDefinitions != null && grid.RowDefinitions.Count > 1)
                                {
                                    Grid.SetRowSpan(el, grid.RowDefinitions.Count);
                                }
                                if (grid.ColumnDefinitions != null && grid.ColumnDefinitions.Count > 1)
                                {
                                    Grid.SetColumnSpan(el, grid.ColumnDefinitions.Count);
                                }
                            }
                        }
                        catch
                        {
                            // Some types of Panels won't let you call Children.Insert(0, ...)
                            panel = null;
                        }
                    }
                }
            }
        }

        C1RadialNumericItem _numericItem;

        /// <summary>
        /// Gets the numeric item shown by this slider.
        /// </summary>
        public C1RadialNumericItem RadialNumericItem
        {
            get
            {
                return _numericItem;
            }

            // When the item changes, every child of the pointer panel loses its Angle and the
            // panel is emptied, so Update re-adds the pointers. Update runs even when the same
            // item is assigned again, which re-applies its settings. Setting null leaves the
            // previous ItemsSource in place, and Update then does nothing.
            internal set
            {
                if (_numericItem != value)
                {
                    _numericItem = value;
                    if (_elementPointerPanel != null)
                    {
                        // Clearing logical children 
                        foreach (var child in _elementPointerPanel.Children)
                        {
                            ((FrameworkElement)child).ClearValue(C1RadialPanel.AngleProperty);
                        }
                        _elementPointerPanel.Children.Clear();
                    }
                    if (_numericItem != null)
                    {                        
                        ItemsSource = _numericItem.Items;
                    }
                }
                this.Update();
            }
        }

        /// <summary>
        /// The template part named PointerPanel, found in OnApplyTemplate. It hosts the three
        /// pointer elements and is separate from the items host that lays out the marks.
        /// </summary>
        C1RadialPanel _elementPointerPanel;
        /// <summary>
        /// Identifies the <see cref="PointerPanel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerPanelProperty = DependencyPropertyEx.Register
        <C1RadialSlider, C1RadialPanel>("PointerPanel", null, null, (c, o, n) => { });


        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Every item, even a UIElement, gets a generated ContentControl as its container.
            return false;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var container = element as ContentControl;
            if (container != null)
            {
                base.PrepareContainerForItemOverride(element, item);
                // Marks take half of the slider's width, the same width Update gives the pointers
                // and the label.
                container.Width = ActualWidth * 0.5;
                container.SetBinding(Control.BorderBrushProperty, Menu, "AccentBrush");
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A left-button drag with the mouse blocks menu navigation until the button is
            // released or the mouse leaves.
            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse && e.LeftButton == MouseButtonState.Pressed)
            {
                Menu.CanNavigate = false;
            }

            if (_elementPointerPanel != null)
            {
                // The tip shows the value a release at this spot would commit, but nothing is
                // stored until the button goes up.
                var angle = AngleFromPoint(e.GetPosition(_elementPointerPanel));
                _pointer.Visibility = System.Windows.Visibility.Visible;
                C1RadialPanel.SetAngle(_pointer, angle);
                _elementPointerPanel.InvalidateArrange();
                Menu.ShowTip(ValueFromAngle(angle).ToString());
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Marking the press handled keeps it from bubbling to the elements that contain the
            // slider.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Navigation blocked during a drag is restored before the release is processed.
            Menu.CanNavigate = true;

            if (_elementPointerPanel != null)
            {
                var angle = AngleFromPoint(e.GetPosition(_elementPointerPanel));
                var value = ValueFromAngle(angle);
                // The value pointer and label move to the clicked angle before OnValueClick stores
                // the value.
                UpdateElements(angle, value);
                _elementPointerPanel.InvalidateArrange();

                //update the Value property
                _numericItem.OnValueClick(value);
                Menu.ShowTip(value.ToString());
            }
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving ends any drag. The hover pointer is hidden and the menu tip is removed.
            Menu.CanNavigate = true;
            _pointer.Visibility = System.Windows.Visibility.Collapsed;
            if (_elementPointerPanel != null)
            {
                _elementPointerPanel.InvalidateArrange();
            }
            Menu.HideTip();
            base.OnMouseLeave(e);
        }

        internal void Update()
        {
            // With no numeric item, Update leaves the slider unchanged.
            if (_numericItem != null)
            {
                //change the padding to the new margin.
                Padding = _numericItem.SliderMargin;


                // The numeric item's styles win, and the slider keeps its current ones when the
                // item supplies none.
                PointerStyle = _numericItem.PointerStyle ?? this.PointerStyle;
                
                ItemContainerStyle = _numericItem.MarkStyle ?? this.ItemContainerStyle;

                // The builder takes the slider's actual size, which is 0 by 0 before the first
                // layout pass.
                _builder.Height = ActualHeight;
                _builder.Width = ActualWidth;
                // The gradient runs from the menu background color to the numeric item's accent
                // color, starting at the gauge start angle.
                _builder.Color1 = GetColor(Menu.Background);
                _builder.Color2 = GetColor(_numericItem.AccentBrush);
                _builder.Angle = _numericItem.GaugeStartAngle;


                // The bindings are set again on every Update, so each call replaces the previous
                // ones.
                _pointer.SetBinding(FrameworkElement.StyleProperty, this, "PointerStyle");
                _pointer.Width = ActualWidth * 0.5;
                _pointer.SetBinding(Control.BorderBrushProperty, Menu, "AccentBrush");


                _valuePointer.SetBinding(FrameworkElement.StyleProperty, this, "PointerStyle");
                _valuePointer.SetBinding(Control.BorderBrushProperty, Menu, "AccentBrush");
                _valuePointer.Width = ActualWidth * 0.5;


                Color color = GetColor(Menu.Background);
                // The menu background keeps its RGB but alpha is forced to 160 of 255, so the
                // label's background is partly transparent.
                color = Color.FromArgb(160, color.R, color.G, color.B);
                _valueElement.Background = new SolidColorBrush(color);
                _valueElement.SetBinding(Control.BorderBrushProperty, Menu, "AccentBrush");
                _valueElement.SetBinding(FrameworkElement.StyleProperty, this, "ItemContainerStyle");
                _valueElement.SetBinding(Control.ForegroundProperty, this, "Foreground");
                _valueElement.Width = ActualWidth * 0.5;

                //update the panel angles.
                if (Panel != null)
                {
                    // Both panels get the same angle range, so a given angle points to the same
                    // place on the marks and on the pointers.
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
                    //add the children.
                    if (!_elementPointerPanel.Children.Contains(_pointer))
                    {
                        _pointer.Visibility = Visibility.Collapsed;
                        _elementPointerPanel.Children.Add(_pointer);
                    }

                    //add the children.
                    if (!_elementPointerPanel.Children.Contains(_valueElement))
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

                //add the value to pointer position if there a value.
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
        /// Shows the value pointer at angle. The value label is shown only when no item equals
        /// value exactly, because a matching mark already displays that number. Items of any
        /// numeric type are converted to double.
        /// </summary>
        void UpdateElements(double angle, double value)
        {
            //update the pointer
            _valuePointer.Visibility = System.Windows.Visibility.Visible;
            C1RadialPanel.SetAngle(_valuePointer, angle);

            //update the pointer value
            bool fInItems = true;
            foreach (var item in Items)
            {
                // The match is exact: a value of 10.0001 next to a mark of 10 still gets its own
                // label.
                if (Convert.ToDouble(item) == value)
                {
                    fInItems = false;
                    _valueElement.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                }
            }

            if (fInItems)
            {
                _valueElement.Content = value;
                _valueElement.Visibility = System.Windows.Visibility.Visible;
                C1RadialPanel.SetAngle(_valueElement, angle);
            }
        }

        static Color GetColor(Brush brush)
        {
            return (Color)C1.WPF.Core.ColorConverter.Convert(brush, typeof(Color));
        }

        #region helper functions

        private C1RadialPanel Panel
        {
            get
            {
                // The items host is looked up until one is found. If the host is some other panel
                // type, an ArgumentException is thrown.
                if (_panel == null)
                {
                    System.Windows.Controls.Panel panel = ItemsControlEx.GetItemsHost(this, true);
                    if (panel != null && !(panel is C1RadialPanel))
                        throw new ArgumentException(string.Format("The C1RadialSlider only works with C1RadialPanel. It doesn't support {0} as ItemsPanelTemplate.", panel.GetType().ToString()));
                    _panel = panel as C1RadialPanel;
                }
                return _panel;
            }
        }
        private C1RadialPanel _panel;

        private double AngleFromValue(double value)
        {
            // With fewer than three items, a NaN value, or a value at or below the minimum, the
            // result is the mark start angle.
            if (Items.Count <= 2 || double.IsNaN(value) || value <= _numericItem.MinimumInternal) return _numericItem.MarkStartAngle;

            double minAngle = _numericItem.MarkStartAngle;
            double maxAngle = _numericItem.MarkEndAngle;
            double minValue = _numericItem.MinimumInternal;
            double maxValue = _numericItem.MaximumInternal;
            int count = Items.Count;
            // Each item takes an equal slice of the range: a start of 0, an end of 300 and four
            // items give 75 degrees per item.
            double itemAngle = (maxAngle - minAngle) / count;

            // A value at or above the maximum maps to the last item's slot: 300 - 75 = 225 in that
            // example.
            if (value >= _numericItem.MaximumInternal)
            {
                return _numericItem.MarkEndAngle - itemAngle;
            }

            // The loop brackets value between the last item below it and the first item above it,
            // which relies on the items being in ascending order.
            var values = Items.Cast<object>().Select(Convert.ToDouble).ToList();
            foreach (var item in values)
            {
                if (item == value)
                {
                    return minAngle + values.IndexOf(item) * itemAngle;
                }
                if (item > value)
                {
                    // item greater than value
                    maxValue = item;
                    break;
                }
                else if(item < value)
                {
                    // item less than value
                    minValue = item;
                }
            }            

            //update the angles.
            minAngle = _numericItem.MarkStartAngle + values.IndexOf(minValue) * itemAngle;
            // The items are converted to double before the lookup, so an int item is found too.
            maxAngle = _numericItem.MarkStartAngle + values.IndexOf(maxValue) * itemAngle;

            // With items 0, 10, 20 and 30 and a value of 15, the bracket is 10 to 20 at angles 75
            // to 150. The result is 75 + 5 × 75 / 10 = 112.5.
            return minAngle + (value - minValue) * (maxAngle - minAngle) / (maxValue - minValue);
        }

        /// <summary>
        /// Measures the angle from the pointer panel's center in degrees, clockwise on screen from
        /// the positive x axis, in the range -90 to 270. For example, 10 px right and 10 px below
        /// the center gives -atan(-1) = 45 degrees.
        /// </summary>
        private double AngleFromPoint(Point location)
        {
            double angle;
            double lWidth = location.X - _elementPointerPanel.ActualWidth * 0.5;
            double lHeight = _elementPointerPanel.ActualHeight * 0.5 - location.Y;
            if (lWidth == 0)
            {
                // Straight down gives 90 and straight up gives -90. This also avoids dividing by a
                // zero width.
                angle = (lHeight < 0) ? 90 : -90;
            }
            else
            {
                // The factor is 180/π, which turns radians into degrees. Adding π for points left
                // of center moves them into the 90 to 270 half.
                angle = 57.295779513 * ((lWidth < 0) ? -Math.Atan(lHeight / lWidth) + Math.PI : -Math.Atan(lHeight / lWidth));
            }
            return angle;
        }

        private double ValueFromAngle(double angle)
        {
            //get the containers from the items.
            IList<ContentControl> containers = new List<ContentControl>();
            // Only items with a generated container count. Each container's Angle attached value
            // is compared against the pointer angle.
            foreach (var item in Items)
            {
                var container = this.ItemContainerGenerator.ContainerFromItem(item) as ContentControl;
                if (container != null)
                {
                    containers.Add(container);
                }
            }

            // With no marks the value is 0, and with one mark it is that mark's value whatever the
            // angle.
            if (containers.Count == 0) return 0;
            if (containers.Count == 1) return Convert.ToDouble(containers[0].Content);

            // The angle is shifted by whole turns to lie between the gauge start and one turn past
            // it. This matches the angles the marks are compared against.
            while (angle > _numericItem.GaugeStartAngle + 360)
            {
                angle -= 360;
            }
            while (angle < _numericItem.GaugeStartAngle)
            {
                angle += 360;
            }

            double minAngle = double.NaN;
            double maxAngle = double.NaN;
            double minValue = _numericItem.MinimumInternal;
            double maxValue = _numericItem.MaximumInternal;

            // Containers are walked in item order, which assumes their angles increase. Each mark
            // below the angle raises the lower bracket, and the first mark above it ends the
            // search.
            for (int index = 0; index < containers.Count; index++)
            {
                double cAngle = C1RadialPanel.GetAngle(containers[index]);

                if (cAngle == angle)
                {
                    return Convert.ToDouble(containers[index].Content);
                }
                else if (cAngle > angle)
                {
                    //jumped the first item.
                    maxAngle = cAngle;
                    maxValue = Convert.ToDouble(containers[index].Content);
                    break;
                }
                else if (cAngle < angle)
                {                                        
                    minAngle = cAngle;
                    minValue = Convert.ToDouble(containers[index].Content);
                }
            }

            if (double.IsNaN(minAngle))
            {
                // An angle before the first mark counts as the maximum when it lies within 2
                // degrees of the last mark, even across the wrap. For example, a last mark at 359
                // and an angle of 0.5 give a deviation of 358.5, and 360 - 358.5 = 1.5. Otherwise
                // the result is the minimum.
                var deviation = Math.Abs(angle - C1RadialPanel.GetAngle(containers[containers.Count - 1]));
                if (deviation <= 2 || Math.Abs(360 - deviation) <= 2)
                {
                    return _numericItem.MaximumInternal;
                }
                else
                {
                    return _numericItem.MinimumInternal;
                } 
            }
            if (double.IsNaN(maxAngle)) return _numericItem.MaximumInternal;
            // Equal bracket angles return the lower value instead of dividing by zero.
            if (maxAngle == minAngle) return minValue;

            // Interpolates between the two marks and rounds to a whole number, with halves going
            // to the even neighbour. For marks at 0° for 0 and at 90° for 10, an angle of 40.5
            // gives 4.5, which rounds to 4.
            return Math.Round(minValue + (angle - minAngle) * (maxValue - minValue) / (maxAngle - minAngle), 0, MidpointRounding.ToEven);
        }

        #endregion

        #region model

        private void InitializeModel()
        {
            this._builder = new C1CircularGradientBrushBuilder();
            this._pointer = new ContentControl();
            // The hover pointer is half transparent, which sets it apart from the committed value
            // pointer.
            _pointer.Opacity = 0.5;
            this._valuePointer = new ContentControl();
            this._valueElement = new ContentControl();

            // Handlers are attached once per instance. Loaded and Unloaded can repeat as the
            // slider enters and leaves the tree.
            this.Loaded += new RoutedEventHandler(C1RadialSlider_Loaded);
            this.Unloaded += new RoutedEventHandler(C1RadialSlider_Unloaded);
        }

        #endregion

        #region UI Initialized

        private bool IsUIInitialized { get; set; }

        #endregion

        #region Theme

        internal ThemeEx Theme { get; set; }

        #endregion

        static C1RadialSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialSlider), new FrameworkPropertyMetadata(typeof(C1RadialSlider)));
        }

        public C1RadialSlider()
        {
            Theme = ThemeEx.ForContext(this);

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RadialSlider), this);

            // The builder and pointer elements are created here, so Loaded and Update can use them
            // without null checks.
            InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;

            //Apply the Template.
            _elementPointerPanel = GetTemplateChild("PointerPanel") as C1RadialPanel;
        }

        #region IComponent

        /// <summary>
        /// Occurs when the control is disposed of by calling the <see cref="Dispose"/> method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Readonly. Indicates whether the control has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Represents the <see cref="System.ComponentModel.ISite"/> associated with the control.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Releases all resources used by the control (native and managed). 
        /// </summary>
        public void Dispose()
        {
            // Theme is disposed at most once because it is set to null afterwards. Disposed is
            // raised on every call.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            //clean up.

            if (Theme != null)
            {
                Theme.Dispose();
                Theme = null;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value of the <see cref="PointerPanel"/> dependency property.
        /// </summary>
        public C1RadialPanel PointerPanel
        {
            get { return (C1RadialPanel)GetValue(PointerPanelProperty); }
            set { SetValue(PointerPanelProperty, value); }
        }
        #endregion
    }

    #endregion
}
