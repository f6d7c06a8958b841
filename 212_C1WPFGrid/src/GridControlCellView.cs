using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.WPF;
using C1.WPF.Grid;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a view of a cell in a <see cref="C1GridControl"/>.
    /// </summary>
    [C1Control(CheckLicense = false)]
    public class GridControlCellView : C1Border, IDisposable, IComponent
    {
        #region Properties

        #region SelectedBrush Property

        /// <summary>
        /// Identifies the <see cref="SelectedBrush"/> member.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, Brush>(nameof(SelectedBrush)
            , null, null, (c, o, n) =>
            {
                c.OnSelectedBrushChanged();
            });
        /// <summary>
        /// <para>Gets or sets the brush.</para>
        /// </summary>
        [C1DependencyProperty]
        private Brush _selectedBrush;
        #endregion

        #region MouseOverBrush Property

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> member.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, Brush>(nameof(MouseOverBrush)
            , null, null, (c, o, n) =>
            {

            });
        /// <summary>
        /// <para>Gets or sets the brush.</para>
        /// </summary>
        [C1DependencyProperty]
        private Brush _mouseOverBrush;
        #endregion

        #region IsMouseOver Property

        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> member.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyPropertyEx.Register<GridControlCellView, bool>(nameof(IsMouseOver)
            , false, null, (c, o, n) =>
            {
                c.OnIsMouseOverChanged();
            });
        /// <summary>
        /// <para>Gets or sets the flag.</para>
        /// </summary>
        [C1DependencyProperty]
        private bool _isMouseOver;
        #endregion

        #region SelectedTimes Property

        /// <summary>
        /// Identifies the <see cref="SelectedTimes"/> member.
        /// </summary>
        public static readonly DependencyProperty SelectedTimesProperty =
            DependencyPropertyEx.Register<GridControlCellView, int>(nameof(SelectedTimes)
            , 0, null, (c, o, n) =>
            {
                c.OnSelectedTimesChanged();
            });
        /// <summary>
        /// <para>Gets or sets the number.</para>
        /// </summary>
        [C1DependencyProperty]
        private int _selectedTimes;
        #endregion

        #region IsSelected Property

        /// <summary>
        /// Gets or sets a value indicating whether the cell is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Any positive count means selected, so the count can be raised once per covering
                // selection without losing this flag.
                return SelectedTimes > 0;
            }
            set
            {
                // Setting true resets any larger count to exactly 1, and setting false clears
                // every overlapping selection at once.
                SelectedTimes = (value ? 1 : 0);
            }
        }
        #endregion

        #region Range

        /// <summary>
        /// Gets the cell range represented by this cell view.
        /// </summary>
        public GridControlRange Range
        {
            get
            {
                // Throws if no holder has been assigned, unlike ReadOnlyContent, which returns
                // null in that case.
                return Holder.ExtendedRange;
            }
        }
        #endregion

        #region Holder

        internal GridControlPanel.CellHolder Holder { get; set; }
        #endregion
        #region ReadOnlyContent

        /// <summary>
        /// Gets the readonly content of this cell view.
        /// The readonly content synchronized with its cell view.
        /// </summary>
        /// <remarks>
        /// <see cref="ReadOnlyContent"/> keeps the content of this cell view, once it is not been recycled.
        /// </remarks>
        public FrameworkElement ReadOnlyContent
        {
            get
            {
                // Null while the cell has no holder.
                return Holder?.Content;
            }
        }
        #endregion

        #endregion


        #region Mouse Event

        /// <summary>
        /// Occurs when the mouse cursor ventures into the cell view’s region.
        /// </summary>
        /// <param name="e">A System.Windows.Input.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The base handler runs first, then the grid is told about the cell's range.
            OnInternalPointerEntered(new GaldaZoEventArgs(this, e));
        }

        /// <summary>
        /// Occurs when the mouse cursor leaves the cell view’s region.
        /// </summary>
        /// <param name="e">A System.Windows.Input.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            OnInternalPointerExited(new GaldaZoEventArgs(this, e));
        }

        private void OnInternalPointerEntered(GaldaZoEventArgs e)
        {
            // The owning grid is found by walking the visual parents; a cell not yet inside a grid
            // finds none and raises nothing.
            var grid = this.GetParents(true,false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (grid != null)
                grid.Adapter.OnCellPointerEntered(new GridControlInputEventArgs(false, this.Range, e));
        }

        private void OnInternalPointerExited(GaldaZoEventArgs e)
        {
            // Uses the same lookup as on enter, so an exit is reported to the same grid the enter
            // was.
            var grid = this.GetParents(true,false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (grid != null)
                grid.Adapter.OnCellPointerExited(new GridControlInputEventArgs(false, this.Range, e));
        }

        #endregion


        #region Event Handlers

        #region Size Changes and Layout
        /// <inheritdoc />
        protected override void OnBorderThicknessChanged()
        {
            base.OnBorderThicknessChanged();

            // Border has higher Z-order than grid lines on top.
            double zOrder = this.BorderThickness.Left + this.BorderThickness.Top + this.BorderThickness.Right + this.BorderThickness.Bottom;
            FrameworkElement cell = this;
            // A zero-thickness border gives Z-index 0.
            ViewEx.SetZIndex(cell, (float)zOrder);
        }
        protected override void OnRenderBackground(DrawingContext drawingContext, Rect backgroundArea)
        {
            base.OnRenderBackground(drawingContext, backgroundArea);

            // One translucent pass per overlapping selection, so a cell inside two selected ranges
            // paints darker than one inside a single range; zero or a negative count paints
            // nothing.
            for (int i = 0; i < SelectedTimes; i++)
            {
                // The brush is drawn in full each pass, so an opaque brush hides any difference
                // between one and several selections.
                drawingContext.DrawRectangle(SelectedBrush, null, backgroundArea);
            }
            // Hover is painted after the selection passes so it always lies on top of them.
            if (IsMouseOver)
            {
                drawingContext.DrawRectangle(MouseOverBrush, null, backgroundArea);
            }
        }
        #endregion Size Changes and Layout

        #endregion Event Handlers

        #region Implementation

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        static GridControlCellView()
        {
            // Tells WPF to look up this type's own default style rather than the base border's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GridControlCellView), new FrameworkPropertyMetadata(typeof(GridControlCellView)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlCellView"/> class.
        /// </summary>
        public GridControlCellView()
        {
            // The theme is taken per instance and is released in Dispose.
            this.Theme = ThemeEx.ForContext(this);

            InitializeModel();
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            var init = IsUIInitialized;

            base.OnApplyTemplate();

            IsUIInitialized = true;
        }

        #region IDisposable Members
        #region IsDisposed
        /// <summary>
        /// Gets the value that indicates whether the object is disposed (true) or not (false).
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            // The base is disposed before the theme is released, so the base never sees a null
            // theme while it tears down.
            base.Dispose();

            if (this.Theme != null)
            {
                this.Theme.Dispose();
            }
            // Cleared after disposal so that a second Dispose call does not dispose the theme
            // again.
            this.Theme = null;
            IsDisposed = true;

            // Raised last, once this cell's resources are already released.
            Disposed?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #endregion

        #region IComponent Members
        /// <summary>
        /// Gets or sets the site of this control. Use the interface to communicate with the container.
        /// </summary>
        public ISite Site { get; set; }

        #region Disposed

        /// <summary>
        /// Occurs when the control is disposed.
        /// </summary>
        public event EventHandler Disposed;
        #endregion

        #endregion

        #region Model

        private void InitializeModel()
        {
            // Borders are centred on the cell edge, so neighbouring cells' borders overlap rather
            // than sit side by side.
            this.BorderAlignment = BorderAlignment.Center;
            // Layout rounding is used only at a screen density of exactly 1; at other densities,
            // snapping to whole pixels would shift the borders.
            this.UseLayoutRounding = DeviceEx.ForContext(this).ScreenDensity == 1;
        }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        public Brush SelectedBrush
        {
            get
            {
                return (Brush)GetValue(SelectedBrushProperty);
            }
            set
            {
                SetValue(SelectedBrushProperty, value);
            }
        }

        private void OnSelectedBrushChanged()
        {
            // The brush is only read while rendering, so a change must request a repaint to show.
            ViewEx.InvalidateDrawing(this);
        }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the flag.
        /// </summary>
        public bool IsMouseOver
        {
            get
            {
                return (bool)GetValue(IsMouseOverProperty);
            }
            set
            {
                SetValue(IsMouseOverProperty, value);
            }
        }

        private void OnIsMouseOverChanged()
        {
            // Hover is drawn only in the background render, so toggling it needs a redraw.
            ViewEx.InvalidateDrawing(this);
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        public int SelectedTimes
        {
            get
            {
                return (int)GetValue(SelectedTimesProperty);
            }
            set
            {
                SetValue(SelectedTimesProperty, value);
            }
        }

        private void OnSelectedTimesChanged()
        {
            // Each change in the count alters how many passes are layered, so the background is
            // repainted.
            ViewEx.InvalidateDrawing(this);
        }
        #endregion
        #endregion
    }

    internal static class GridCellViewStyleEx
    {
        public static Brush GetSelectedBackground(this Style style)
        {
            return StyleEx.GetValue(style, GridControlCellView.SelectedBrushProperty) as Brush;
        }

        public static void SetSelectedBackground(this Style style, Brush brush)
        {
            // The setter targets SelectedBrushProperty, so styles feed the brush used for every
            // selection pass.
            StyleEx.AddSetter(style, GridControlCellView.SelectedBrushProperty, brush, true);
        }
    }
}
