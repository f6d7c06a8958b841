using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Extended
{
  [TemplatePart(Name = ThemeColorsValuesElementName, Type = typeof(Grid))]
  [TemplatePart(Name = TransparentColorElementName, Type = typeof(Grid))]
  [TemplatePart(Name = ThemeColorsHeaderElementName, Type = typeof(Grid))]
  [TemplatePart(Name = RecentColorsHeaderElementName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = RecentColorsElementName, Type = typeof(Grid))]
  [TemplatePart(Name = StandardColorsElementName, Type = typeof(Grid))]
  public partial class C1BasicColorPickerPart : Control
  {
    #region Constants

    internal const string StandardColorsElementName = "StandardColors";
    internal const string RecentColorsElementName = "RecentColors";
    internal const string ThemeColorsHeaderElementName = "ThemeColorsHeader";
    internal const string ThemeColorsValuesElementName = "ThemeColorsValues";
    internal const string RecentColorsHeaderElementName = "RecentColorsHeader";
    internal const string TransparentColorElementName = "TransparentColor";
    #endregion

    #region Fields

    private Dictionary<Point, C1ColorButton> _buttons = new Dictionary<Point, C1ColorButton>();
    internal bool _isLoaded;

    // Required template parts
    internal Grid _elementStandardColors;
    internal Grid _elementRecentColors;
    internal Grid _elementThemeColorsHeader;
    internal Grid _elementThemeColorsValues;
    // Optional template parts
    internal FrameworkElement _elementRecentColorsHeader;
    internal Grid _elementTransparentColor;

    // currently selected color
    private Point _currentSelection = new Point();

    // recently used colors.
    private FixedQueue<Color> _recentColors = new FixedQueue<Color>(10);

    private bool _throwSelectedColorChanged = true;
    #endregion

    #region Ctor

    public C1BasicColorPickerPart()
    {
      DefaultStyleKey = typeof(C1BasicColorPickerPart);
      SetCustomDefaultValues();
    }
    #endregion

    #region Template members

    // Build the control template. This code is called in OnApplyTemplate(), and it finds
    // control parts, changes visibility, and attaches event handlers.
    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes
    /// (such as a rebuilding layout pass) call <see cref="T:System.Windows.Controls.Control.ApplyTemplate"/>.
    /// In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      // Collects a message for each missing required part, and all of them are reported together
      // in one exception.
      string errors = string.Empty; // Used for the message that passes to the exception, during load error
      base.OnApplyTemplate();
      // Set before the parts are looked up and reset to false on error, so Populate runs only with
      // a complete template.
      _isLoaded = true; // Optimization: OnLoad and OnPropertyChanged are disabled 
      // until the control template is loaded

      // Validate required parts for being persist
      _elementStandardColors = GetTemplateChild<Grid>(StandardColorsElementName, true, ref errors);
      _elementRecentColors = GetTemplateChild<Grid>(RecentColorsElementName, true, ref errors);
      _elementThemeColorsHeader = GetTemplateChild<Grid>(ThemeColorsHeaderElementName, true, ref errors);
      _elementThemeColorsValues = GetTemplateChild<Grid>(ThemeColorsValuesElementName, true, ref errors);
     // Validate optional parts
      _elementRecentColorsHeader = GetTemplateChild<FrameworkElement>(RecentColorsHeaderElementName, false, ref errors);
      _elementTransparentColor = GetTemplateChild<Grid>(TransparentColorElementName, false, ref errors);

      // Throw an InvalidOperationException if the control template has not
      // been loaded correctly and we're not in design mode.

      // If _isLoaded == false then errors and errors != string.Empty
      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;

        // A null Template means no template is available, which happens in design mode. Returning
        // leaves the control unpopulated instead of failing.
        if (Template == null)
        {
          // Design mode. Don't throw an exception, because the control is in an incomplete state, and that's okay. We otherwise still want the constructor to succeed so the user can choose an alternate template in Blend
          return;
        }

        // Run-time mode. Throw an exception where necessary, so that it's easier for a developer to inspect the template parts, instead of seeing a NullReferenceException
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(
            string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1BasicColorPickerPart.\nDetails: {0}",
            errors));
        }
      }
      else
      {
        // Populating happens only here and in property-change callbacks, so the buttons first
        // appear once the template is valid.
        OnAfterApplyTemplate();
      }
    }

    private void OnAfterApplyTemplate()
    {
      Populate();
    }

    /// <summary>
    /// Returns null both for a missing part and for a part of the wrong type. VerifyTemplateChild
    /// adds to errors only when required is true.
    /// </summary>
    T GetTemplateChild<T>(string childName, bool required, ref string errors)
      where T : class
    {
      DependencyObject templatePart = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName,templatePart, required, ref errors);
      return templatePart as T;
    }

    static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
      where T : class
    {
      object resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return resource as T;
    }

    static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion
    #region Color Info

    /// <summary>
    /// Gets the RGB value that corresponds to the currently selected color.
    /// </summary>
    public Color SelectedColor
    {
      get { return (Color)GetValue(SelectedColorProperty); }
      set { SetValue(SelectedColorProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="SelectedColorProperty"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedColorProperty =
        DependencyProperty.Register("SelectedColor", typeof(Color), typeof(C1BasicColorPickerPart),
            new PropertyMetadata(Colors.White, OnSelectedColorPropertyChanged));

    /// <summary>
    /// Occurs when the selected color has been changed on the C1ColorPicker control.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

    /// <summary>
    /// The recent-colors list is updated before handlers run, so SelectedColorChanged subscribers
    /// already see the new color in the recent list. Setting _throwSelectedColorChanged to false
    /// silences only the event and not that update.
    /// </summary>
    private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1BasicColorPickerPart ctl = d as C1BasicColorPickerPart;
      Color oldValue = (Color)e.OldValue;
      ctl.OnSelectedColorChanged(oldValue);

      if (ctl.SelectedColorChanged != null && ctl._throwSelectedColorChanged)
      {
        ctl.SelectedColorChanged(ctl, new PropertyChangedEventArgs<Color>
        {
          OldValue = (Color)e.OldValue,
          NewValue = (Color)e.NewValue
        });
      }
    }

    /// <summary>
    /// Occurs when the SelectedColor property has changed.
    /// </summary>
    /// <param name="oldValue">The old value of the SelectedColor property before the change.</param>
    private void OnSelectedColorChanged(Color oldValue)
    {
      UpdateRecentColors();
    }

    /// <summary>
    /// Gets or Sets the palette collection used by Picker.
    /// </summary>
    public ColorPalette Palette
    {
      get { return (ColorPalette)GetValue(PaletteProperty); }
      set { SetValue(PaletteProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="Palette"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PaletteProperty
        = DependencyProperty.Register("Palette",
        typeof(ColorPalette), typeof(C1BasicColorPickerPart), new PropertyMetadata(ColorPalette.GetColorPalette(Office2007ColorTheme.Office),
            OnPalettePropertyChanged));

    private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1BasicColorPickerPart ctl = d as C1BasicColorPickerPart;
      ColorPalette oldValue = (ColorPalette)e.OldValue;
      ctl.OnPaletteChanged(oldValue);
    }

    /// <summary>
    /// Occurs when the Palette property has changed.
    /// </summary>
    /// <param name="oldValue">The old value of the Palette property before the change.</param>
    private void OnPaletteChanged(ColorPalette oldValue)
    {
      Populate();
    }

    /// <summary>
    /// Gets or Sets the Value that Determines whether Recent colors to be displayed or not.
    /// </summary>
    public bool ShowRecentColors
    {
      get { return (bool)GetValue(ShowRecentColorsProperty); }
      set { SetValue(ShowRecentColorsProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ShowRecentColors"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowRecentColorsProperty
        = DependencyProperty.Register("ShowRecentColors",
        typeof(bool), typeof(C1BasicColorPickerPart), new PropertyMetadata(true, OnShowRecentColorsPropertyChanged));

    private static void OnShowRecentColorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1BasicColorPickerPart ctl = d as C1BasicColorPickerPart;
      bool oldValue = (bool)e.OldValue;
      ctl.OnShowRecentColorsChanged(oldValue);
    }

    /// <summary>
    /// Occurs when the <see cref="ShowRecentColors"/> property has changed.
    /// </summary>
    /// <param name="oldValue">The old value of the ShowRecentColors property before the change.</param>
    private void OnShowRecentColorsChanged(bool oldValue)
    {
      Populate();
    }

    /// <summary>
    /// Gets or Sets the Value that Determines whether to show transparent color or not.
    /// </summary>
    public bool ShowTransparentColor
    {
      get { return (bool)GetValue(ShowTransparentColorProperty); }
      set { SetValue(ShowTransparentColorProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ShowTransparentColorProperty"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowTransparentColorProperty
        = DependencyProperty.Register("ShowTransparentColor",
        typeof(bool), typeof(C1BasicColorPickerPart), new PropertyMetadata(false, OnShowTransparentColorPropertyChanged));

    private static void OnShowTransparentColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1BasicColorPickerPart ctl = d as C1BasicColorPickerPart;
      bool oldValue = (bool)e.OldValue;
      ctl.OnShowTransparentColorChanged(oldValue);
    }

    /// <summary>
    /// Occurs when the <see cref="ShowTransparentColor"/> property has changed.
    /// </summary>
    /// <param name="oldValue">The old value of the ShowTransparentColor property before the change.</param>
    private void OnShowTransparentColorChanged(bool oldValue)
    {
      Populate();
    }

    /// <summary>
    /// Gets or Sets the Container Style Of Color Button used on C1BasicColorPickerPart Control.
    /// </summary>
    public Style ColorContainerStyle
    {
      get { return (Style)GetValue(ColorContainerStyleProperty); }
      set { SetValue(ColorContainerStyleProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ColorContainerStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColorContainerStyleProperty
        = DependencyProperty.Register("ColorContainerStyle",
        typeof(Style), typeof(C1BasicColorPickerPart), null);
    #endregion

    #region Events
    /// <summary>
    /// Occurs when the coloring action have been done in the C1ColorPicker control.
    /// </summary>
    public event EventHandler ColorPicked;

    private void RaiseColorPicked()
    {
      if (this.ColorPicked != null)
      {
        this.ColorPicked(this, EventArgs.Empty);
      }
    }
    #endregion
    #region Private Methods

    /// <summary>
    /// A color already in the queue goes through ForceEnqueue and a new color goes through Enqueue.
    /// This is meant to reorder an existing color instead of adding a duplicate. The queue was
    /// created with capacity 10.
    /// </summary>
    private void UpdateRecentColors()
    {
      /// Reorder the recent colors : when advert color exist and the number of element is less at List Max count then Do not add duplicate element. 
      if (_recentColors.Contains(SelectedColor))
      {
        _recentColors.ForceEnqueue(SelectedColor);
      }
      else
      {
        _recentColors.Enqueue(SelectedColor);
      }
      // Rebuilding only the recent grid leaves the palette buttons in place. Recent buttons are
      // removed from _buttons through RemoveContainer and added again.
      PopulateRecentColors();
    }
    #endregion

    #region Popuylate container

    // Keyboard handler

    private void HandleKeyboard(object sender, KeyRoutedEventArgs e)
    {
      // Point.X holds the row and Point.Y holds the column throughout this class. AddContainer
      // builds each key as new Point(row, col).
      int row = CurrentSelection.X();
      int col = CurrentSelection.Y();
      // Rows and columns are max index plus one, so wrapping with modulo moves from the last cell
      // back to index 0 and from 0 to the last cell. An empty row or column gives -1 + 1 = 0, and
      // then the modulo throws DivideByZeroException.
      int rows = GetRowCount(col) + 1;
      int cols = GetColCount(row) + 1;
      switch (e.Key)
      {
        // Adding rows before subtracting keeps the operand non-negative, so C#'s remainder cannot
        // go below zero. Example: row 0 with 8 rows gives (0 + 8 - 1) % 8 = 7.
        case Windows.System.VirtualKey.Up: row = (row + rows - 1) % rows; e.Handled = true; break;
        case Windows.System.VirtualKey.Down: row = (row + rows + 1) % rows; e.Handled = true; break;
        case Windows.System.VirtualKey.Right: col = (col + cols + 1) % cols; e.Handled = true; break;
        case Windows.System.VirtualKey.Left: col = (col + cols - 1) % cols; e.Handled = true; break;
        case Windows.System.VirtualKey.Home: row = 0; col = 0; e.Handled = true; break;
        // End takes the last row of column 0, then the last column of that row.
        case Windows.System.VirtualKey.End: row = GetRowCount(0); col = GetColCount(row); e.Handled = true; break;
        case Windows.System.VirtualKey.Enter:
          // No button may sit at CurrentSelection after Home or the arrow keys land on a grid gap,
          // or before any button exists: Enter then does nothing.
          if (_buttons.TryGetValue(CurrentSelection, out C1ColorButton enterButton))
          {
            SelectedColor = enterButton.Color;
            e.Handled = true;
            RaiseColorPicked();
          }
          break;
        case Windows.System.VirtualKey.PageUp: break;
        case Windows.System.VirtualKey.PageDown: break;
      }
      // Runs for every key, including ones not handled above. For those it rewrites the same
      // point, which refreshes the IsSelected flags.
      CurrentSelection = new Point(row, col);
    }

    // Event handler for a most of the color buttons
    private void btn_Click(object sender, RoutedEventArgs e)
    {
      var button = (C1ColorButton)sender;
      SelectedColor = button.Color;
      RaiseColorPicked();
    }

    // PointerMoved event handler for color buttons
    private void btn_PointerMoved(object sender, PointerRoutedEventArgs e)
    {
      C1ColorButton button = (C1ColorButton)sender;
      CurrentSelection = button.Location;
    }

    /// <summary>
    /// Creates a container (an ItemsControl with all necessary styles).
    /// </summary>
    /// <returns>An ItemsControl for a group of color buttons.</returns>
    /// <remarks>Used to share common code between most of the overridable Create.. methods.</remarks>
    protected virtual ItemsControl CreateColorContainer()
    {
      ItemsControl result = new ItemsControl();
      result.Style = ColorContainerStyle;
      return result;
    }

    /// <summary>
    /// Creates a new color button.
    /// </summary>
    /// <param name="color">A color the button represent.</param>
    /// <returns>A new color button</returns>
    /// <remarks>Most of the color buttons are generated via this method at the end</remarks>
    protected virtual C1ColorButton CreateColorButton(Color color)
    {
      return CreateColorButton(new ColorPaletteEntry(color));
    }

    /// <summary>
    /// Each color gets a button keyed by (initRow + index, col) in _buttons, which is the lookup
    /// table for keyboard navigation. A later button at the same point overwrites the earlier one.
    /// A grid column is added only when the grid has too few columns.
    /// </summary>
    private void AddContainer(Grid grid, int col, int initRow, params Color[] colors)
    {
      ItemsControl container = CreateColorContainer();
      for (int row = 0; row < colors.Length; row++)
      {
        var btn = CreateColorButton(colors[row]);
        container.Items.Add(btn);
        var point = new Point(initRow + row, col);
        btn.Location = point;
        _buttons[point] = btn;
      }
      // Only one column is added per call, so callers must pass columns in increasing order
      // starting at 0, as the Populate loops do.
      if (grid.ColumnDefinitions.Count < col + 1)
      {
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
      }
      grid.Children.Add(container);
      Grid.SetColumn(container, col);
    }

    /// <summary>
    /// Despite the name, this returns the highest row index in the column, or -1 when the column is
    /// empty, not a count. GetColCount follows the same rule for rows.
    /// </summary>
    private int GetRowCount(int col)
    {
      var rows = from b in _buttons where b.Key.Y == col select b.Key.X();
      if (rows.Count() <= 0) { return -1; }
      return rows.Max();
    }

    private int GetColCount(int row)
    {
      var cols = from b in _buttons where b.Key.X == row select b.Key.Y();
      if (cols.Count() <= 0) { return -1; }
      return cols.Max();
    }

    /// <summary>
    /// Populates all color containers with colors (every element in every grid)
    /// </summary>
    private void Populate()
    {
      // Does nothing until OnApplyTemplate has found every required part. Property changes made
      // earlier, such as in SetCustomDefaultValues from the constructor, do not touch null grids.
      if (!_isLoaded) { return; }

      // Clearing first drops stale keys when the palette shrinks. The per-grid RemoveContainer
      // calls remain for the partial rebuild in PopulateRecentColors.
      _buttons.Clear();

      //Fill three main containers
      PopulatePaletteColors();
      PopulateExpandedPaletteColors();
      PopulateStandardColors();

      //Fill additional containers
      PopulateRecentColors();
      PopulateTransparentColor();
    }

    private Point CurrentSelection
    {
      get { return _currentSelection; }
      set { _currentSelection = value; UpdateCurrentSelection(_currentSelection); }
    }

    private void ShowCurrentSelected()
    {
      UpdateCurrentSelection(_currentSelection);
    }

    private void HideCurrentSelected()
    {
      UpdateCurrentSelection(null);
    }

    /// <summary>
    /// Selects the first button found with the matching color. If the same color appears in several
    /// places, such as a palette color that is also in the recent list, the one found first wins.
    /// If no button matches, the current selection stays as it is.
    /// </summary>
    private void SetCurrentSelection(Color color)
    {
      foreach (var b in _buttons)
      {
        if (b.Value.Color == color)
        {
          CurrentSelection = b.Key;
          break;
        }
      }
    }

    private void UpdateCurrentSelection(Point? value)
    {
      foreach (var b in _buttons)
      {
        // A null value clears every button's IsSelected flag. This is how HideCurrentSelected
        // removes the highlight without losing _currentSelection.
        b.Value.IsSelected = value.HasValue && b.Key == value.Value;
      }
    }



    private void PopulatePaletteColors()
    {
      RemoveContainer(_elementThemeColorsHeader);
      _elementThemeColorsHeader.Children.Clear();

      for (int i = 0; i < Palette.Count; i++)
      {
        AddContainer(_elementThemeColorsHeader, i, 0, Palette[i].Color);
      }
    }

    private void PopulateExpandedPaletteColors()
    {
      RemoveContainer(_elementThemeColorsValues);
      _elementThemeColorsValues.Children.Clear();

      for (int i = 0; i < Palette.Count; i++)
      {
        ColorPaletteEntry entry = Palette[i];
        C1HslColor hsl = new C1HslColor(entry.Color);
        // Luminance is scaled to 0 to 256, so the bands pick the shade steps. At 0 (black) the
        // shades are lighter, below 51 they are mostly much lighter, below 204 the shades are
        // three lighter and two darker, and from 204 up they are darker. Only a luminance that
        // scales to exactly 255 or more reaches the last branch.
        int l = (int)(hsl.Luminance * 256);

        if (l == 0)
        {
          // Shades start at row 1, directly below the header row 0, and each column holds five
          // shades. This fills rows 1 to 5, which is why standard colors start at row 6.
          AddContainer(_elementThemeColorsValues, i, 1,
              hsl.Lighter(50).ToColor(), hsl.Lighter(35).ToColor(),
              hsl.Lighter(25).ToColor(), hsl.Lighter(15).ToColor(),
              hsl.Lighter(5).ToColor()
          );
        }
        else if (l < 51)
        {
          AddContainer(_elementThemeColorsValues, i, 1,
              hsl.Lighter(90).ToColor(), hsl.Lighter(75).ToColor(),
              hsl.Lighter(50).ToColor(), hsl.Lighter(25).ToColor(),
              hsl.Lighter(10).ToColor()
          );
        }
        else if (l < 204)
        {
          AddContainer(_elementThemeColorsValues, i, 1,
              hsl.Lighter(80).ToColor(), hsl.Lighter(60).ToColor(),
              hsl.Lighter(40).ToColor(), hsl.Lighter(-25).ToColor(),
              hsl.Lighter(-50).ToColor()
          );
        }
        else if (l < 255)
        {
          AddContainer(_elementThemeColorsValues, i, 1,
              hsl.Lighter(-10).ToColor(), hsl.Lighter(-25).ToColor(),
              hsl.Lighter(-50).ToColor(), hsl.Lighter(-75).ToColor(),
              hsl.Lighter(-90).ToColor()
          );
        }
        else
        {
          AddContainer(_elementThemeColorsValues, i, 1,
              hsl.Lighter(-5).ToColor(), hsl.Lighter(-15).ToColor(),
              hsl.Lighter(-25).ToColor(), hsl.Lighter(-35).ToColor(),
              hsl.Lighter(-50).ToColor()
          );
        }
      }
    }

    private void PopulateStandardColors()
    {
      RemoveContainer(_elementStandardColors);
      _elementStandardColors.Children.Clear();
      // The standard palette is fixed and does not depend on the Palette property. It fills a
      // single row at index 6.
      ColorPalette standardPalette = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);
      for (int i = 0; i < standardPalette.Count; i++)
      {
        AddContainer(_elementStandardColors, i, 6, standardPalette[i].Color);
      }
    }

    private void PopulateRecentColors()
    {
      if (_elementRecentColors != null)
      {
        RemoveContainer(_elementRecentColors);
        _elementRecentColors.Children.Clear();
        if (ShowRecentColors)
        {
          var recentColors = _recentColors.ToList();
          for (int i = 0; i < recentColors.Count; i++)
          {
            // Queue order sets the column order, so column 0 holds whatever ToList returns first
            // from FixedQueue.
            AddContainer(_elementRecentColors, i, 7, recentColors[i]);
          }
        }
      }
    }

    private void PopulateTransparentColor()
    {
      if (_elementTransparentColor != null)
      {
        RemoveContainer(_elementTransparentColor);
        _elementTransparentColor.Children.Clear();

        if (ShowTransparentColor)
        {
          // Placed right after the recent row (7) when recent colors are shown, and otherwise at
          // 7, so the keyboard grid has no empty row.
          AddContainer(_elementTransparentColor, 0, ShowRecentColors ? 8 : 7, Colors.Transparent);
        }
      }
    }

    /// <summary>
    /// Assumes every grid child is an ItemsControl holding only C1ColorButton items, as
    /// AddContainer creates them. Any other child makes the foreach casts throw
    /// InvalidCastException.
    /// </summary>
    private void RemoveContainer(Grid grid)
    {
      foreach (ItemsControl container in grid.Children)
      {
        foreach (C1ColorButton b in container.Items)
          _buttons.Remove(b.Location);
      }
    }


    private void ShowSelectionHandler(object s, RoutedEventArgs e)
    {
      SetCurrentSelection(SelectedColor);
      ShowCurrentSelected();
    }

    private void HideSelectionHandler(object s, RoutedEventArgs e)
    {
      HideCurrentSelected();
    }
    #endregion
  }
}
