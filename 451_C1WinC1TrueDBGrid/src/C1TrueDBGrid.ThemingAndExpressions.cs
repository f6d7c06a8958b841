/*
 * Applies a theme to the grid and keeps its expression editors in step with the columns.
 * ThemeChanged is the entry point. A null theme restores built-in defaults on every style and base
 * property. Any other theme is wrapped in a C1ThemeProxy, kept in ThemeProxy, and either switches
 * to a named VisualStyle read from the theme or loads base colors, font, pictures and each style
 * through LoadCommonProperties and ApplyStyle. The themed paths then hand the theme to the
 * expression editor and recompute heights and view size. The expression part attaches editors only
 * when a column needs them, builds a one-row footer context, and reaches editor members by
 * reflection, doing nothing when they are absent.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.BaseGrid;
using DesignUtil = C1.Win.Localization.Design;
using C1.Win.C1TrueDBGrid.Localization;
using C1.Win.C1Themes.Shared;
using C1.Win.C1Themes;
using Utils = C1.Win.C1Themes.Utils.Utils;
using GradientMode = C1.Win.C1Themes.GradientMode;

#pragma warning disable 618
namespace C1.Win.C1TrueDBGrid
{
    public partial class C1TrueDBGrid : Frame, IC1ThemeControl
    {
        #region Properties -> IC1ThemeControl

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // Theme is stored before branching, so after a null theme the Theme property is null
            // as well.
            Theme = theme;
            if (theme == null)
            {
                // With no theme the proxy is dropped, so nothing later reads values from the
                // previous theme.
                ThemeProxy = null;

                // Only a font that came from a theme is reset here; a font assigned directly after
                // theming is kept.
                ResetThemedFont();
                Style.Reset();
                EditorStyle.Reset();
                EvenRowStyle.Reset();
                FilterBarStyle.Reset();
                FilterWatermarkStyle.Reset();
                FooterStyle.Reset();
                GroupStyle.Reset();
                // Some styles get explicit values after Reset: GroupStyle has no border, and
                // HeadingStyle gets a Control background with flat ControlDark borders only on the
                // bottom and right edges, then is marked IsDefault.
                GroupStyle.Borders.BorderType = BorderTypeEnum.None;
                HeadingStyle.Reset();
                HeadingStyle.BackColor = SystemColors.Control;
                HeadingStyle.Borders.Left = 0;
                HeadingStyle.Borders.Top = 0;
                HeadingStyle.Borders.Bottom = 1;
                HeadingStyle.Borders.Right = 1;
                HeadingStyle.Borders.Color = SystemColors.ControlDark;
                HeadingStyle.Borders.BorderType = BorderTypeEnum.Flat;
                HeadingStyle.IsDefault = true;
                HighLightRowStyle.Reset();
                HighLightRowStyle.BackColor = SystemColors.Highlight;
                InactiveStyle.Reset();
                OddRowStyle.Reset();
                RecordSelectorStyle.Reset();
                SelectedStyle.Reset();
                SelectedStyle.BackColor = SystemColors.Highlight;
                SelectedStyle.ForeColor = SystemColors.HighlightText;
                RowSelectorStyle.Reset();
                RowSelectorStyle.Borders.BorderType = BorderTypeEnum.Flat;
                RowSelectorStyle.Borders.Left = 0;
                RowSelectorStyle.Borders.Top = 0;
                ColumnSelectorStyle.Reset();
                ColumnSelectorStyle.Borders.BorderType = BorderTypeEnum.Flat;
                ColumnSelectorStyle.Borders.Left = 0;
                ColumnSelectorStyle.Borders.Top = 0;
                ColumnSelectorStyle.IsDefault = true;
                HeadingHotStyle.Reset();
                HeadingHotStyle.BackColor = SystemColors.Control;
                HeadingHotStyle.Borders.Left = 0;
                HeadingHotStyle.Borders.Top = 0;
                HeadingHotStyle.Borders.Bottom = 1;
                HeadingHotStyle.Borders.Right = 1;
                HeadingHotStyle.Borders.Color = SystemColors.ControlDark;
                HeadingHotStyle.Borders.BorderType = BorderTypeEnum.Flat;
                HeadingHotStyle.IsDefault = true;

                // Column styles are handled only after all grid-level styles have been restored.
                ResetColumnsStyles();

                // SetDefaultBackColor uses a fixed RGB(240,240,240) rather than a system color,
                // while ForeColor and BorderColor go back to system colors.
                ResetVisualStyle();
                SetDefaultBackColor();
                ForeColor = SystemColors.ControlText;
                BorderColor = SystemColors.WindowFrame;
                CollapseColor = Color.Black;
                ExpandColor = Color.Black;
                RowDivider.Style = LineStyleEnum.Single;
                RowDivider.Color = Color.DarkGray;
                RowSubDividerColor = Color.DarkGray;
                // Sizes are recomputed only after every style value is in place, because fonts,
                // borders and padding feed the row, heading, footer and caption heights; the view
                // size comes last, after those heights.
                UpdateRowHeight();
                UpdateHeadingHeight();
                UpdateFooterHeight();
                UpdateCaptionHeight();
                ComputeViewSize();
                // The null branch returns here, so the expression editor is not told about a
                // cleared theme.
                return;
            }
            // All theme values are read through this proxy by backslash-separated keys, most of
            // them with a fallback for when the key is missing.
            C1ThemeProxy tp = new C1ThemeProxy(theme);
            ThemeProxy = tp;
            // Custom is the fallback, so a theme without a VisualStyle entry takes the path that
            // loads individual properties.
            VisualStyle visualStyle = tp.GetEnum("C1TrueDBGrid\\VisualStyle", VisualStyle.Custom);
            // A named visual style starts from a clean slate: every style is reset, every picture
            // cleared and the base colors defaulted before VisualStyle is assigned.
            if (visualStyle != VisualStyle.Custom)
            {
                Style.Reset();
                EditorStyle.Reset();
                EvenRowStyle.Reset();
                FilterBarStyle.Reset();
                FilterWatermarkStyle.Reset();
                FooterStyle.Reset();
                GroupStyle.Reset();
                HeadingStyle.Reset();
                HighLightRowStyle.Reset();
                InactiveStyle.Reset();
                OddRowStyle.Reset();
                RecordSelectorStyle.Reset();
                SelectedStyle.Reset();
                RowSelectorStyle.Reset();
                ColumnSelectorStyle.Reset();
                HeadingHotStyle.Reset();

                ResetColumnsStyles();
                PictureAddnewRow = null;
                PictureCurrentRow = null;
                PictureFilterBar = null;
                PictureFooterRow = null;
                PictureHeaderRow = null;
                PictureModifiedRow = null;
                PictureStandardRow = null;
                SetDefaultBackColor();
                ForeColor = SystemColors.ControlText;

                CollapseColor = Color.Black;
                ExpandColor = Color.Black;
                RowDivider.Style = LineStyleEnum.Single;
                RowDivider.Color = Color.DarkGray;
                RowSubDividerColor = Color.DarkGray;
                // VisualStyle is assigned last so that it applies on top of the reset values.
                VisualStyle = visualStyle;
            }
            else // just to change style from Office 2010 to some custom theme.
            {
                // Going through Office2010Blue makes the assignment of Custom a real change even
                // when the grid was already Custom. LoadCommonProperties then overwrites the
                // colors, pictures and styles with the theme's values.
                VisualStyle = VisualStyle.Office2010Blue;
                VisualStyle = VisualStyle.Custom;
                LoadCommonProperties(tp);
            }

            // The expression editor gets the same theme object, not the proxy.
            ExpressionEditorThemeChanged(theme);

            ResetColumnsStyles();
            UpdateRowHeight();
            UpdateHeadingHeight();
            UpdateFooterHeight();
            UpdateCaptionHeight();
            ComputeViewSize();
        }

        /// <summary>
        /// Resets Font only if it still equals the font last taken from a theme, then forgets that
        /// font. Later comparisons therefore cannot match a stale theme font.
        /// </summary>
        private void ResetThemedFont()
        {
            if (object.Equals(Font, _themedFont))
            {
                ResetFont();
            }
            _themedFont = null;
        }

        #region LoadCommonProperties()

        /// <summary>
        /// Gets list of all the properties that can be set by themes.
        /// Common properties for <see cref="C1TrueDBGrid"/>:
        /// - All properties under Class, Styles and Pictures.
        /// - BackColor, ForeColor, BorderColor, Font
        /// </summary>
        private void LoadCommonProperties(C1ThemeProxy tp)
        {
            // base colors and font
            Color backColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
            // Setting BackColor can raise ArgumentException for a color with alpha below 255. The
            // fallback keeps the RGB and forces alpha to 255; for example, a theme color with
            // alpha 128 becomes the same color, fully opaque.
            try
            {
                BackColor = backColor;
            }
            catch (ArgumentException)
            {
                // Color.A should be 255
                BackColor = Color.FromArgb(255, backColor);
            }
            // BorderColor falls back to its current value, so a theme without that key leaves it
            // unchanged, while ForeColor falls back to a system color.
            BorderColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\BorderColor", BorderColor);
            ForeColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);

            // The theme font is recorded in _themedFont so that ResetThemedFont can later tell it
            // apart from a user-assigned font. Without a theme font, an earlier theme font is
            // removed.
            if (tp.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
            {
                Font = _themedFont = tp.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
            }
            else
            {
                ResetThemedFont();
            }

            // These fallbacks match the values the null-theme branch assigns.
            CollapseColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\CollapseColor", Color.Black);
            ExpandColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\ExpandColor", Color.Black);
            RowDivider.Style = tp.GetEnum("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Style", LineStyleEnum.Single);
            RowDivider.Color = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Color", Color.DarkGray);
            RowSubDividerColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\SubDividerColor", Color.DarkGray);

            // pictures
            PictureAddnewRow = tp.GetImage("C1TrueDBGrid\\Pictures\\AddnewRow");
            // Every picture is assigned unconditionally, so whatever GetImage yields for a missing
            // key replaces the previous picture.
            PictureCurrentRow = tp.GetImage("C1TrueDBGrid\\Pictures\\CurrentRow");
            PictureFilterBar = tp.GetImage("C1TrueDBGrid\\Pictures\\FilterBar");
            PictureFooterRow = tp.GetImage("C1TrueDBGrid\\Pictures\\FooterRow");
            PictureHeaderRow = tp.GetImage("C1TrueDBGrid\\Pictures\\HeaderRow");
            PictureModifiedRow = tp.GetImage("C1TrueDBGrid\\Pictures\\ModifiedRow");
            PictureStandardRow = tp.GetImage("C1TrueDBGrid\\Pictures\\StandardRow");

            // styles
            ApplyStyle(tp, Style, "C1TrueDBGrid\\Styles\\Normal\\");
            // Each path ends with a backslash, so ApplyStyle can append leaf names such as "Font"
            // or "Borders\\Left" to it.
            ApplyStyle(tp, EditorStyle, "C1TrueDBGrid\\Styles\\Editor\\");
            ApplyStyle(tp, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
            ApplyStyle(tp, FilterBarStyle, "C1TrueDBGrid\\Styles\\FilterBar\\");
            ApplyStyle(tp, FilterWatermarkStyle, "C1TrueDBGrid\\Styles\\FilterWatermark\\");
            ApplyStyle(tp, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
            ApplyStyle(tp, GroupStyle, "C1TrueDBGrid\\Styles\\Group\\");
            ApplyStyle(tp, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
            ApplyStyle(tp, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
            ApplyStyle(tp, InactiveStyle, "C1TrueDBGrid\\Styles\\Inactive\\");
            ApplyStyle(tp, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
            ApplyStyle(tp, RecordSelectorStyle, "C1TrueDBGrid\\Styles\\RecordSelector\\");
            ApplyStyle(tp, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
            ApplyStyle(tp, RowSelectorStyle, "C1TrueDBGrid\\Styles\\RowSelector\\");
            ApplyStyle(tp, ColumnSelectorStyle, "C1TrueDBGrid\\Styles\\ColumnSelector\\");
            ApplyStyle(tp, HeadingHotStyle, "C1TrueDBGrid\\Styles\\HeadingHot\\");
        }
        #endregion

        // to ensure that styles get set up in proper sequence: from top to bottom.
        internal static void ApplyStyle(C1ThemeProxy tp, Style style, string path)
        {
            // Reset comes first, so values from an earlier theme do not survive. Most later
            // settings apply only when their key exists, leaving the reset value otherwise.
            // ApplyStyle is internal static and needs only the proxy, the style and the key
            // prefix.
            style.Reset();

            // The background brush is built from the "Background" key with no fallback, and its
            // concrete type decides which style colors are set.
            ThemeBrushBase backBrush = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);
            // A solid brush gives a plain BackColor with no gradient.
            if (backBrush is ThemeSolidBrush)
            {
                style.BackColor = ((ThemeSolidBrush)backBrush).Color;
                style.GradientMode = GradientModeEnum.None;
            }
            else if (backBrush is ThemeTwoColorLinearBrush)
            {
                ThemeTwoColorLinearBrush b = (ThemeTwoColorLinearBrush)backBrush;
                // A two-color linear brush becomes a gradient from StartColor to EndColor, its
                // angle mapped onto the grid's gradient modes.
                style.GammaCorrection = b.GammaCorrection;
                style.GradientMode = AngleToGradientMode(b.Angle);
                style.BackColor = b.StartColor;
                style.BackColor2 = b.EndColor;
            }
            else if (backBrush is ThemeMultiColorLinearBrush)
            {
                ThemeMultiColorLinearBrush b = (ThemeMultiColorLinearBrush)backBrush;
                style.GammaCorrection = b.GammaCorrection;
                style.GradientMode = AngleToGradientMode(b.Angle);
                // Only the first and last interpolation colors are kept. For example, stops red,
                // white, blue give BackColor red and BackColor2 blue; white is dropped.
                style.BackColor = b.InterpolationColors.Colors[0];
                style.BackColor2 = b.InterpolationColors.Colors[b.InterpolationColors.Colors.Length - 1];
            }
            else if (backBrush is ThemeTwoColorRadialBrush)
            {
                ThemeTwoColorRadialBrush b = (ThemeTwoColorRadialBrush)backBrush;
                // Radial gradients cannot be shown by the style, so only the center color is used,
                // without a gradient.
                style.GradientMode = GradientModeEnum.None;
                style.BackColor = b.CenterColor;
            }
            else if (backBrush is ThemeMultiColorRadialBrush)
            {
                ThemeMultiColorRadialBrush b = (ThemeMultiColorRadialBrush)backBrush;
                style.GradientMode = GradientModeEnum.None;
                // For a multi-color radial brush the first interpolation color becomes the plain
                // background.
                style.BackColor = b.InterpolationColors.Colors[0];
            }
            else
            {
                // Any other result, including no brush, gives a white background with no gradient.
                style.GradientMode = GradientModeEnum.None;
                style.BackColor = Color.White;
            }

            // Older theme formats keep the image and its scaling under "Background"; newer ones
            // use "BackImage" and "Background\\BackImageDrawMode".
            if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
            {
                // care old-style backgrounds (not brushes)
                if (tp.HasValue(path + "Background\\BackgroundImage"))
                    style.BackgroundImage = tp.GetImage(path + "Background\\BackgroundImage");
                
                // care old background scaling properties
                if (tp.HasValue(path + "Background\\BackImageScaling"))
                {
                    // The scaling value is read as its raw name. "Scale" and any unrecognized name
                    // both map to Center.
                    switch (tp.GetEnum(path + "Background\\BackImageScaling", (string)null))
                    {
                        case "Scale":
                            style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
                            break;
                        case "Stretch":
                            style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Stretch;
                            break;
                        case "Tile":
                            style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Tile;
                            break;
                        case "Fill":
                            style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Fill;
                            break;
                        default:
                            style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
                            break;
                    }
                }
            }
            else
            {
                // care new background picture
                if (tp.HasValue(path + "BackImage"))
                {
                    style.BackgroundImage = tp.GetImage(path + "BackImage");
                }
                if (tp.HasValue(path + "Background\\BackImageDrawMode"))
                {
                    // Newer formats store the draw mode directly as the grid's enum, with Center
                    // as the fallback.
                    style.BackgroundPictureDrawMode =
                        tp.GetEnum(path + "Background\\BackImageDrawMode", BackgroundPictureDrawModeEnum.Center);
                }
            }

            // BorderType is always assigned, None when the key is absent, while color and widths
            // change only when present.
            style.Borders.BorderType = tp.GetEnum(path + "Borders\\BorderType", BorderTypeEnum.None);
            if (tp.HasValue(path + "Borders\\Color")) style.Borders.Color = tp.GetColor(path + "Borders\\Color");
            if (tp.HasValue(path + "Borders\\Left")) style.Borders.Left = tp.GetInt(path + "Borders\\Left");
            if (tp.HasValue(path + "Borders\\Top")) style.Borders.Top = tp.GetInt(path + "Borders\\Top");
            if (tp.HasValue(path + "Borders\\Right")) style.Borders.Right = tp.GetInt(path + "Borders\\Right");
            if (tp.HasValue(path + "Borders\\Bottom")) style.Borders.Bottom = tp.GetInt(path + "Borders\\Bottom");

            // From here on each property changes only if its key exists, so a missing key leaves
            // the value left by Reset.
            if (tp.HasValue(path + "Font")) style.Font = tp.GetFont(path + "Font");
            if (tp.HasValue(path + "ForeColor")) style.ForeColor = tp.GetColor(path + "ForeColor");

            if (tp.HasValue(path + "ForegroundImage"))
                style.ForegroundImage = tp.GetImage(path + "ForegroundImage");
            if (tp.HasValue(path + "ForegroundPicturePosition"))
                style.ForeGroundPicturePosition = tp.GetEnum(path + "ForegroundPicturePosition", ForeGroundPicturePositionEnum.LeftOfText);

            if (tp.HasValue(path + "HorizontalAlignment"))
                style.HorizontalAlignment =
                    tp.GetEnum(path + "HorizontalAlignment", AlignHorzEnum.General);
            if (tp.HasValue(path + "VerticalAlignment"))
                style.VerticalAlignment =
                    tp.GetEnum(path + "VerticalAlignment", AlignVertEnum.Top);

            // Negative padding is clamped to zero; a theme value of -3 gives 0, while 4 stays 4.
            if (tp.HasValue(path + "Padding\\Left")) style.Padding.Left = Math.Max(0, tp.GetInt(path + "Padding\\Left"));
            if (tp.HasValue(path + "Padding\\Top")) style.Padding.Top = Math.Max(0, tp.GetInt(path + "Padding\\Top"));
            if (tp.HasValue(path + "Padding\\Right")) style.Padding.Right = Math.Max(0, tp.GetInt(path + "Padding\\Right"));
            if (tp.HasValue(path + "Padding\\Bottom")) style.Padding.Bottom = Math.Max(0, tp.GetInt(path + "Padding\\Bottom"));

            if (tp.HasValue(path + "Trimming"))
                style.Trimming = tp.GetEnum(path + "Trimming", StringTrimming.None);

            // Both wrap keys are honored; when a theme has both, "Wrap" wins because it is applied
            // after "WrapText".
            if (tp.HasValue(path + "WrapText"))
                style.Wrap = tp.GetBool(path + "WrapText") ? TextWrapping.Wrap : TextWrapping.NoWrap;
            if (tp.HasValue(path + "Wrap"))
                style.Wrap = tp.GetEnum(path + "Wrap", TextWrapping.NoWrap);
        }

        /// <summary>
        /// Converts a brush angle to the theme library's gradient mode, then to the grid's enum.
        /// DiagonalDown becomes ForwardDiagonal, DiagonalUp becomes BackwardDiagonal, and anything
        /// unmapped becomes None.
        /// </summary>
        private static GradientModeEnum AngleToGradientMode(float angle)
        {
            switch (Utils.AngleToGradientMode(angle))
            {
                case GradientMode.DiagonalDown: return GradientModeEnum.ForwardDiagonal;
                case GradientMode.DiagonalUp: return GradientModeEnum.BackwardDiagonal;
                case GradientMode.Horizontal: return GradientModeEnum.Horizontal;
                case GradientMode.Vertical: return GradientModeEnum.Vertical;
                default: return GradientModeEnum.None;
            }
        }

        private void SetDefaultBackColor()
        {
            BackColor = Color.FromArgb(240, 240, 240);
        }

        #endregion

        #region ObjectModel -> Private

        #region Properties -> IC1ThemeControl

        /// <summary>
        /// Set by ThemeChanged; null whenever no theme is applied.
        /// </summary>
        internal C1ThemeProxy ThemeProxy { get; set; }

        /// <summary>
        /// Within this code only ThemeChanged assigns it, holding the raw theme object, or null
        /// after a theme is cleared.
        /// </summary>
        internal object Theme { get; private set; }

        #endregion

        #region _ -> Expressions
        // TFS 93080 performance optimized
        private void CheckGridExpressions()
        {
            // check whether we need to create an expression column 
            if (IsExpressionSupported(ExpressionType.Grid) == false)
            {
                // Without grid expression support, the display columns of every split are scanned.
                // The first column with AllowExpressionEditing attaches the editor, updates
                // expressions and stops the scan; if none qualifies, nothing is attached.
                foreach (Split sp in Splits)
                {
                    foreach (C1DisplayColumn dc in sp.DisplayColumns)
                    {
                        if (dc.AllowExpressionEditing)
                        {
                            AttachExpressionEditor(ExpressionType.Grid);
                            UpdateExpressions(ExpressionType.Grid);
                            return;
                        }
                    }
                }
                return;
            }
            // With support already in place, the grid expressions are just refreshed.
            UpdateExpressions(ExpressionType.Grid);                        
        }

        private void CheckFooterExpressions()
        {
            // check whether we need to create an expressions column
            if (IsExpressionSupported(ExpressionType.Footer) == false)
            {
                // The footer check works the same way over the data columns: the first one with a
                // non-empty FooterExpression attaches the footer editor.
                foreach (C1DataColumn dc in Columns)
                {
                    if (!string.IsNullOrEmpty(dc.FooterExpression))
                    {
                        AttachExpressionEditor(ExpressionType.Footer);
                        UpdateExpressions(ExpressionType.Footer);
                        return;
                    }
                }
                return;
            }
            UpdateExpressions(ExpressionType.Footer);                        
        }

        /// <summary>
        /// Grid expressions are checked before footer expressions.
        /// </summary>
        internal override void CheckExpressions()
        {
            CheckGridExpressions();
            CheckFooterExpressions();
        }

        internal override object FooterItemContext
        {
            get
            {
                // A new one-row table is built on each read. Columns are added by ColumnName alone
                // and are therefore string-typed; a duplicate column name makes the Add call throw
                // DuplicateNameException.
                System.Data.DataTable table = new System.Data.DataTable();
                foreach (C1DataColumn column in Columns)
                {
                    table.Columns.Add(column.ColumnName);
                }
                table.Rows.Add(table.NewRow());
                foreach (C1DataColumn column in Columns)
                {
                    // FooterValue is preferred and FooterText is used only when it is null; a
                    // column with FooterValue 42 and FooterText "Total" contributes 42.
                    table.Rows[0][column.ColumnName] = column.FooterValue != null ? column.FooterValue : column.FooterText;
                }
                return table.Rows[0];
            }
        }

        internal override void OnDataColumnExpressionChanged(object sender, DataColumnEventArgs e)
        {
            base.OnDataColumnExpressionChanged(sender, e);
            C1DataColumn col = (C1DataColumn)sender;
            // A changed grid expression is pushed to the editor for that single column, not for
            // all columns.
            UpdateExpression(col, ExpressionType.Grid);            
        }

        // TFS #106657 Footer expression change is not remembered
        internal override void OnDataColumnFooterExpressionChanged(object sender, DataColumnEventArgs e)
        {
            base.OnDataColumnFooterExpressionChanged(sender, e);
            C1DataColumn col = (C1DataColumn)sender;
            // A non-empty footer expression is registered and evaluated at once, so the footer
            // shows its value straight away; a null or empty one removes that column's footer
            // editor entry.
            if (!string.IsNullOrEmpty(col.FooterExpression))
            {
                UpdateExpression(col, ExpressionType.Footer);
                EvaluateFooter(col);
            }
            else
            {
                RemoveExpressionEditor(col.ColumnName, ExpressionType.Footer);
            }
        }

        internal override void OpenExpressionEditorForm(C1DataColumn col)
        {
            // Nothing happens unless grid expressions are supported and the editor object exposes
            // a public OpenExpressionEditorForm method.
            if (IsExpressionSupported(ExpressionType.Grid))
            {
                System.Reflection.MethodInfo methodInfo = ExpressionEditors.GetType().GetMethod("OpenExpressionEditorForm");
                if (methodInfo != null)
                {
                    C1DataColumn proxy = col;
                    string colName = proxy.ColumnName;
                    // An invalid column name makes the method end in an ExpressionException
                    // instead of opening the form.
                    if (IsValidColumnName(colName))
                    {
                        // Unbound columns have an empty DataField. Those not yet present in
                        // UnboundCalcData are registered before the form opens, so the editor
                        // knows the column.
                        if (col.DataField.Length == 0) // unbound columns only.TFS #80059
                        {
                            if (UnboundCalcData == null || !UnboundCalcData.Columns.Contains(colName))
                            {
                                UpdateExpression(proxy, ExpressionType.Grid); // TFS #80095
                            }
                        }
                        string header = string.Format("Edit Expression of the {0} column", colName);
                        Point location = new Point(Cursor.Position.X, Cursor.Position.Y);
                        // The editor is called with the column name, the title, false and the
                        // current cursor position, and its result is cast to string.
                        string exp = (string)methodInfo.Invoke(ExpressionEditors, new object[] { colName, header, false, location});
                        // A null result, which may come from a cancelled dialog, clears the
                        // expression to an empty string.
                        col.Expression = (exp != null) ? exp : "";
                        return;
                    }
                    throw new ExpressionException(Strings.NameOfExpressionColumnCannotBeEmpty); ;
                }                
            }
        }

        /// <summary>
        /// Passes the theme on only when grid expressions are supported and the editor type has a
        /// public ThemeChanged method; otherwise it does nothing.
        /// </summary>
        private void ExpressionEditorThemeChanged(object theme)
        {
            // theme support
            if (IsExpressionSupported(ExpressionType.Grid))
            {
                System.Reflection.MethodInfo methodInfo = ExpressionEditors.GetType().GetMethod("ThemeChanged");
                if (methodInfo != null)
                {
                    methodInfo.Invoke(ExpressionEditors, new object[] { theme });
                }
            }
        }

        #endregion
        #endregion
    }
}
#pragma warning restore 618
