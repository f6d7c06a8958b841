/*
 * Applies a C1 theme to the RenvaLin control or removes it. ThemeChanged wraps a non-null theme in
 * C1ThemeProxy and reads its "RenvaLin\\VisualStyle" key. A named style is applied through
 * ResetTheme. Custom goes through UpdateTheme, which sets each color, font, progress-line value
 * and bar style from keys under "RenvaLin\\", resetting whatever a key leaves out, and then the
 * scroll bars are styled. A null theme resets everything to Office2010Blue. _themedFont records
 * the font a theme assigned, so ResetThemedFont can undo it only while the control still uses it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.MisaVia;
using C1.Win.RenvaLin.Localization;
using C1.Win.C1Themes.Shared;
using System.Runtime.CompilerServices;

namespace C1.Win.RenvaLin {
    /// <summary>
    /// Represents the GanttView control, which provides a graphical diagram of schedule 
    /// that helps in project management tasks.
    /// </summary>
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
    {
        /// <summary>
        /// True after a non-null theme has been applied; a null theme clears it.
        /// </summary>
        internal bool ThemeApplied
        {
            get { return _themeApplied; }
        }

        /// <summary>
        /// Applies the specified theme to the control, or restores the default look when the theme is null.
        /// </summary>
        /// <param name="newTheme">The theme to apply.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // This branch calls neither BeginUpdate nor EndUpdate, so the early return leaves
            // nothing unbalanced.
            if (newTheme == null)
            {
                // Clears themed values and falls back to the Office2010Blue visual style; the
                // scroll bars of both panes are reset separately.
                ResetTheme(C1.Win.RenvaLin.VisualStyle.Office2010Blue);
                if (_grid.ThemeScrollBars != null) _grid.ThemeScrollBars.ResetScrollBarsStyle();
                if (_chart.ThemeScrollBars != null) _chart.ThemeScrollBars.ResetScrollBarsStyle();
                _themeApplied = false;
                return;
            }

            _themeApplied = true;
            // Paired with EndUpdate at the end of the method, so every property change below
            // happens inside one update bracket.
            BeginUpdate(true);
            C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy = new C1.Win.C1Themes.Shared.C1ThemeProxy(newTheme);
            // A theme without this key yields Custom and is therefore applied property by property
            // through UpdateTheme.
            VisualStyle vs = themeProxy.GetEnum<VisualStyle>("RenvaLin\\VisualStyle", C1.Win.RenvaLin.VisualStyle.Custom);
            // A named style only resets the explicit properties and sets VisualStyle; the scroll
            // bars are not restyled in this branch.
            if (vs != C1.Win.RenvaLin.VisualStyle.Custom)
            {
                ResetTheme(vs);
            }
            else
            {
                UpdateTheme(themeProxy);
                // Scroll-bar styling is read from the shared "BaseThemeProperties\\ScrollBars"
                // path and is applied only in the Custom branch.
                if (_grid.ThemeScrollBars != null) _grid.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars", false, true);
                if (_chart.ThemeScrollBars != null) _chart.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars", false, true);
            }
            EndUpdate();
        }

        /// <summary>
        /// Font is reset only if it still equals the font the theme assigned. If the user changed
        /// Font after the theme was applied, that font is kept and the theme record is just
        /// dropped. Font equality compares font attributes, not references.
        /// </summary>
        void ResetThemedFont()
        {
            if (object.Equals(Font, _themedFont))
            {
                _themedFont = null;
                ResetFont();
            }
            else _themedFont = null;
        }

        /// <summary>
        /// Returns every theme-controlled property to its default before the visual style is set.
        /// The progress-line values match the fallbacks UpdateTheme uses when a theme omits them.
        /// </summary>
        void ResetTheme(VisualStyle vs)
        {
            ResetBackColor();
            this.ResetForeColor();
            ResetToolbarBackColor();
            ResetSplitterColor();
            ResetEmptyAreaBackColor();
            ResetThemedFont();
            ResetCellBorderColor();
            ResetGridForeColor();
            FixedFont = null;
            GroupFont = null;
            SummaryFont = null;
            ResetGroupBackColor();
            ResetFixedBackColor();
            ResetFixedCellBorderColor();
            ResetFixedForeColor();
            ResetHighlightBackColor();
            ResetHighlightForeColor();
            BarTextFont = null;
            ResetBarTextForeColor();
            ResetMarqueeColor();
            ResetNonworkingTimeColor();
            ResetStartFinishLineColor();
            ResetTodayLineColor();

            // Solid, antialiased and point shape 4 are the same fallbacks UpdateTheme passes to
            // the proxy.
            ProgressLine line = this.ProgressLine;
            line.LineStyle = ProgressLineStyle.Solid;
            line.UseAntialiasing = true;
            line.ResetLineColor();
            line.PointShape = 4;
            line.ResetPointColor();

            Preset.FillStyleSet();
            this.VisualStyle = vs;
        }

        /// <summary>
        /// Each property is either set from the theme or reset. Values from a previously applied
        /// theme therefore never carry over into this one. All keys are paths under
        /// "RenvaLin\\".
        /// </summary>
        void UpdateTheme(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy)
        {
            string commonRoot = "RenvaLin\\Common\\";
            string gridRoot = "RenvaLin\\GridView\\";
            string chartRoot = "RenvaLin\\ChartView\\";
            string pointsRoot = "RenvaLin\\ProgressLine\\";
            string barsRoot = "RenvaLin\\BarStyles\\";

            // Sets the ambient style to Custom directly before the individual properties are
            // written, unlike ResetTheme, which assigns the VisualStyle property.
            if (VisualStyle != C1.Win.RenvaLin.VisualStyle.Custom) _ambVisualStyle.SetValue(C1.Win.RenvaLin.VisualStyle.Custom);

            #region Common

            // Color.Empty is the "key not present" fallback: a missing color resets the property
            // instead of keeping an earlier theme's value.
            Color c = themeProxy.GetColor(commonRoot + "BackColor", Color.Empty);
            if (!c.IsEmpty) this.BackColor = c;
            else this.ResetBackColor();
            c = themeProxy.GetColor(commonRoot + "ForeColor", Color.Empty);
            if (!c.IsEmpty) this.ForeColor = c;
            else this.ResetForeColor();
            c = themeProxy.GetColor(commonRoot + "ToolbarBackColor", Color.Empty);
            if (!c.IsEmpty) this.ToolbarBackColor = c;
            else ResetToolbarBackColor();
            c = themeProxy.GetColor(commonRoot + "SplitterColor", Color.Empty);
            // The alpha channel is forced to 255, so a theme splitter color with alpha 128 is
            // still drawn fully opaque.
            if (!c.IsEmpty) this.SplitterColor = Color.FromArgb(255, c);
            else ResetSplitterColor();
            c = themeProxy.GetColor(commonRoot + "EmptyAreaBackColor", Color.Empty);
            if (!c.IsEmpty) this.EmptyAreaBackColor = c;
            else ResetEmptyAreaBackColor();

            #endregion  // Common

            #region Grid

            string fn = gridRoot + "GridFont";
            if (themeProxy.HasValue(fn))
            {
                // The same font object is stored in _themedFont so that ResetThemedFont can later
                // recognize it as theme-assigned.
                this.Font = _themedFont = themeProxy.GetFont(fn);
            }
            else ResetThemedFont();
            c = themeProxy.GetColor(gridRoot + "CellBorderColor", Color.Empty);
            if (!c.IsEmpty) this.CellBorderColor = c;
            else ResetCellBorderColor();
            c = themeProxy.GetColor(gridRoot + "GridForeColor", Color.Empty);
            if (!c.IsEmpty) this.GridForeColor = c;
            else ResetGridForeColor();

            // Fonts are checked with HasValue, because GetFont has no fallback argument; when the
            // key is missing they are cleared to null, as in ResetTheme.
            fn = gridRoot + "FixedFont";
            if (themeProxy.HasValue(fn))
            {
                this.FixedFont = themeProxy.GetFont(fn);
            }
            else this.FixedFont = null;
            c = themeProxy.GetColor(gridRoot + "FixedBackColor", Color.Empty);
            if (!c.IsEmpty) this.FixedBackColor = c;
            else ResetFixedBackColor();
            c = themeProxy.GetColor(gridRoot + "FixedCellBorderColor", Color.Empty);
            if (!c.IsEmpty) this.FixedCellBorderColor = c;
            else ResetFixedCellBorderColor();
            c = themeProxy.GetColor(gridRoot + "FixedForeColor", Color.Empty);
            if (!c.IsEmpty) this.FixedForeColor = c;
            else ResetFixedForeColor();

            c = themeProxy.GetColor(gridRoot + "HighlightBackColor", Color.Empty);
            if (!c.IsEmpty) this.HighlightBackColor = c;
            else ResetHighlightBackColor();
            c = themeProxy.GetColor(gridRoot + "HighlightForeColor", Color.Empty);
            if (!c.IsEmpty) this.HighlightForeColor = c;
            else ResetHighlightForeColor();

            fn = gridRoot + "GroupFont";
            if (themeProxy.HasValue(fn))
            {
                this.GroupFont = themeProxy.GetFont(fn);
            }
            else GroupFont = null;

            fn = gridRoot + "SummaryFont";
            if (themeProxy.HasValue(fn))
            {
                this.SummaryFont = themeProxy.GetFont(fn);
            }
            else SummaryFont = null;

            c = themeProxy.GetColor(gridRoot + "GroupBackColor", Color.Empty);
            if (!c.IsEmpty) this.GroupBackColor = c;
            else ResetGroupBackColor();

            #endregion  // Grid

            #region Chart

            fn = chartRoot + "BarTextFont";
            if (themeProxy.HasValue(fn))
            {
                this.BarTextFont = themeProxy.GetFont(fn);
            }
            else BarTextFont = null;

            c = themeProxy.GetColor(chartRoot + "BarTextForeColor", Color.Empty);
            if (!c.IsEmpty) this.BarTextForeColor = c;
            else ResetBarTextForeColor();
            c = themeProxy.GetColor(chartRoot + "MarqueeColor", Color.Empty);
            if (!c.IsEmpty) this.MarqueeColor = c;
            else ResetMarqueeColor();
            c = themeProxy.GetColor(chartRoot + "NonworkingTimeColor", Color.Empty);
            if (!c.IsEmpty) this.NonworkingTimeColor = c;
            else ResetNonworkingTimeColor();
            c = themeProxy.GetColor(chartRoot + "StartFinishLineColor", Color.Empty);
            if (!c.IsEmpty) this.StartFinishLineColor = c;
            else ResetStartFinishLineColor();
            c = themeProxy.GetColor(chartRoot + "TodayLineColor", Color.Empty);
            if (!c.IsEmpty) this.TodayLineColor = c;
            else ResetTodayLineColor();

            #endregion  // Chart

            #region Progress line

            // Unlike the common and grid colors, the progress line is never reset. A missing key
            // takes the fallback given here: Solid, antialiased, red line and points, and shape 4.
            ProgressLine line = this.ProgressLine;
            line.LineStyle = themeProxy.GetEnum<ProgressLineStyle>(pointsRoot + "LineStyle", ProgressLineStyle.Solid);
            line.UseAntialiasing = themeProxy.GetBool(pointsRoot + "UseAntialiasing", true);
            line.LineColor = themeProxy.GetColor(pointsRoot + "LineColor", Color.Red);
            line.PointShape = themeProxy.GetInt(pointsRoot + "PointShape", 4);
            line.PointColor = themeProxy.GetColor(pointsRoot + "PointColor", Color.Red);

            #endregion  // Progress line

            #region Bar styles

            // task
            UpdateBarStyle(BarType.AutoTask, themeProxy, barsRoot + "AutoTask\\");
            // Each bar type reads its own sub-path; for example, Milestone reads keys under
            // "RenvaLin\\BarStyles\\Milestone\\".
            UpdateBarStyle(BarType.ManualTask, themeProxy, barsRoot + "ManualTask\\");
            UpdateBarStyle(BarType.GroupTask, themeProxy, barsRoot + "GroupTask\\");
            UpdateBarStyle(BarType.SummaryTask, themeProxy, barsRoot + "SummaryTask\\");
            UpdateBarStyle(BarType.ProjectSummary, themeProxy, barsRoot + "ProjectSummary\\");
            UpdateBarStyle(BarType.Milestone, themeProxy, barsRoot + "Milestone\\");
            UpdateBarStyle(BarType.Deadline, themeProxy, barsRoot + "Deadline\\");
            UpdateBarStyle(BarType.DurationOnly, themeProxy, barsRoot + "DurationOnly\\");
            UpdateBarStyle(BarType.InactiveDurationOnly, themeProxy, barsRoot + "InactiveDurationOnly\\");
            UpdateBarStyle(BarType.DurationOnlyMilestone, themeProxy, barsRoot + "DurationOnlyMilestone\\");
            UpdateBarStyle(BarType.StartOnly, themeProxy, barsRoot + "StartOnly\\");
            UpdateBarStyle(BarType.FinishOnly, themeProxy, barsRoot + "FinishOnly\\");
            UpdateBarStyle(BarType.Progress, themeProxy, barsRoot + "Progress\\");
            UpdateBarStyle(BarType.SummaryProgress, themeProxy, barsRoot + "SummaryProgress\\");

            UpdateBarStyle(BarType.InactiveTask, themeProxy, barsRoot + "InactiveTask\\");
            UpdateBarStyle(BarType.InactiveSummary, themeProxy, barsRoot + "InactiveSummary\\");
            UpdateBarStyle(BarType.InactiveMilestone, themeProxy, barsRoot + "InactiveMilestone\\");
            UpdateBarStyle(BarType.InactiveDurationOnly, themeProxy, barsRoot + "InactiveDurationOnly\\");


            #endregion // Bar styles

        }

        /// <summary>
        /// Overwrites every field of the bar style. A key missing from the theme takes the fallback
        /// given here (no shape, Gradient pattern, black, shape 0, TaskProperty.None), so a partial
        /// theme does not keep any earlier values.
        /// </summary>
        void UpdateBarStyle(BarType barType, C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, string path)
        {
            BarStyle bs = GetBarStyle(barType);
            bs.BarShape = themeProxy.GetEnum<BarShape>(path + "BarShape", BarShape.None);
            bs.BarPattern = themeProxy.GetEnum<HatchPattern>(path + "BarPattern", HatchPattern.Gradient);
            bs.BarColor = themeProxy.GetColor(path + "BarColor", Color.Black);
            bs.StartShape = themeProxy.GetInt(path + "StartShape", 0);
            bs.StartPattern = themeProxy.GetEnum<HatchPattern>(path + "StartPattern", HatchPattern.Gradient);
            bs.StartColor = themeProxy.GetColor(path + "StartColor", Color.Black);
            bs.EndShape = themeProxy.GetInt(path + "EndShape", 0);
            bs.EndPattern = themeProxy.GetEnum<HatchPattern>(path + "EndPattern", HatchPattern.Gradient);
            bs.EndColor = themeProxy.GetColor(path + "EndColor", Color.Black);

            // Each text slot stores the negated numeric value of the TaskProperty read from the
            // theme; for example, a property with value 3 is stored as -3.
            bs.LeftText1_ID = - (int)themeProxy.GetEnum<TaskProperty>(path + "LeftText1", TaskProperty.None);
            bs.LeftText2_ID = - (int)themeProxy.GetEnum<TaskProperty>(path + "LeftText2", TaskProperty.None);
            bs.RightText1_ID= - (int)themeProxy.GetEnum<TaskProperty>(path + "RightText1", TaskProperty.None);
            bs.RightText2_ID= - (int)themeProxy.GetEnum<TaskProperty>(path + "RightText2", TaskProperty.None);
            bs.TopText1_ID = - (int)themeProxy.GetEnum<TaskProperty>(path + "TopText1", TaskProperty.None);
            bs.TopText2_ID = - (int)themeProxy.GetEnum<TaskProperty>(path + "TopText2", TaskProperty.None);
            bs.BottomText1_ID= - (int)themeProxy.GetEnum<TaskProperty>(path + "BottomText1", TaskProperty.None);
            bs.BottomText2_ID= - (int)themeProxy.GetEnum<TaskProperty>(path + "BottomText2", TaskProperty.None);
            bs.CenterText1_ID=- (int)themeProxy.GetEnum<TaskProperty>(path + "CenterText1", TaskProperty.None);
            bs.CenterText2_ID=- (int)themeProxy.GetEnum<TaskProperty>(path + "CenterText2", TaskProperty.None);
        }

        private delegate void OnMouseDelegate(MouseEventArgs e);
    }
}
