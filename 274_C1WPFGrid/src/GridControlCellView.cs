/*
 * Draws one grid cell as a border and forwards the pointer entering and leaving it to the owning
 * grid control. The attributed fields back dependency properties, and their change callbacks all
 * redraw the cell. The background paints the selection brush once per selection count, then the
 * mouse-over brush on top. A cell's location comes from the CellHolder assigned to Holder, which
 * is cleared again in FinalizeModel. GridCellViewStyleEx reads and writes the selection brush
 * through a Style.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using C1.WPF.Core;
using C1.CodeGeneration;
using System.ComponentModel;

namespace C1.WPF.Grid
{
    [C1Control(CheckLicense = false)]
    public partial class GridControlCellView : C1Border
    {
        #region properties

        [C1DependencyProperty(OnChanged = nameof(OnSelectedBrushChanged))]
        private Brush _selectedBrush;

        [C1DependencyProperty()]
        private Brush _mouseOverBrush;

        [C1DependencyProperty(OnChanged = nameof(OnIsMouseOverChanged))]
        private bool _isMouseOver;

        /// <summary>
        /// Getter of IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // A cell counts as selected when at least one selection covers it, so a count of 2
                // still reads as true.
                return SelectedTimes > 0;
            }
            set
            {
                // Setting true stores exactly 1 and false stores 0, so a count of 3 collapses to 1
                // or 0.
                SelectedTimes = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Number of selections covering this cell; the background adds one layer of SelectedBrush
        /// per unit.
        /// </summary>
        [C1DependencyProperty(OnChanged = nameof(OnSelectedTimesChanged))]
        private int _selectedTimes;
        #endregion properties
        #region public method

        /// <summary>
        /// Gets the range of this cell in Grid.
        /// </summary>
        public GridControlRange Range
        {
            // The range is the holder's extended range, so it needs Holder to be assigned.
            get { return Holder.ExtendedRange; }
        }

        /// <summary>
        /// Gets the cell holder holding this cell
        /// </summary>
        internal GridControlPanel.CellHolder Holder { get; set; }

        /// <summary>
        /// Gets the ReadOnly content of this Cell.
        /// </summary>
        public FrameworkElement ReadOnlyContent
        {
            get { return Holder?.Content; }
        }
        #endregion public method

        #region events
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            OnInternalPointerEntered(new GaldaZoEventArgs(this, e));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            OnInternalPointerExited(new GaldaZoEventArgs(this, e));
        }

        private void OnInternalPointerEntered(GaldaZoEventArgs e)
        {
            // Finds the nearest C1GridControl ancestor; if the cell isn't inside one, the event is
            // dropped.
            var parent = this.GetParents(true, false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (parent != null)
            {
                parent.Adapter.OnCellPointerEntered(new GridControlInputEventArgs(false, this.Range, e));
            }
        }

        private void OnInternalPointerExited(GaldaZoEventArgs e)
        {
            var parent = this.GetParents(true, false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (parent != null)
            {
                parent.Adapter.OnCellPointerExited(new GridControlInputEventArgs(false, this.Range, e));
            }
        }
        #endregion events
        #region protected methods

        protected override void OnBorderThicknessChanged()
        {
            base.OnBorderThicknessChanged();
            // Sums all four sides, e.g. thicknesses 1, 2, 1, 2 give 6, so cells with heavier
            // borders get a higher z-index than thin ones.
            double total = BorderThickness.Left + BorderThickness.Top +
                BorderThickness.Right + BorderThickness.Bottom;
            this.SetZIndex((float)total);
        }

        protected override void OnRenderBackground(DrawingContext drawingContext, Rect backgroundArea)
        {
            base.OnRenderBackground(drawingContext, backgroundArea);
            // Each pass draws over the same area, so with a partly transparent brush a count of 2
            // looks darker than 1.
            for (int i = 0; i < this.SelectedTimes; i++)
            {
                drawingContext.DrawRectangle(this.SelectedBrush, null, backgroundArea);
            }
            // Drawn after the selection layers so hover stays visible on selected cells.
            if (this.IsMouseOver)
            {
                drawingContext.DrawRectangle(this.MouseOverBrush, null, backgroundArea);
            }
        }
        #endregion protected methods
        #region private methods

        private bool IsUIInitialized { get; set; } = false;

        private void InitializeModel()
        {
            BorderAlignment = BorderAlignment.Center;
            // Layout rounding is enabled only at a screen density of exactly 1.
            UseLayoutRounding = DeviceEx.ForContext(this).ScreenDensity == 1d;
        }

        private void FinalizeModel()
        {
            // Releases the holder; after this Range can no longer be resolved, while
            // ReadOnlyContent returns null.
            Holder = null;
        }

        private void OnSelectedBrushChanged()
        {
            this.InvalidateDrawing();
        }

        private void OnIsMouseOverChanged()
        {
            this.InvalidateDrawing();
        }

        private void OnSelectedTimesChanged()
        {
            this.InvalidateDrawing();
        }
        #endregion private methods
    }

    /// <summary>
    /// Lets a Style carry the selection brush as a setter on SelectedBrushProperty; the getter
    /// returns null when the stored value isn't a Brush.
    /// </summary>
    internal static class GridCellViewStyleEx
    {
        /// <summary>
        /// Getter of Selection Background
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public static Brush GetSelectedBackground(this Style style)
        {
            return style.GetValue(GridControlCellView.SelectedBrushProperty) as Brush;
        }

        /// <summary>
        /// Setter of Selection Background
        /// </summary>
        /// <param name="style"></param>
        /// <param name="brush"></param>
        public static void SetSelectedBackground(this Style style, Brush brush)
        {
            style.AddSetter(GridControlCellView.SelectedBrushProperty, brush, true);
        }
    }
}
