/*
 * Reads an Office 2007 style color theme for one C1 styled control from a ThemeReader and lays
 * those values over the colors that the Office2007BlueStyle base produces. The constructor picks a
 * per-control key prefix from the control's kind. It takes the reader from the control when that
 * control implements ILicenseInfo, and every later lookup builds its key from that prefix. Each
 * Fill...ColorTable override calls its base version first, then overwrites fields of the tables
 * for toolbar button states, menu, navigation bar and docking tab, passing the base value as the
 * second argument to GetColor. The Default...Color properties query the reader on every access,
 * while BarColors is built once and cached.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Win.CalviNix;
using C1.Util.Win;

/// <summary>
/// Overrides only color tables, default colors and a layout flag of Office2007BlueStyle. All
/// overrides share the reader and the two key prefixes, which are set once in the constructor and
/// never reassigned afterward.
/// </summary>
internal class Office2007ThemeRenderer : Office2007BlueStyle
{
    /// <summary>
    /// Builds the two key prefixes from the control kind. For a toolbar, m_controlPath is
    /// "CalviNix\C1ToolBar\" and m_internalPath is "CalviNix\C1ToolBar\Internal\".
    /// </summary>
    public Office2007ThemeRenderer(IC1StyledControl control) : base(control)
    {
        // Starts from the runtime class name, so a control type not matched below gets its own
        // class name as the key segment; a class named Foo gives the prefix CalviNix\Foo\.
        string acName = control.GetType().Name;
        // The is tests also match subclasses and the first match wins, so a class derived from
        // C1ToolBar, whatever its name, still maps to the C1ToolBar segment and shares its theme
        // keys.
        if (control is CalviNixMenu)
        {
            acName = "CalviNixMenu";
        }
        else if (control is C1MainMenu)
        {
            acName = "C1MainMenu";
        }
        else if (control is C1ToolBar)
        {
            acName = "C1ToolBar";
        }
        else if (control is C1DockingTab)
        {
            acName = "C1DockingTab";
        }
        else if (control is C1NavBar)
        {
            acName = "C1NavBar";
        }
        else if (control is C1TopicBar)
        {
            acName = "C1TopicBar";
        }
        else if (control is C1OutBar)
        {
            acName = "C1OutBar";
        }
        // Backslashes separate key levels, and the trailing one lets callers append a relative key
        // such as Tabs\Selected\Background directly.
        m_controlPath = "CalviNix\\" + acName + "\\";
        // Most lookups use this Internal subtree; only the docking tab arrow, caption,
        // unpinned-tab and hot-arrow keys in FillTabColorTable use m_controlPath directly.
        m_internalPath = m_controlPath + "Internal\\";
        // The reader is assigned only here and only for controls implementing ILicenseInfo, so for
        // other controls m_themeReader stays null. The Fill overrides and Default color getters
        // call it directly and depend on this assignment having happened; LoadBrush is the only
        // member that tests it for null.
        if (control is ILicenseInfo)
        {
            // The reader comes from the control's Reader property, and the is test above
            // guarantees that the cast succeeds.
            SetThemeReader(((ILicenseInfo)control).Reader);
        }
    }

    /// <summary>
    /// Returns a constant true for every control this renderer serves; no theme key can change it.
    /// </summary>
    internal override bool IsLegacyLayout
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Fills the shared bar colors and the per-state toolbar button colors. It first lets the base
    /// populate dict. It then reads a parallel set of keys for the bar and for six button states,
    /// in this order: Normal, Hot, HotChecked, Pressed, Disabled, Checked. Bar keys sit under Bar\
    /// and button keys under Buttons\&lt;state&gt;\, and the values are written into the existing
    /// BtnColors objects. Nothing is added to dict; its entries are changed in place.
    /// </summary>
    private protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> dict)
    {
        // Must run first, because the lookups below index dict by state and would throw
        // KeyNotFoundException if the base had not added an entry for each of the six states.
        base.FillBtnColorTable(dict);

        // BtnColors is a reference type (BarColors compares it with null), so writes through
        // barColors change the cached m_barColors itself. Reading BarColors here also creates that
        // instance if it did not exist yet.
        BtnColors barColors = BarColors;
        // For a toolbar this reads the key CalviNix\C1ToolBar\Internal\Bar\Background, passing the
        // current Background as the second argument.
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Bar\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Bar\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Bar\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Bar\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Bar\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Bar\\Text", barColors.Text);

        // A new two-slot array replaces the one the instance had, so the second argument in the
        // next two calls is default(Color), not a color from the base table. For the cached bar,
        // this discards the four-entry arrays built in BarColors.
        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Bar\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        // Length - 1 is 1 for this two-slot array, so BackColor1 lands in the first slot and
        // BackColor2 in the last.
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Bar\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        // Selection border colors follow the same two-slot pattern, read from BackColor1 and
        // BackColor2 under Bar\SelBorderColors\.
        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Bar\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Bar\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        // LightTopDownColors is a second two-color array with its own BackColor1 and BackColor2
        // keys under Bar\LightTopDownColors\.
        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Bar\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Bar\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        // Two stops, 0.0 and 1.0, one for each of the two colors set above, replacing the
        // four-entry position array of the cached default.
        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };

        // Background, border and corners are optional for the bar. Each is read only when its
        // subtree or value exists, so a theme without them leaves what was there before.
        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Bar\\TopDownColors\\Background"))
        {
            // GetBackground reads a whole subtree into the bar's Theme; when that subtree is
            // empty, the guard keeps Theme.Background as it was.
            barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Bar\\TopDownColors\\Background");
        }

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Bar\\Border"))
        {
            // LoadFrom receives the reader and the subtree path and fills the existing Border
            // object from it.
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Bar\\Border");
        }

        // Corners is an integer read with GetInt, and HasValue guards it so that a missing entry
        // keeps the earlier ThemedCorners.
        if (m_themeReader.HasValue(m_internalPath + "Bar\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Bar\\Corners");
        }

        // Reuses the barColors variable for each state's entry from dict. From here the keys move
        // under Buttons\Normal\; for a toolbar, one is
        // CalviNix\C1ToolBar\Internal\Buttons\Normal\Text.
        barColors = dict[TOOLBAR.TS_NORMAL];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\Text", barColors.Text);

        // Each button state's gradient arrays are replaced with fresh two-slot arrays, just as for
        // the bar, so their second GetColor argument is default(Color).
        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Normal\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Normal\\TopDownColors\\Background");

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Buttons\\Normal\\Border"))
        {
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\Normal\\Border");
        }

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\Normal\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\Normal\\Corners");
        }

        // Hot state entry; its scalar colors, gradients, background, border and corners are read
        // under Buttons\Hot\.
        barColors = dict[TOOLBAR.TS_HOT];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\Text", barColors.Text);

        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Hot\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Hot\\TopDownColors\\Background");

        barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\Hot\\Border");

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\Hot\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\Hot\\Corners");
        }

        // HotChecked state entry; its scalar colors, gradient arrays, border and corners are read
        // under Buttons\HotChecked\.
        barColors = dict[TOOLBAR.TS_HOTCHECKED];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\Text", barColors.Text);

        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\HotChecked\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Hot\\TopDownColors\\Background");

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Buttons\\HotChecked\\Border"))
        {
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\HotChecked\\Border");
        }

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\HotChecked\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\HotChecked\\Corners");
        }

        // Pressed state entry; its keys sit under Buttons\Pressed\, and border and corners are
        // read only when present.
        barColors = dict[TOOLBAR.TS_PRESSED];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\Text", barColors.Text);

        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Pressed\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Pressed\\TopDownColors\\Background");

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Buttons\\Pressed\\Border"))
        {
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\Pressed\\Border");
        }

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\Pressed\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\Pressed\\Corners");
        }

        // Disabled state entry; its keys sit under Buttons\Disabled\, with the same optional
        // border and corner handling.
        barColors = dict[TOOLBAR.TS_DISABLED];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\Text", barColors.Text);

        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Disabled\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Disabled\\TopDownColors\\Background");

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Buttons\\Disabled\\Border"))
        {
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\Disabled\\Border");
        }

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\Disabled\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\Disabled\\Corners");
        }

        // Checked state entry, the last one filled; its keys sit under Buttons\Checked\.
        barColors = dict[TOOLBAR.TS_CHECKED];
        barColors.Background = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\Background", barColors.Background);
        barColors.OuterBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\OuterBorder", barColors.OuterBorder);
        barColors.InnerBorder = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\InnerBorder", barColors.InnerBorder);
        barColors.Arrow = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\Arrow", barColors.Arrow);
        barColors.ArrowShadow = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\ArrowShadow", barColors.ArrowShadow);
        barColors.Text = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\Text", barColors.Text);

        barColors.TopDownColors = new Color[2];
        barColors.TopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\TopDownColors\\BackColor1", barColors.TopDownColors[0]);
        barColors.TopDownColors[barColors.TopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\TopDownColors\\BackColor2", barColors.TopDownColors[barColors.TopDownColors.Length - 1]);

        barColors.SelBorderColors = new Color[2];
        barColors.SelBorderColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\SelBorderColors\\BackColor1", barColors.SelBorderColors[0]);
        barColors.SelBorderColors[barColors.SelBorderColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\SelBorderColors\\BackColor2", barColors.SelBorderColors[barColors.SelBorderColors.Length - 1]);

        barColors.LightTopDownColors = new Color[2];
        barColors.LightTopDownColors[0] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\LightTopDownColors\\BackColor1", barColors.LightTopDownColors[0]);
        barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Buttons\\Checked\\LightTopDownColors\\BackColor2", barColors.LightTopDownColors[barColors.LightTopDownColors.Length - 1]);

        barColors.TopDownPositions = new float[] { 0.0f, 1.0f };
        barColors.Theme.Background = m_themeReader.GetBackground(m_internalPath + "Buttons\\Checked\\TopDownColors\\Background");

        if (!m_themeReader.IsTreeEmpty(m_internalPath + "Buttons\\Checked\\Border"))
        {
            barColors.Border.LoadFrom(m_themeReader, m_internalPath + "Buttons\\Checked\\Border");
        }

        if (m_themeReader.HasValue(m_internalPath + "Buttons\\Checked\\Corners"))
        {
            barColors.ThemedCorners = m_themeReader.GetInt(m_internalPath + "Buttons\\Checked\\Corners");
        }
    }

    /// <summary>
    /// Overlays menu colors onto the table that the base creates and returns the result. The
    /// selected-item border and fill each become two-color arrays read from BackColor1 and
    /// BackColor2 keys, with stops at 0.0 and 1.0.
    /// </summary>
    protected override MenuColors FillMenuColorTable()
    {
        MenuColors menuColors = base.FillMenuColorTable();

        // For a C1MainMenu control, the key read here is CalviNix\C1MainMenu\Internal\Menu\Border;
        // the other scalar menu colors sit beside it under Menu\.
        menuColors.Border = m_themeReader.GetColor(m_internalPath + "Menu\\Border", menuColors.Border);
        menuColors.ImageBarArea = m_themeReader.GetColor(m_internalPath + "Menu\\ImageBarArea", menuColors.ImageBarArea);
        menuColors.Separator = m_themeReader.GetColor(m_internalPath + "Menu\\Separator", menuColors.Separator);
        menuColors.CheckBorder = m_themeReader.GetColor(m_internalPath + "Menu\\CheckBorder", menuColors.CheckBorder);
        menuColors.CheckArea = m_themeReader.GetColor(m_internalPath + "Menu\\CheckArea", menuColors.CheckArea);
        menuColors.CheckMark = m_themeReader.GetColor(m_internalPath + "Menu\\CheckMark", menuColors.CheckMark);
        menuColors.ItemArea = m_themeReader.GetColor(m_internalPath + "Menu\\ItemArea", menuColors.ItemArea);
        menuColors.ItemText = m_themeReader.GetColor(m_internalPath + "Menu\\ItemText", menuColors.ItemText);
        menuColors.SubmenuArrow = m_themeReader.GetColor(m_internalPath + "Menu\\SubmenuArrow", menuColors.SubmenuArrow);
        menuColors.CaptionArea = m_themeReader.GetColor(m_internalPath + "Menu\\CaptionArea", menuColors.CaptionArea);
        menuColors.MainArea = m_themeReader.GetColor(m_internalPath + "Menu\\MainArea", menuColors.MainArea);
        menuColors.MainText = m_themeReader.GetColor(m_internalPath + "Menu\\MainText", menuColors.MainText);

        // As with the toolbar arrays, a fresh two-slot array means both GetColor calls get
        // default(Color) as their second argument.
        menuColors.SelItemBorder = new Color[2];
        menuColors.SelItemBorder[0] = m_themeReader.GetColor(m_internalPath + "Menu\\SelItemBorder\\BackColor1", menuColors.SelItemBorder[0]);
        menuColors.SelItemBorder[menuColors.SelItemBorder.Length - 1] = m_themeReader.GetColor(m_internalPath + "Menu\\SelItemBorder\\BackColor2", menuColors.SelItemBorder[menuColors.SelItemBorder.Length - 1]);

        menuColors.SelItemColors = new Color[2];
        menuColors.SelItemColors[0] = m_themeReader.GetColor(m_internalPath + "Menu\\SelItemColors\\BackColor1", menuColors.SelItemColors[0]);
        menuColors.SelItemColors[menuColors.SelItemColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "Menu\\SelItemColors\\BackColor2", menuColors.SelItemColors[menuColors.SelItemColors.Length - 1]);

        // Two stops at the ends, matching the two-color arrays above.
        menuColors.SelItemPositions = new float[] { 0.0f, 1.0f };

        return menuColors;
    }

    /// <summary>
    /// Overlays navigation bar colors from keys under Internal\C1NavBar\ and returns the base table
    /// with those values applied. Begin/End pairs such as DraggerGradientBegin and
    /// DraggerGradientEnd are separate scalar keys, whereas SectionColors is a two-slot array read
    /// from BackColor1 and BackColor2.
    /// </summary>
    protected override NavBarColors FillNavBarColorTable()
    {
        NavBarColors navColors = base.FillNavBarColorTable();

        // For a C1NavBar control, the full key here is
        // CalviNix\C1NavBar\Internal\C1NavBar\DraggerFirstLine.
        navColors.DraggerFirstLine = m_themeReader.GetColor(m_internalPath + "C1NavBar\\DraggerFirstLine", navColors.DraggerFirstLine);
        navColors.DraggerGradientBegin = m_themeReader.GetColor(m_internalPath + "C1NavBar\\DraggerGradientBegin", navColors.DraggerGradientBegin);
        navColors.DraggerGradientEnd = m_themeReader.GetColor(m_internalPath + "C1NavBar\\DraggerGradientEnd", navColors.DraggerGradientEnd);
        navColors.HeaderGradientBegin = m_themeReader.GetColor(m_internalPath + "C1NavBar\\HeaderGradientBegin", navColors.HeaderGradientBegin);
        navColors.HeaderGradientEnd = m_themeReader.GetColor(m_internalPath + "C1NavBar\\HeaderGradientEnd", navColors.HeaderGradientEnd);
        navColors.BorderColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\BorderColor", navColors.BorderColor);
        navColors.LightBorderColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\LightBorderColor", navColors.LightBorderColor);
        navColors.TextColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\TextColor", navColors.TextColor);
        navColors.CollapsedHeaderTextColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\CollapsedHeaderTextColor", navColors.CollapsedHeaderTextColor);
        navColors.CollapsedHeaderHotBackColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\CollapsedHeaderHotBackColor", navColors.CollapsedHeaderHotBackColor);
        navColors.CollapsedHeaderPressedBackColor = m_themeReader.GetColor(m_internalPath + "C1NavBar\\CollapsedHeaderPressedBackColor", navColors.CollapsedHeaderPressedBackColor);

        // A fresh array, so the section colors get default(Color) as their second argument;
        // SectionPositions then gives them stops at 0.0 and 1.0.
        navColors.SectionColors = new Color[2];
        navColors.SectionColors[0] = m_themeReader.GetColor(m_internalPath + "C1NavBar\\SectionColors\\BackColor1", navColors.SectionColors[0]);
        navColors.SectionColors[navColors.SectionColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "C1NavBar\\SectionColors\\BackColor2", navColors.SectionColors[navColors.SectionColors.Length - 1]);

        navColors.SectionPositions = new float[] { 0.0f, 1.0f };
        return navColors;
    }

    /// <summary>
    /// Overlays docking tab colors in two groups. Tab body colors come from the Internal subtree.
    /// Arrow, caption, unpinned-tab and hot-arrow settings come straight from the control prefix,
    /// as in CalviNix\C1DockingTab\Tabs\Selected\ArrowColor. Several caption colors take tab colors
    /// resolved earlier in this method as their second argument, so the order of these statements
    /// matters.
    /// </summary>
    protected override TabColors FillTabColorTable()
    {
        TabColors tabColors = base.FillTabColorTable();

        // For a C1DockingTab control, the full key here is
        // CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\BackColor, with C1DockingTab appearing
        // once in the prefix and once in the relative key.
        tabColors.BackColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\BackColor", tabColors.BackColor);
        tabColors.TabAreaBackColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabAreaBackColor", tabColors.TabAreaBackColor);
        tabColors.TabForeSelColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabForeSelColor", tabColors.TabForeSelColor);
        tabColors.TabForeColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabForeColor", tabColors.TabForeColor);
        tabColors.TabBorderSelColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabBorderSelColor", tabColors.TabBorderSelColor);
        tabColors.TabBorderSelHiColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabBorderSelHiColor", tabColors.TabBorderSelHiColor);
        tabColors.TabBorderHiColor = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabBorderHiColor", tabColors.TabBorderHiColor);

        tabColors.TabSelColors = new Color[2];
        tabColors.TabSelColors[0] = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabSelColors\\BackColor1", tabColors.TabSelColors[0]);
        tabColors.TabSelColors[tabColors.TabSelColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabSelColors\\BackColor2", tabColors.TabSelColors[tabColors.TabSelColors.Length - 1]);

        tabColors.TabHiColors = new Color[2];
        tabColors.TabHiColors[0] = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabHiColors\\BackColor1", tabColors.TabHiColors[0]);
        tabColors.TabHiColors[tabColors.TabHiColors.Length - 1] = m_themeReader.GetColor(m_internalPath + "C1DockingTab\\Tabs\\TabHiColors\\BackColor2", tabColors.TabHiColors[tabColors.TabHiColors.Length - 1]);

        tabColors.TabPositions = new float[] { 0.0f, 1.0f };
        // The first read that uses m_controlPath rather than m_internalPath:
        // Tabs\Selected\Background is read directly under the control prefix, with no Internal
        // segment.
        tabColors.TabTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\Selected\\Background");

        tabColors.ArrowColor = m_themeReader.GetColor(m_controlPath + "Tabs\\Default\\ArrowColor", tabColors.ArrowColor);
        tabColors.ArrowColorSelected = m_themeReader.GetColor(m_controlPath + "Tabs\\Selected\\ArrowColor", tabColors.ArrowColorSelected);
        tabColors.TabAreaArrowColor = m_themeReader.GetColor(m_controlPath + "Tabs\\TabArea\\ArrowColor", tabColors.TabAreaArrowColor);

        // Caption colors take TabForeColor and TabBorderSelColor, already themed at the top of
        // this method, as their second argument instead of their own base values. Moving these
        // lines above those assignments would change what is passed here.
        tabColors.CaptionInactiveArrowColor = m_themeReader.GetColor(m_controlPath + "Caption\\Inactive\\ArrowColor", tabColors.TabForeColor);
        tabColors.CaptionInactiveForeColor = m_themeReader.GetColor(m_controlPath + "Caption\\Inactive\\ForeColor", tabColors.TabForeColor);
        tabColors.CaptionInactiveBorderColor = m_themeReader.GetColor(m_controlPath + "Caption\\Inactive\\BorderColor", tabColors.TabBorderSelColor);
        tabColors.TabAreaTheme.Background = m_themeReader.GetBackground(m_controlPath + "Caption\\Inactive\\Background");

        // Active captions use the same tab-color arguments as inactive ones, under
        // Caption\Active\.
        tabColors.CaptionActiveArrowColor = m_themeReader.GetColor(m_controlPath + "Caption\\Active\\ArrowColor", tabColors.TabForeColor);
        tabColors.CaptionActiveForeColor = m_themeReader.GetColor(m_controlPath + "Caption\\Active\\ForeColor", tabColors.TabForeColor);
        tabColors.CaptionActiveBorderColor = m_themeReader.GetColor(m_controlPath + "Caption\\Active\\BorderColor", tabColors.TabBorderSelColor);
        tabColors.CaptionInactiveTheme.Background = m_themeReader.GetBackground(m_controlPath + "Caption\\Active\\Background");

        // Unpinned and UnpinnedSelected keys feed the button fore and border colors; each
        // BorderColor2 is a separate scalar key, not a gradient array.
        tabColors.ButtonNormalForeColor = m_themeReader.GetColor(m_controlPath + "Tabs\\Unpinned\\ForeColor", tabColors.ButtonNormalForeColor);
        tabColors.ButtonSelectedForeColor = m_themeReader.GetColor(m_controlPath + "Tabs\\UnpinnedSelected\\ForeColor", tabColors.ButtonSelectedForeColor);
        tabColors.ButtonNormalBorderColor = m_themeReader.GetColor(m_controlPath + "Tabs\\Unpinned\\BorderColor", tabColors.ButtonNormalBorderColor);
        tabColors.ButtonSelectedBorderColor = m_themeReader.GetColor(m_controlPath + "Tabs\\UnpinnedSelected\\BorderColor", tabColors.ButtonSelectedBorderColor);
        tabColors.ButtonNormalBorderColor2 = m_themeReader.GetColor(m_controlPath + "Tabs\\Unpinned\\BorderColor2", tabColors.ButtonNormalBorderColor2);
        tabColors.ButtonSelectedBorderColor2 = m_themeReader.GetColor(m_controlPath + "Tabs\\UnpinnedSelected\\BorderColor2", tabColors.ButtonSelectedBorderColor2);

        // Backgrounds for the normal and selected unpinned buttons are read with GetBackground
        // into their theme objects.
        tabColors.ButtonNormalTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\Unpinned\\Background");
        tabColors.ButtonSelectedTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\UnpinnedSelected\\Background");

        // Hot arrow border colors are read for five areas: the Default, Selected and TabArea tabs,
        // and the Inactive and Active captions.
        tabColors.HotArrowBorderColor = m_themeReader.GetColor(m_controlPath + "Tabs\\Default\\HotArrowBorderColor", tabColors.HotArrowBorderColor);
        tabColors.HotArrowSelectedBorderColor = m_themeReader.GetColor(m_controlPath + "Tabs\\Selected\\HotArrowBorderColor", tabColors.HotArrowSelectedBorderColor);
        tabColors.HotArrowTabAreaBorderColor = m_themeReader.GetColor(m_controlPath + "Tabs\\TabArea\\HotArrowBorderColor", tabColors.HotArrowTabAreaBorderColor);
        tabColors.HotArrowCaptionNormalBorderColor = m_themeReader.GetColor(m_controlPath + "Caption\\Inactive\\HotArrowBorderColor", tabColors.HotArrowCaptionNormalBorderColor);
        tabColors.HotArrowCaptionActiveBorderColor = m_themeReader.GetColor(m_controlPath + "Caption\\Active\\HotArrowBorderColor", tabColors.HotArrowCaptionActiveBorderColor);

        tabColors.HotArrowSelectedTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\Default\\HotArrowBackground");
        tabColors.CaptionNormalTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\Selected\\HotArrowBackground");
        tabColors.HotArrowTheme.Background = m_themeReader.GetBackground(m_controlPath + "Tabs\\TabArea\\HotArrowBackground");
        tabColors.ButtonTheme.Background = m_themeReader.GetBackground(m_controlPath + "Caption\\Active\\HotArrowBackground");
        tabColors.CaptionActiveTheme.Background = m_themeReader.GetBackground(m_controlPath + "Caption\\Inactive\\HotArrowBackground");

        return tabColors;
    }

    #region Data

    /// <summary>
    /// Gets the BtnColors instance for C1ToolBar.
    /// </summary>
    public override BtnColors BarColors
    {
        // Builds the default bar colors on first access and caches them in m_barColors. Later
        // calls, including the one at the start of FillBtnColorTable, get the same instance, so
        // theme values written there show up here.
        get
        {
            if (m_barColors == null)
            {
                // Every integer argument goes through SolidColor. The two color arrays have four
                // entries each, and the position array also has four: 0, 0.38, 0.42 and 1.
                m_barColors = new BtnColors
                (
                    SolidColor(6656975),
                    SolidColor(14214902),
                    SolidColor(5668273),
                    SolidColor(15397625),
                    SolidColor(1393291),
                    new Color[] { SolidColor(9339237), SolidColor(9339237), SolidColor(9339237), SolidColor(13944237) },
                    new Color[] { SolidColor(16101485), SolidColor(15242066), SolidColor(14777135), SolidColor(16568164) },
                    new float[] { 0.0f, 0.38f, 0.42f, 1f }
                );
            }
            return m_barColors;
        }
    }

    // theme colors

    public override System.Drawing.Color DefaultBackColor
    {
        // The color is read on each access, not cached, so it follows the reader at call time; the
        // base property supplies the second argument. For a toolbar, the key is
        // CalviNix\C1ToolBar\Internal\Common\DefaultBackColor.
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\DefaultBackColor", base.DefaultBackColor);
        }
    }

    public override System.Drawing.Color DefaultBackHiColor
    {
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\DefaultBackHiColor", base.DefaultBackHiColor);
        }
    }

    public override System.Drawing.Color DefaultForeColor
    {
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\DefaultForeColor", base.DefaultForeColor);
        }
    }

    public override System.Drawing.Color DefaultForeHiColor
    {
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\DefaultForeHiColor", base.DefaultForeHiColor);
        }
    }

    public override System.Drawing.Color ForeDisColor
    {
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\ForeDisColor", base.ForeDisColor);
        }
    }

    /// <summary>
    /// Same per-access pattern as the other common colors, read from Common\NavBackColor with the
    /// base value as the second argument.
    /// </summary>
    public override System.Drawing.Color NavBackColor
    {
        get
        {
            return m_themeReader.GetColor(m_internalPath + "Common\\NavBackColor", base.NavBackColor);
        }
    }

    /// <summary>
    /// Asks the style for a brush covering bounds. For a linear gradient brush, it sets
    /// WrapMode.TileFlipXY, so areas beyond the gradient rectangle are filled with mirrored tiles
    /// rather than repeated ones, which avoids a hard color jump where one tile meets the next.
    /// Other brush types are returned as the style created them. The method does not dispose the
    /// brush, so the caller must.
    /// </summary>
    internal static System.Drawing.Brush CreateBrush3(NavBarElementStyle style, System.Drawing.Rectangle bounds)
    {
        Brush brBrush = style.CreateBrush(bounds);
        if (brBrush is LinearGradientBrush)
        {
            ((LinearGradientBrush)brBrush).WrapMode = WrapMode.TileFlipXY;
        }
        return brBrush;
    }

    /// <summary>
    /// Only the constructor calls this, once, so m_themeReader stays fixed for the renderer's
    /// lifetime.
    /// </summary>
    private void SetThemeReader(ThemeReader reader)
    {
        m_themeReader = reader;
    }

    /// <summary>
    /// Caches a brush style for one named subtree of the Internal keys in m_dictBrushes. It returns
    /// without change when there is no reader or when the subtree is empty, so any earlier brush
    /// for that name stays in place. Otherwise a new NavBarElementStyle replaces any earlier entry
    /// under the same name, because the indexer assignment overwrites duplicates instead of
    /// throwing.
    /// </summary>
    private void LoadBrush(string acBrushName)
    {
        if (m_themeReader != null)
        {
            // Emptiness is tested before building the style, so no entry is created for an absent
            // subtree.
            if (m_themeReader.IsTreeEmpty(m_internalPath + acBrushName))
            {
                return;
            }
            NavBarElementStyle brush = new NavBarElementStyle();
            brush.Background = m_themeReader.GetBackground(m_internalPath + acBrushName);
            m_dictBrushes[acBrushName] = brush;
        }
    }


    /// <summary>
    /// Null until the constructor finds an ILicenseInfo control; every theme value in this class is
    /// read through it.
    /// </summary>
    private ThemeReader m_themeReader;
    /// <summary>
    /// Per-control prefix such as CalviNix\C1DockingTab\, always ending in a backslash.
    /// </summary>
    private string m_controlPath;
    /// <summary>
    /// m_controlPath followed by Internal\, the prefix for most keys.
    /// </summary>
    private string m_internalPath;
    /// <summary>
    /// Keyed by the relative name passed to LoadBrush, not the full path; starts empty.
    /// </summary>
    private Dictionary<string, NavBarElementStyle> m_dictBrushes = new Dictionary<string, NavBarElementStyle>();
    /// <summary>
    /// Lazy cache behind BarColors, null until first read.
    /// </summary>
    private C1.Win.CalviNix.VsdOffice2007.BtnColors m_barColors;
    #endregion
}
