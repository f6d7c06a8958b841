/*
 * Shows a grid of color buttons and keeps one color selected, adding each newly selected color to
 * a recent-colors list. Every button is stored in one dictionary keyed by a (row, column) point:
 * theme colors on row 0, their five derived shades on rows 1 to 5, standard colors on row 6,
 * recent colors on row 7, and the transparent option on row 8, or on row 7 when recent colors are
 * hidden. The rows sit in separate template grids, but they share this one coordinate space, so
 * arrow keys move across all of them. Nothing is built until OnApplyTemplate sets IsUIInitialized.
 * After that, changing the palette or the show flags rebuilds everything through Populate, while
 * changing the selected color only rebuilds the recent row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using C1.CodeGeneration;
using C1.WPF;
using C1.WPF.Core;

namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// Represents a basic color picker control.
    /// </summary>
    [C1Control]
    [StyleTypedProperty(Property = "ColorContainerStyle", StyleTargetType = typeof(ItemsControl))]
    [C1TemplatePart(Name = "StandardColors", Type = typeof(Grid))]
    [C1TemplatePart(Name = "RecentColors", Type = typeof(Grid))]
    [C1TemplatePart(Name = "ThemeColorsHeader", Type = typeof(Grid))]
    [C1TemplatePart(Name = "ThemeColorsValues", Type = typeof(Grid))]
    [C1TemplatePart(Name = "RecentColorsHeader", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "TransparentColor", Type = typeof(Grid))]
    [TemplatePart(Name = "StandardColors", Type = typeof(Grid))]
    [TemplatePart(Name = "RecentColors", Type = typeof(Grid))]
    [TemplatePart(Name = "ThemeColorsHeader", Type = typeof(Grid))]
    [TemplatePart(Name = "ThemeColorsValues", Type = typeof(Grid))]
    [TemplatePart(Name = "RecentColorsHeader", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "TransparentColor", Type = typeof(Grid))]
    public class C1BasicColorPickerPart : C1View, IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="SelectedColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, Color>(nameof(SelectedColor), Colors.White, null, (c, o, n) => c.OnSelectedColorChanged(), null, false);

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, ColorPalette>(nameof(Palette), ColorPalette.GetColorPalette(Office2007ColorTheme.Standard), null, (c, o, n) => c.OnPaletteChanged(), null, false);

        /// <summary>
        /// Identifies the <see cref="ShowRecentColors"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRecentColorsProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, bool>(nameof(ShowRecentColors), true, null, (c, o, n) => c.OnShowRecentColorsChanged(), null, false);

        /// <summary>
        /// Identifies the <see cref="ShowTransparentColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, bool>(nameof(ShowTransparentColor), false, null, (c, o, n) => c.OnShowTransparentColorChanged(), null, false);

        /// <summary>
        /// Identifies the <see cref="ColorContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorContainerStyleProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, Style>(nameof(ColorContainerStyle), null, null, (c, o, n) => { }, null, false);

        /// <summary>
        /// These attributed fields repeat the defaults given in the registrations above; the public
        /// properties read and write through GetValue and SetValue instead of these fields.
        /// </summary>
        [C1DependencyProperty]
        private Boolean _showTransparentColor = false;

        [C1DependencyProperty]
        private Style _colorContainerStyle = null;

        [C1DependencyProperty]
        private Color _selectedColor = Colors.White;

        [C1DependencyProperty]
        private ColorPalette _palette = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);

        [C1DependencyProperty]
        private bool _showRecentColors = true;

        /// <summary>
        /// Template parts fetched in OnApplyTemplate; each is null before then, or when the
        /// template lacks that part or it has another type.
        /// </summary>
        private Grid _elementStandardColors;
        private Grid _elementRecentColors;
        private Grid _elementThemeColorsHeader;
        private Grid _elementThemeColorsValues;
        private FrameworkElement _elementRecentColorsHeader;
        private Grid _elementTransparentColor;

        /// <summary>
        /// Occurs when the user picks a color.
        /// </summary>
        public event EventHandler ColorPicked;

        /// <summary>
        /// Maps each (row, column) point to its button. AddContainer writes entries with the
        /// indexer, so a second button at the same point replaces the first. RemoveContainer
        /// deletes the entries for one grid, and Populate clears them all.
        /// </summary>
        private Dictionary<Point, C1ColorButton> _buttons = new Dictionary<Point, C1ColorButton>();
        /// <summary>
        /// Starts at (0, 0), which is the first theme color once the grid has been built.
        /// </summary>
        private Point _currentSelection = new Point();
        /// <summary>
        /// Holds the colors for the recent row, created with a capacity of 10.
        /// </summary>
        private FixedQueue<Color> _recentColors = new FixedQueue<Color>(10);

        /// <summary>
        /// Runs on every SelectedColor change. It records the color in the queue even before the
        /// template is applied, then rebuilds the recent row, which PopulateRecentColors skips
        /// while its grid is null.
        /// </summary>
        private void UpdateRecentColors()
        {
            if (_recentColors.Contains(SelectedColor))
            {
                _recentColors.ForceEnqueue(SelectedColor);
            }
            else
            {
                _recentColors.Enqueue(SelectedColor);
            }
            PopulateRecentColors();
        }

        private void HandleKeyboard(object sender, KeyEventArgs e)
        {
            // i serves as the row index and j as the column index, matching the (row, column) keys
            // AddContainer builds.
            int i = Helpers.X(CurrentSelection), j = Helpers.Y(CurrentSelection);
            // GetRowCount returns the highest row value among buttons in column j, or -1, so
            // adding one turns it into the modulus for wrapping. For example, if column 0 holds
            // rows 0 to 8, rowCount is 9 and Up from row 0 gives (0 + 9 - 1) % 9 = 8, the bottom
            // of the column.
            int rowCount = GetRowCount(j) + 1;
            // Likewise, the highest column used on row i plus one; with ten theme columns, Right
            // from column 9 gives (9 + 10 + 1) % 10 = 0.
            int colCount = GetColCount(i) + 1;

            switch (e.Key)
            {
                case Key.Up:
                    i = (i + rowCount - 1) % rowCount;
                    e.Handled = true;
                    break;
                case Key.Down:
                    i = (i + rowCount + 1) % rowCount;
                    e.Handled = true;
                    break;
                case Key.Right:
                    j = (j + colCount + 1) % colCount;
                    e.Handled = true;
                    break;
                case Key.Left:
                    j = (j + colCount - 1) % colCount;
                    e.Handled = true;
                    break;
                case Key.Home:
                    i = j = 0;
                    e.Handled = true;
                    break;
                // PageUp and PageDown are disabled for now, since it's not obvious how to work with them for colors.
                case Key.PageDown:
                case Key.PageUp:
                    break;
                case Key.End:
                    // Jumps to the last row of column 0, then to the last column on that row.
                    i = GetRowCount(0);
                    j = GetColCount(i);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    // Enter commits only when a button exists at the current point. Setting
                    // SelectedColor adds the color to the recent row before ColorPicked is raised.
                    if (_buttons.TryGetValue(CurrentSelection, out C1ColorButton enterButton))
                    {
                        SelectedColor = enterButton.Color;
                        e.Handled = true;
                        RaiseColorPicked();
                    }
                    break;
            }

            // Runs for every key, including unhandled ones, so the highlight is re-applied to the
            // point held in i and j.
            CurrentSelection = new Point(i, j);
        }

        /// <summary>
        /// Shared click handler for every button that CreateColorButton makes. Setting
        /// SelectedColor updates the recent colors, and then listeners are told a color was picked.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            var btn = (C1ColorButton)sender;
            SelectedColor = btn.Color;
            RaiseColorPicked();
        }

        private void RaiseColorPicked()
        {
            ColorPicked?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Hovering moves the keyboard selection to the button under the mouse, so arrow keys
        /// continue from there.
        /// </summary>
        private void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            var btn = (C1ColorButton)sender;
            CurrentSelection = btn.Location;
        }

        /// <summary>
        /// Creates an <see cref="ItemsControl"/> that is internally used to contain color buttons (<see cref="C1ColorButton"/>) of color rows and columns.
        /// </summary>
        /// <returns>
        /// New <see cref="ItemsControl"/>.
        /// </returns>
        protected virtual ItemsControl CreateColorContainer()
        {
            // The style is read only when a container is created. Changing ColorContainerStyle
            // later does not restyle existing containers until the next rebuild.
            return new ItemsControl
            {
                Style = this.ColorContainerStyle
            };
        }

        /// <summary>
        /// Creates a <see cref="C1ColorButton"/> that internally represents a <see cref="ColorPaletteEntry"/> in a palette using
        /// the default name for the color. The default name of the colors is the name defined by the Windows operating
        /// system, and is independent of the culture.
        /// </summary>
        /// <param name="color">
        /// The color to set to the current selection.
        /// </param>
        /// <returns>
        /// A <see cref="C1ColorButton"/> that is internally used to contain colors.
        /// </returns>
        protected virtual C1ColorButton CreateColorButton(Color color)
        {
            return CreateColorButton(new ColorPaletteEntry(color));
        }

        /// <summary>
        /// Creates a <see cref="C1ColorButton"/> that internally represents a <see cref="ColorPaletteEntry"/> in a palette.
        /// </summary>
        /// <param name="colorEntry">
        /// The entry that specifies a color and the name of the color.
        /// </param>
        /// <returns>
        /// A <see cref="C1ColorButton"/> that is internally used to contain colors.
        /// </returns>
        protected virtual C1ColorButton CreateColorButton(ColorPaletteEntry colorEntry)
        {
            // The button gets its tooltip from the entry name and handlers for click and hover.
            // Its border brush is bound to this picker's BorderBrush. Location is left unset here,
            // because AddContainer assigns it.
            C1ColorButton btn = new C1ColorButton();
            ToolTipService.SetToolTip(btn, colorEntry.ColorName);
            btn.Color = colorEntry.Color;
            btn.Click += new RoutedEventHandler(btn_Click);
            btn.MouseEnter += new MouseEventHandler(btn_MouseEnter);
            btn.SetBinding(Control.BorderBrushProperty, new Binding().From(this, c => c.BorderBrush));

            return btn;
        }

        /// <summary>
        /// Builds one vertical strip: a container whose buttons take rows initRow, initRow + 1 and
        /// so on in column col, registered in _buttons under those points. For example, col 3 and
        /// initRow 1 with five colors key the buttons (1,3) to (5,3).
        /// </summary>
        private void AddContainer(Grid grid, int col, int initRow, params Color[] colors)
        {
            var container = CreateColorContainer();
            for (int i = 0; i < colors.Length; ++i)
            {
                C1ColorButton b = CreateColorButton(colors[i]);
                container.Items.Add(b);
                Point point = new Point(initRow + i, col);
                b.Location = point;
                _buttons[point] = b;
            }

            // Only one column definition is added per call, so callers must add columns in
            // ascending order from 0. Column definitions are never removed, so a grid keeps the
            // columns from earlier, wider builds.
            if (grid.ColumnDefinitions.Count < col + 1)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            grid.Children.Add(container);

            Grid.SetColumn(container, col);
        }

        /// <summary>
        /// Despite its name, it returns the largest row value found in the given column, or -1 when
        /// that column has no buttons. HandleKeyboard adds one to the result.
        /// </summary>
        private int GetRowCount(int col)
        {
            var buttonsWithCol = _buttons.Where(b => b.Key.Y == col);
            var rows = buttonsWithCol.Select(b => Helpers.X(b.Key));
            return rows.Any() ? rows.Max() : -1;
        }

        /// <summary>
        /// Mirror of GetRowCount: the largest column value on the given row, or -1 when the row is
        /// empty.
        /// </summary>
        private int GetColCount(int row)
        {
            var buttonsWithRow = _buttons.Where(b => b.Key.X == row);
            var cols  = buttonsWithRow.Select(b => Helpers.Y(b.Key));
            return cols.Any() ? cols.Max() : -1;
        }

        private void Populate()
        {
            // Before the template is applied, the grid fields are null and nothing can be built.
            // OnApplyTemplate calls this again once they are set.
            if (!IsUIInitialized) return;

            // Every section is rebuilt from scratch. PopulateTransparentColor runs after the
            // recent row and chooses its row from ShowRecentColors.
            _buttons.Clear();
            PopulatePaletteColors();
            PopulateExpandedPaletteColors();
            PopulateStandardColors();
            PopulateRecentColors();
            PopulateTransparentColor();
        }

        private void ShowCurrentSelected()
        {
            // Highlights the stored point without changing it; used when the control gains focus.
            UpdateCurrentSelection(_currentSelection);
        }

        private void HideCurrentSelected()
        {
            // Passing null matches no point, so every button is unhighlighted, but
            // _currentSelection is kept for the next focus.
            UpdateCurrentSelection(null);
        }

        private Point CurrentSelection
        {
            get => _currentSelection;
            set
            {
                // Every assignment refreshes the highlight on all buttons, so only the button at
                // this point shows as selected.
                _currentSelection = value;
                UpdateCurrentSelection(_currentSelection);
            }
        }

        private void SetCurrentSelection(Color color)
        {
            // Picks the first button found with an equal color. If theme, standard or recent
            // buttons share a color, the dictionary's enumeration order decides which one is
            // chosen. When no button matches, the selection stays where it was.
            foreach (KeyValuePair<Point, C1ColorButton> item in _buttons)
            {
                if (item.Value.Color == color)
                {
                    CurrentSelection = item.Key;
                    break;
                }
            }
        }

        private void UpdateCurrentSelection(Nullable<Point> value)
        {
            foreach (KeyValuePair<Point, C1ColorButton> item in _buttons)
            {
                C1ColorButton button = item.Value;
                Point point = item.Key;
                // A null value never equals a point, so null clears every button.
                button.IsSelected = value == point;
            }
        }

        private void PopulatePaletteColors()
        {
            // Drops the old buttons' keys from _buttons before their containers are removed from
            // the grid, so stale points do not stay navigable.
            RemoveContainer(_elementThemeColorsHeader);
            _elementThemeColorsHeader.Children.Clear();

            for (int i = 0; i < Palette.Count; i++)
            {
                // Each palette entry becomes its own column holding a single button on row 0.
                AddContainer(_elementThemeColorsHeader, i, 0, Palette[i].Color);
            }
        }

        private void PopulateExpandedPaletteColors()
        {
            RemoveContainer(_elementThemeColorsValues);
            _elementThemeColorsValues.Children.Clear();

            for (int i = 0; i < Palette.Count; ++i)
            {
                ColorPaletteEntry entry = Palette[i];
                var hsl = new C1HslColor(entry.Color);
                // The HSL luminance is scaled by 256 and truncated, then compared with fixed
                // cut-offs of 51, 204 and 255. For example, a luminance of 0.5 gives 128, which
                // takes the third branch.
                int luminance = (int)(hsl.Luminance * 256);

                // Each branch passes a different set of offsets to Lighter and adds five shades on
                // rows 1 to 5 under the same column as the theme color. Only the middle branch
                // mixes positive and negative offsets.
                if (luminance == 0)
                {
                    AddContainer(_elementThemeColorsValues, i, 1, hsl.Lighter(50).ToColor(), hsl.Lighter(35).ToColor(), hsl.Lighter(25).ToColor(), hsl.Lighter(15).ToColor(), hsl.Lighter(5).ToColor());
                } else if (luminance < (int)(255 * 0.2))
                {
                    AddContainer(_elementThemeColorsValues, i, 1, hsl.Lighter(90).ToColor(), hsl.Lighter(75).ToColor(), hsl.Lighter(50).ToColor(), hsl.Lighter(25).ToColor(), hsl.Lighter(10).ToColor());
                } else if (luminance < (int)(255 * 0.8))
                {
                    AddContainer(_elementThemeColorsValues, i, 1, hsl.Lighter(80).ToColor(), hsl.Lighter(60).ToColor(), hsl.Lighter(40).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-50).ToColor());
                } else if (luminance < (int)(255 * 1))
                {
                    AddContainer(_elementThemeColorsValues, i, 1, hsl.Lighter(-10).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-50).ToColor(), hsl.Lighter(-75).ToColor(), hsl.Lighter(-90).ToColor());
                } else
                {
                    AddContainer(_elementThemeColorsValues, i, 1, hsl.Lighter(-5).ToColor(), hsl.Lighter(-15).ToColor(), hsl.Lighter(-25).ToColor(), hsl.Lighter(-35).ToColor(), hsl.Lighter(-50).ToColor());
                }
            }
        }

        private void PopulateStandardColors()
        {
            RemoveContainer(_elementStandardColors);
            _elementStandardColors.Children.Clear();

            // Always uses the built-in Standard palette, whatever Palette is set to, so this row
            // has as many columns as that palette has entries.
            var colors = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);
            for (int i = 0; i < colors.Count; i++)
            {
                AddContainer(_elementStandardColors, i, 6, colors[i].Color);
            }
        }

        private void PopulateRecentColors()
        {
            // The recent and transparent grids are checked for null, so templates without these
            // parts still work. The theme and standard grids are not checked.
            if (_elementRecentColors != null)
            {
                RemoveContainer(_elementRecentColors);
                _elementRecentColors.Children.Clear();
                if (ShowRecentColors)
                {
                    // Each recent color gets its own column on row 7, in the order the queue lists
                    // them.
                    var recentColors = _recentColors.ToList();
                    for (int i = 0; i < recentColors.Count; ++i)
                    {
                        AddContainer(_elementRecentColors, i, 7, recentColors[i]);
                    }
                }
            }
        }

        private void PopulateTransparentColor()
        {
            if (this._elementTransparentColor != null)
            {
                RemoveContainer(this._elementTransparentColor);
                this._elementTransparentColor.Children.Clear();
                if (ShowTransparentColor)
                {
                    // Placed in column 0, directly below the last row shown: row 8 when the recent
                    // row is visible, otherwise row 7.
                    AddContainer(_elementTransparentColor, 0, ShowRecentColors ? 8 : 7, Colors.Transparent);
                }
            }
        }

        private void RemoveContainer(Grid grid)
        {
            // Every child of the grid is expected to be an ItemsControl of C1ColorButton items, as
            // AddContainer creates them; any other child would fail the cast in the foreach.
            foreach (ItemsControl container in grid.Children)
            {
                foreach (C1ColorButton b in container.Items)
                {
                    // Removes each button by the location AddContainer gave it.
                    _buttons.Remove(b.Location);
                }
            }
        }

        /// <summary>
        /// Gates Populate. It is set by OnApplyTemplate and cleared by Dispose, so property changes
        /// after disposal do not rebuild the grid.
        /// </summary>
        private bool IsUIInitialized { get; set; } = false;

        #region Constructor

        static C1BasicColorPickerPart()
        {
            // Makes the control take its default template from the style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1BasicColorPickerPart), new FrameworkPropertyMetadata(typeof(C1BasicColorPickerPart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BasicColorPickerPart"/> class.
        /// </summary>
        public C1BasicColorPickerPart()
        {
            // Licensing is checked before any handlers are attached.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1BasicColorPickerPart), this);
            InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before the parts are fetched. Populate, reached through InitializeUI, only
            // checks this flag, not the part fields.
            IsUIInitialized = true;

            _elementStandardColors = GetTemplateChild("StandardColors") as Grid;
            _elementRecentColors = GetTemplateChild("RecentColors") as Grid;
            _elementThemeColorsHeader = GetTemplateChild("ThemeColorsHeader") as Grid;
            _elementThemeColorsValues = GetTemplateChild("ThemeColorsValues") as Grid;
            _elementRecentColorsHeader = GetTemplateChild("RecentColorsHeader") as FrameworkElement;
            _elementTransparentColor = GetTemplateChild("TransparentColor") as Grid;
            InitializeUI();
        }

        #region IDisposable members

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// If this instance has been disposed, <value>true</value>; otherwise, <value>false</value>.
        /// </value>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> associated with the <see cref="T:System.ComponentModel.IComponent"/>.
        /// </summary>
        /// <value>
        /// The <see cref="T:System.ComponentModel.ISite"/> object associated with the component; or <value>null</value>, if the component does not have a site.
        /// </value>
        public ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Fired when the control has been disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag stops Populate from running if properties change after disposal.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            base.Dispose();
            // Disposed is raised after the base class has finished disposing.
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #endregion

        #region methods
        private void InitializeModel()
        {
            // GotFocus is a routed event, so focus moving into a child button also runs this. The
            // highlight jumps to a button showing SelectedColor, if there is one.
            this.GotFocus += (s, e) => {
                this.SetCurrentSelection(this.SelectedColor);
                this.ShowCurrentSelected();
            };
            this.LostFocus += (s, e) => { this.HideCurrentSelected(); };
            // Registered with handledEventsToo set to true, so arrow keys and Enter reach
            // HandleKeyboard even after a child button marks the key event handled.
            this.AddHandler(KeyDownEvent, new KeyEventHandler(HandleKeyboard), true);
        }

        private void InitializeUI()
        {
            Populate();
        }
        #endregion

        #region public dependency properties

        /// <summary>
        /// Gets or sets the selected color for this <see cref="T:C1.WPF.ColorPicker.C1BasicColorPickerPart"/>.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void OnSelectedColorChanged()
        {
            // Each change pushes the new color into the recent queue and rebuilds only the recent
            // row, not the whole grid.
            UpdateRecentColors();
        }

        /// <summary>
        /// Gets or sets the <see cref="ColorPalette"/> for color palette that determines the main colors for this
        /// <see cref="T:C1.WPF.ColorPicker.C1BasicColorPickerPart"/>.
        /// </summary>
        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        private void OnPaletteChanged()
        {
            // A new palette changes the theme columns and their shades, so all sections are
            // rebuilt and _buttons is re-keyed.
            Populate();
        }

        /// <summary>
        /// Includes 10 recent colors of the user in this <see cref="T:C1.WPF.ColorPicker.C1BasicColorPickerPart"/>.
        /// </summary>
        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }

        private void OnShowRecentColorsChanged()
        {
            // Showing or hiding recent colors also moves the transparent option between rows 7 and
            // 8, so everything is rebuilt.
            Populate();
        }

        /// <summary>
        /// Includes a transparent color option at the bottom of palette.
        /// </summary>
        public bool ShowTransparentColor
        {
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }

        private void OnShowTransparentColorChanged()
        {
            // Full rebuild, so the transparent button's key is added or removed in step with the
            // grid.
            Populate();
        }

        /// <summary>
        /// Gets or sets the Style applied to color container that holds colors in a row or column.
        /// </summary>
        public Style ColorContainerStyle
        {
            get { return (Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }

        #endregion
    }
}
