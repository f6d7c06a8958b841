/*
 * Builds and drives a color picker: palette colors, five shades of each, a standard palette, a
 * recent-colors row and an optional transparent entry are laid out as ItemsControl columns inside
 * template grids. Populate rebuilds all of them once the template has loaded. Every button is
 * registered in _buttons under a Point whose X is its row and Y its column, one coordinate space
 * shared across all grids. Mouse hover, arrow keys and focus move CurrentSelection through that
 * map to highlight one button, while clicks or Enter set SelectedColor and raise ColorPicked. Each
 * SelectedColor change pushes the color into the recent queue and rebuilds only the recent row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// Represents the part of a control that is used to select a color from a color palette.
    /// </summary>
    [TemplatePart(Name = StandardColorsElementName, Type = typeof(Grid))]
    [TemplatePart(Name = RecentColorsElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ThemeColorsHeaderElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ThemeColorsValuesElementName, Type = typeof(Grid))]
    [TemplatePart(Name = RecentColorsHeaderElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = TransparentColorElementName, Type = typeof(Grid))]
    public partial class C1BasicColorPickerPart : Control
    {
        #region fields

        /// <summary>
        /// True only after OnApplyTemplate found every required part; Populate returns early while
        /// it is false, so the palette, shade and standard grids are touched only when they are
        /// non-null.
        /// </summary>
        internal bool _isLoaded = false;

        /// <summary>Element <see cref="StandardColors"/> in control template.</summary>
        internal Grid _elementStandardColors;

        /// <summary>Name of <see cref="StandardColors"/> template part.</summary>
        internal const string StandardColorsElementName = "StandardColors";

        /// <summary>Element <see cref="RecentColors"/> in control template.</summary>
        internal Grid _elementRecentColors;

        /// <summary>Name of <see cref="RecentColors"/> template part.</summary>
        internal const string RecentColorsElementName = "RecentColors";

        /// <summary>Element <see cref="ThemeColorsHeader"/> in control template.</summary>
        internal Grid _elementThemeColorsHeader;

        /// <summary>Name of <see cref="ThemeColorsHeader"/> template part.</summary>
        internal const string ThemeColorsHeaderElementName = "ThemeColorsHeader";

        /// <summary>Element <see cref="ThemeColorsValues"/> in control template.</summary>
        internal Grid _elementThemeColorsValues;

        /// <summary>Name of <see cref="ThemeColorsValues"/> template part.</summary>
        internal const string ThemeColorsValuesElementName = "ThemeColorsValues";

        /// <summary>Element <see cref="RecentColorsHeader"/> in control template.</summary>
        internal FrameworkElement _elementRecentColorsHeader;

        /// <summary>Name of <see cref="RecentColorsHeader"/> template part.</summary>
        internal const string RecentColorsHeaderElementName = "RecentColorsHeader";

        /// <summary>Element <see cref="TransparentColor"/> in control template.</summary>
        internal Grid _elementTransparentColor;

        /// <summary>Name of <see cref="TransparentColor"/> template part.</summary>
        internal const string TransparentColorElementName = "TransparentColor";
        #endregion //fields

        #region C1BasicColorPickerPart

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BasicColorPickerPart"/> class.
        /// </summary>
        public C1BasicColorPickerPart()
        {
            // Selects the default style keyed by this type, which supplies the template whose
            // parts OnApplyTemplate looks up.
            this.DefaultStyleKey = typeof(C1BasicColorPickerPart);
            this.SetCustomDefaultValues();
        }

        #endregion //C1BasicColorPickerPart

        #region  methods
        //called after applying the template and checking for errors
        //(only if the template is correct).
        private void OnAfterApplyTemplate()
        {
            // All required parts are present here, so a full rebuild of every grid and of _buttons
            // can run.
            this.Populate();
        }
        #endregion //methods

        #region public members

        /// <summary>
        /// Occurs when the selected color changes in the user interface.
        /// </summary>
        public event EventHandler ColorPicked;

        private void OnShowRecentColorsChanged(bool oldValue)
        {
            // A full rebuild rather than just the recent row, because PopulateTransparentColor
            // places the transparent button in row 8 or row 7 depending on this flag.
            this.Populate();
        }

        private void OnShowTransparentColorChanged(bool oldValue)
        {
            // Rebuilds all grids; PopulateTransparentColor then adds or omits the transparent
            // button.
            this.Populate();
        }

        private void OnSelectedColorChanged(Color oldValue)
        {
            // Every change of SelectedColor, whatever its source, feeds the recent-colors queue.
            this.UpdateRecentColors();
        }

        private void OnPaletteChanged(ColorPalette oldValue)
        {
            // Palette feeds both the header row and the five shade rows, so all buttons are
            // rebuilt.
            this.Populate();
        }

        private void UpdateRecentColors()
        {
            // A color already in the queue takes the ForceEnqueue path and a new one the Enqueue
            // path; either way the recent row is then rebuilt from the queue's order.
            if (this._recentColors.Contains(this.SelectedColor))
            {
                this._recentColors.ForceEnqueue(this.SelectedColor);
            }
            else
            {
                this._recentColors.Enqueue(this.SelectedColor);
            }

            // Can run before the template is applied; PopulateRecentColors then does nothing
            // because _elementRecentColors is still null.
            this.PopulateRecentColors();
        }

        /// <summary>
        /// Treats i as the row and j as the column of CurrentSelection, matching the Point(row,
        /// column) keys built by AddContainer. Wrap limits come from the buttons actually
        /// registered in the current column and row, so rows and columns of different lengths each
        /// wrap at their own end.
        /// </summary>
        private void HandleKeyboard(object sender, KeyRoutedEventArgs e)
        {
            int i = Helpers.X(this.CurrentSelection);
            int j = Helpers.Y(this.CurrentSelection);
            // GetRowCount returns the highest row index in column j, not a count, so adding one
            // gives the wrap length; with rows 0 to 7 present, rowCount is 8.
            int rowCount = GetRowCount(j) + 1;
            int colCount = GetColCount(i) + 1;
            switch (e.Key)
            {
                case VirtualKey.Up:
                    // Wraps upward: from row 0 with rowCount 8, (0 + 8 - 1) % 8 gives row 7.
                    // Adding rowCount keeps the left operand non-negative before the modulo.
                    i = (i + rowCount - 1) % rowCount;
                    e.Handled = true;
                    break;
                case VirtualKey.Down:
                    i = (i + rowCount + 1) % rowCount;
                    e.Handled = true;
                    break;
                case VirtualKey.Right:
                    // Wraps right: with 10 columns in the row, column 9 becomes (9 + 10 + 1) % 10
                    // = 0.
                    j = (j + colCount + 1) % colCount;
                    e.Handled = true;
                    break;
                case VirtualKey.Left:
                    j = (j + colCount - 1) % colCount;
                    e.Handled = true;
                    break;
                case VirtualKey.Home:
                    i = 0;
                    j = 0;
                    e.Handled = true;
                    break;
                case VirtualKey.End:
                    // End goes to the bottom row found in column 0, then to the last column of
                    // that row; with recent colors and the transparent button shown, that is row
                    // 8, column 0.
                    i = GetRowCount(0);
                    j = GetColCount(i);
                    e.Handled = true;
                    break;
                case VirtualKey.Enter:
                    // Enter commits only if a button is registered at CurrentSelection; otherwise
                    // the key stays unhandled.
                    if (this._buttons.TryGetValue(this.CurrentSelection, out C1ColorButton enterButton))
                    {
                        this.SelectedColor = enterButton.Color;
                        e.Handled = true;
                        this.RaiseColorPicked();
                    }
                    break;
                // PageUp, PageDown and other keys leave i and j unchanged and the key unhandled.
                case VirtualKey.PageUp:
                    break;
                case VirtualKey.PageDown:
                    break;
                default:
                    break;
            }

            // Assigned for every key, so the highlight is repainted even when nothing moved; a
            // location with no registered button leaves no button selected.
            this.CurrentSelection = new Point(i, j);
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Sender must be a C1ColorButton; the click commits its color and then notifies
            // listeners, in the same order as the Enter key.
            var item = (C1ColorButton)sender;
            this.SelectedColor = item.Color;
            this.RaiseColorPicked();
        }

        private void RaiseColorPicked()
        {
            if (this.ColorPicked != null)
            {
                this.ColorPicked(this, new EventArgs());
            }
        }

        private void btn_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            var item = (C1ColorButton)sender;
            // Hovering moves the keyboard cursor to the button under the pointer, so arrow keys
            // continue from there.
            this.CurrentSelection = item.Location;
        }

        /// <summary>
        /// Create a color container.
        /// </summary>
        /// <returns>Returns a <see cref="ItemsControl"/> control.</returns>
        protected virtual ItemsControl CreateColorContainer()
        {
            var container = new ItemsControl();
            // The style is read at creation; ColorContainerStyle has no change callback, so a new
            // style reaches containers only on the next rebuild.
            container.Style = this.ColorContainerStyle;
            return container;
        }

        /// <summary>
        /// Create a color button.
        /// </summary>
        /// <param name="color">The color shown by the button.</param>
        /// <returns>Returns a <see cref="C1ColorButton"/> control with the specified color.</returns>
        protected virtual C1ColorButton CreateColorButton(Color color)
        {
            // Wraps the color in a ColorPaletteEntry and defers to the entry overload, so
            // overriding that overload covers both paths.
            return this.CreateColorButton(new ColorPaletteEntry(color));
        }

        /// <summary>
        /// Puts the colors into one new container in column col of grid, giving the k-th color the
        /// location (initRow + k, col). Example: the shade column for palette index 3 with initRow
        /// 1 registers points (1,3) through (5,3). The indexer overwrites any button already stored
        /// at the same point.
        /// </summary>
        private void AddContainer(Grid grid, int col, int initRow, params Color[] colors)
        {
            var container = this.CreateColorContainer();
            for (int i = 0; i < colors.Length; i++)
            {
                var btn = CreateColorButton(colors[i]);
                container.Items.Add(btn);

                var location = new Point(initRow + i, col);
                btn.Location = location;
                this._buttons[location] = btn;
            }

            // Adds at most one column per call, so callers must fill columns in order 0, 1, 2;
            // columns are never removed, so a later, smaller palette leaves empty Auto columns
            // behind.
            if (grid.ColumnDefinitions.Count < col + 1)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            grid.Children.Add(container);
            Grid.SetColumn(container, col);
        }

        /// <summary>
        /// Returns the largest row index among buttons in column col, or -1 when the column has
        /// none; callers add one to get a length. Example: column 0 holding header row 0, shade
        /// rows 1 to 5 and standard row 6 yields 6.
        /// </summary>
        private int GetRowCount(int col)
        {
            var result = this._buttons.Where(b => b.Key.Y == col).Select(b => Helpers.X(b.Key));
            return result.Count() > 0 ? result.Max() : -1;
        }

        /// <summary>
        /// Mirror of GetRowCount: the largest column index used in row, or -1 when the row has no
        /// buttons.
        /// </summary>
        private int GetColCount(int row)
        {
            var result = this._buttons.Where(b => b.Key.X == row).Select(b => Helpers.Y(b.Key));
            return result.Count() > 0 ? result.Max() : -1;
        }

        private void Populate()
        {
            // Before a valid template is applied the grids are null, so nothing is built.
            if (!this._isLoaded)
            {
                return;
            }

            // Cleared first so that stale locations, such as palette columns beyond a smaller new
            // palette, stay out of navigation.
            this._buttons.Clear();
            // This order fixes the row layout: header row 0, shade rows 1 to 5, standard row 6,
            // recent row 7, then transparent in row 7 or 8.
            this.PopulatePaletteColors();            
            this.PopulateExpandedPaletteColors();
            this.PopulateStandardColors();
            this.PopulateRecentColors();
            this.PopulateTransparentColor();
        }

        private void HandleGotFocus(object sender, RoutedEventArgs e)
        {
            // The cursor jumps to the first button met while enumerating _buttons whose color
            // equals SelectedColor; if none matches, the previous cursor is kept and shown.
            this.SetCurrentSelection(this.SelectedColor);
            this.ShowCurrentSelected();
        }

        private void HandleLostFocus(object sender, RoutedEventArgs e)
        {
            // Passing null matches no key, so every button is unselected while _currentSelection
            // itself is kept for the next focus.
            this.HideCurrentSelected();
        }

        private void ShowCurrentSelected()
        {
            this.UpdateCurrentSelection(this._currentSelection);
        }

        private void HideCurrentSelected()
        {
            this.UpdateCurrentSelection(null);
        }

        /// <summary>
        /// Row and column of the keyboard cursor; it starts at (0,0), the first palette header
        /// button.
        /// </summary>
        private Point _currentSelection;
        private Point CurrentSelection
        {
            get
            {
                return this._currentSelection;
            }

            set
            {
                // The setter always repaints, so assigning the same point still refreshes
                // IsSelected on every button.
                this._currentSelection = value;
                this.UpdateCurrentSelection(this._currentSelection);
            }
        }

        private void SetCurrentSelection(Color color)
        {            
            foreach (var btn in this._buttons)
            {
                if (btn.Value.Color == color)
                {
                    this.CurrentSelection = btn.Key;
                    return;
                }
            }
        }

        private void UpdateCurrentSelection(Point? value)
        {
            foreach (var btn in this._buttons)
            {
                // Sets IsSelected on every registered button so that at most one, the one keyed at
                // value, is true.
                btn.Value.IsSelected = btn.Key == value;
            }
        }

        private void PopulatePaletteColors()
        {
            // Row 0: one single-button container per palette entry, in the column equal to the
            // entry's index.
            this.RemoveContainer(this._elementThemeColorsHeader);
            _elementThemeColorsHeader.Children.Clear();
            for (int i = 0; i < this.Palette.Count; i++)
            {
                this.AddContainer(this._elementThemeColorsHeader, i, 0, this.Palette[i].Color);
            }
        }

        private void PopulateExpandedPaletteColors()
        {
            this.RemoveContainer(this._elementThemeColorsValues);
            _elementThemeColorsValues.Children.Clear();
            for (int i = 0; i < this.Palette.Count; i++)
            {
                var color = this.Palette[i];
                var hsl = new C1HslColor(color.Color);

                // Scales Luminance by 256 and picks one of five sets of Lighter amounts, each
                // giving five shades in rows 1 to 5 under the palette color's column. Example:
                // Luminance 0.5 gives 128, which is below 204 and not below 51, so the amounts are
                // 80, 60, 40, -25 and -50.
                var lum = (int)(hsl.Luminance * 256);
                // The cast truncates, so any Luminance below 1/256 lands here.
                if (lum == 0)
                {
                    this.AddContainer(this._elementThemeColorsValues, i, 1, hsl.Lighter(50).ToColor(), hsl.Lighter(35).ToColor(), hsl.Lighter(25).ToColor(), hsl.Lighter(15).ToColor(), hsl.Lighter(5).ToColor());
                }
                else if (lum < 51)
                {
                    this.AddContainer(this._elementThemeColorsValues, i, 1, hsl.Lighter(90).ToColor(), hsl.Lighter(75).ToColor(), hsl.Lighter(50).ToColor(), hsl.Lighter(25).ToColor(), hsl.Lighter(10).ToColor());
                }
                else if (lum < 204)
                {
                    this.AddContainer(this._elementThemeColorsValues, i, 1, hsl.Lighter(80).ToColor(), hsl.Lighter(60).ToColor(), hsl.Lighter(40).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-50).ToColor());
                }
                else if (lum < 255)
                {
                    // Example: Luminance 0.9 gives 230, so all five amounts are negative, -10 to
                    // -90.
                    this.AddContainer(this._elementThemeColorsValues, i, 1, hsl.Lighter(-10).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-50).ToColor(), hsl.Lighter(-75).ToColor(), hsl.Lighter(-90).ToColor());
                }
                else
                {
                    // Reached when lum is 255 or more; Luminance 1.0 gives 256.
                    this.AddContainer(this._elementThemeColorsValues, i, 1, hsl.Lighter(-5).ToColor(), hsl.Lighter(-15).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-35).ToColor(), hsl.Lighter(-50).ToColor());
                }
            }
        }

        private void PopulateStandardColors()
        {
            this.RemoveContainer(this._elementStandardColors);
            _elementStandardColors.Children.Clear();
            // Row 6 always comes from the fixed standard palette, independent of the Palette
            // property.
            var standardColor = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);
            for (int i = 0; i < standardColor.Count; i++)
            {
                this.AddContainer(this._elementStandardColors, i, 6, standardColor[i].Color);
            }
        }

        private void PopulateRecentColors()
        {
            // The null check matters because UpdateRecentColors can call this before the template
            // is applied.
            if (this._elementRecentColors != null)
            {                
                // Unregisters the old recent buttons first, since this method also runs on its own
                // after each selection change while _buttons still holds the previous row.
                this.RemoveContainer(this._elementRecentColors);
                _elementRecentColors.Children.Clear();
                if (this.ShowRecentColors)
                {
                    // Queue order becomes left-to-right column order in row 7.
                    var recents = this._recentColors.ToList();
                    for (int i = 0; i < recents.Count; i++)
                    {
                        this.AddContainer(this._elementRecentColors, i, 7, recents[i]);
                    }
                }
            }
        }

        private void PopulateTransparentColor()
        {
            if (this._elementTransparentColor != null)
            {
                this.RemoveContainer(this._elementTransparentColor);
                _elementTransparentColor.Children.Clear();
                if (this.ShowTransparentColor)
                {
                    // The transparent button sits in its own grid at column 0: row 8 when recent
                    // colors are shown, otherwise row 7. With ShowRecentColors true and an empty
                    // queue, row 7 is empty, so Down from row 6 in column 0 first stops on a
                    // location with no button.
                    this.AddContainer(this._elementTransparentColor, 0, this.ShowRecentColors ? 8 : 7, Colors.Transparent);
                }
            }
        }

        private void RemoveContainer(Grid grid)
        {
            // Each child of grid must be an ItemsControl holding only C1ColorButton items, since
            // the foreach casts both; content built by AddContainer meets this.
            foreach (ItemsControl container in grid.Children)
            {
                foreach (C1ColorButton btn in container.Items)
                {
                    this._buttons.Remove(btn.Location);
                }
            }
        }

        #region DependencyProperty and CLRProperty
        /// <summary>
        /// Gets or sets the selected color. This is a dependency property.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(C1BasicColorPickerPart), new PropertyMetadata(Colors.White, OnSelectedColorPropertyChanged));

        /// <summary>
        /// Occurs when the value of the <see cref="SelectedColor"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1BasicColorPickerPart;
            var oldValue = (Color)e.OldValue;
            // Recent colors are updated before SelectedColorChanged is raised, so handlers already
            // see the new recent row; the event fires only while _throwSelectedColorChanged is
            // true.
            ctrl.OnSelectedColorChanged(oldValue);
            if (ctrl.SelectedColorChanged != null && ctrl._throwSelectedColorChanged)
            {
                ctrl.SelectedColorChanged(ctrl, new PropertyChangedEventArgs<Color>
                {
                    OldValue = (Color)e.OldValue,
                    NewValue = (Color)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets or sets the color palette used by the color picker.
        /// </summary>
        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyProperty.Register("Palette", typeof(ColorPalette), typeof(C1BasicColorPickerPart), new PropertyMetadata(ColorPalette.GetColorPalette(Office2007ColorTheme.Office), OnPalettePropertyChanged));
        private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1BasicColorPickerPart;
            var oldValue = (ColorPalette)e.OldValue;
            // Any new palette value triggers a full rebuild through OnPaletteChanged.
            ctrl.OnPaletteChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether recent colors should appear in the control.
        /// </summary>
        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowRecentColors"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRecentColorsProperty =
            DependencyProperty.Register("ShowRecentColors", typeof(bool), typeof(C1BasicColorPickerPart), new PropertyMetadata(true, OnShowRecentColorsPropertyChanged));
        private static void OnShowRecentColorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1BasicColorPickerPart;
            var oldValue = (bool)e.OldValue;
            // Forwards to the instance handler, which rebuilds everything.
            ctrl.OnShowRecentColorsChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add the transparent color in recent colors.
        /// </summary>
        public bool ShowTransparentColor
        {
            // The button this controls goes into the TransparentColor grid, not the recent grid,
            // and is hidden by default.
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowTransparentColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty =
            DependencyProperty.Register("ShowTransparentColor", typeof(bool), typeof(C1BasicColorPickerPart), new PropertyMetadata(false, OnShowTransparentColorPropertyChanged));

        private static void OnShowTransparentColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1BasicColorPickerPart;
            var oldValue = (bool)e.OldValue;
            // Forwards to the instance handler, which rebuilds everything.
            ctrl.OnShowTransparentColorChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the style applied to the containers of the color buttons.
        /// </summary>
        public Style ColorContainerStyle
        {
            get { return (Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ColorContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorContainerStyleProperty =
            DependencyProperty.Register("ColorContainerStyle", typeof(Style), typeof(C1BasicColorPickerPart), null);
        #endregion        
        #endregion //public members

        #region protected members

        /// <summary>
        /// Applies the control template and retrieves its template parts.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects messages from each part check; a non-empty result marks the template
            // invalid.
            string errors = string.Empty;
            // apply template
            base.OnApplyTemplate();
            // remember that _Template has been applied
            this._isLoaded = true;
            // remember template parts
            this._elementStandardColors = GetTemplateChild<Grid>(StandardColorsElementName, true, ref errors);
            // RecentColors and both theme grids are fetched as required, like StandardColors
            // above.
            this._elementRecentColors = GetTemplateChild<Grid>(RecentColorsElementName, true, ref errors);
            this._elementThemeColorsHeader = GetTemplateChild<Grid>(ThemeColorsHeaderElementName, true, ref errors);
            this._elementThemeColorsValues = GetTemplateChild<Grid>(ThemeColorsValuesElementName, true, ref errors);
            // RecentColorsHeader and TransparentColor are looked up with required false, so their
            // fields may stay null.
            this._elementRecentColorsHeader = GetTemplateChild<FrameworkElement>(RecentColorsHeaderElementName, false, ref errors);
            this._elementTransparentColor = GetTemplateChild<Grid>(TransparentColorElementName, false, ref errors);

            // validate template
            if (!string.IsNullOrEmpty(errors))
            {
                // _isLoaded was set true before the lookups; resetting it keeps Populate away from
                // absent parts.
                this._isLoaded = false;
                if (this.Template == null)
                {
                    // no template was specified
                    // no message is required - the absence of template 
                    // makes the control appear empty
                    return;
                }
                // Outside design mode an invalid template throws with the collected details; in
                // the designer the control stays unloaded and builds no buttons.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,"Template cannot be applied to C1BasicColorPickerPart.\nDetails: {0}", errors));
                }
            }
            else
            {
                // process template
                this.OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Looks the part up by name, lets ApplyTemplateHelper record any problem in errors,
            // and returns null when the element is absent or of another type.
            var childFE = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, childFE, required, ref errors);
            return childFE as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Reads from root's Resources rather than the template tree, with the same checking
            // and as-cast.
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Storyboard-typed shortcut for the generic resource lookup.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion protected members

        #region private members
        /// <summary>
        /// One map for all grids, keyed by Point(row, column); navigation, highlighting and Enter
        /// all read it, and Populate rebuilds it.
        /// </summary>
        private Dictionary<Point, C1ColorButton> _buttons = new Dictionary<Point, C1ColorButton>();
        /// <summary>
        /// Recent colors in display order, created with 10 as its size; PopulateRecentColors turns
        /// each entry into one column of row 7.
        /// </summary>
        private FixedQueue<Color> _recentColors = new FixedQueue<Color>(10);
        /// <summary>
        /// Gates the SelectedColorChanged event; it starts true.
        /// </summary>
        private bool _throwSelectedColorChanged = true;
        #endregion //private members
    }
}
