using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1VectorIcon
    {
        /// <summary>
        /// Generate the graphic geometry of the icon.
        /// </summary>
        protected abstract Geometry CreateGeometry();

        /// <summary>
        /// Compute the rendered viewport considering stroke.
        /// </summary>
        private Rect RenderBox
        {
            get
            {
                Rect vb = ActualViewBox;

                // A non-finite view box produces a zero-size box rather than being inflated.
                if (!RectEx.IsFinite(vb))
                    return new Rect(0, 0, 0, 0);

                // Grows the box by the scaled stroke thickness so an outline drawn on the edge
                // stays inside it.
                RectEx.Inflate(ref vb, ActualStrokeThickness, ActualStrokeThickness);

                return vb;
            }
        }

        /// <summary>
        /// Compute path stroke thickness ensure it scales with <see cref="ViewBox"/>.
        /// </summary>
        private double ActualStrokeThickness
        {
            get
            {
                // Get bounds ratio
                Rect vb = ActualViewBox;
                // The stroke is given in default-size (40x40) units and scaled to view box units
                // by the larger axis ratio. For example, a view box of 80x40 gives ratio 2, so
                // StrokeThickness 1.5 draws at 3.
                float ratio = (float)Math.Max(vb.Width / DEFAULT_WIDTH, vb.Height / DEFAULT_HEIGHT);

                // A negative thickness is treated as 0.
                return Math.Max(0, StrokeThickness) * ratio;
            }
        }

        /// <summary>
        /// Indicates whether Icon automatically fits drawing when no ViewBox is defined.
        /// </summary>
        internal virtual bool IsFilled => true;

        /// <summary>
        /// Uses the <see cref="ViewBox"/> or, when it is empty, the geometry bounds as the actual viewport.
        /// </summary>
        private void UpdateActualViewBox()
        {
            ActualViewBox = ViewBox;

            // Only Rect.Empty counts as unset; a zero-size rectangle is kept as an explicit view
            // box. When unset, the geometry bounds are used, or 0,0,0,0 if there is no geometry.
            if (ActualViewBox.IsEmpty)
            {
                ActualViewBox = _geometry?.Bounds ?? default(Rect);
            }
        }

        /// <summary>
        /// Applies the geometry, brushes and viewport to the path element.
        /// </summary>
        private void UpdatePath()
        {
            if (_path != null)
            {
                _path.Data = _geometry;
                // Fill (of a filled icon only; an open polyline gets none) and stroke are bound, so
                // later Foreground or StrokeBrush changes apply without another call.
                if (IsFilled)
                    BindingEx.SetBinding(_path, Shape.FillProperty, this, nameof(Foreground), BindingMode.Default, null, true);
                else
                    _path.Fill = null;
                BindingEx.SetBinding(_path, Shape.StrokeProperty, this, nameof(StrokeBrush), BindingMode.Default, null, true);
                // Recomputed on each update because it depends on both StrokeThickness and
                // ActualViewBox.
                _path.StrokeThickness = ActualStrokeThickness;

                // With a ViewBox, the path draws unstretched in geometry coordinates. Width and
                // height reach the view box's right and bottom edges, and the negative margin
                // moves its origin to the top left. For example, ViewBox 4,4,16,16 gives a size of
                // 20x20 and a margin of -4,-4, so point (4,4) lands at 0,0.
                if (!ViewBox.IsEmpty)
                {
                    _path.Stretch = Stretch.None;
                    _path.Width = ViewBox.Width + ViewBox.Left;
                    _path.Height = ViewBox.Height + ViewBox.Top;
                    _path.Margin = new Thickness(-ViewBox.Left, -ViewBox.Top, 0, 0);
                    return;
                }

                // Without a ViewBox, the geometry is scaled uniformly to fit, keeping its aspect
                // ratio. Values left from an earlier ViewBox are cleared so switching back works.
                _path.Stretch = Stretch.Uniform;
                _path.ClearValue(WidthProperty);
                _path.ClearValue(HeightProperty);
                _path.ClearValue(MarginProperty);
            }
        }

        /// <summary>
        /// Rebuilds the geometry of the icon and refreshes the path.
        /// </summary>
        protected void UpdateGeometry()
        {
            // Order matters. The bounds need the new geometry, and the stroke thickness in
            // UpdatePath reads ActualViewBox.
            _geometry = CreateGeometry();
            UpdateActualViewBox();
            UpdatePath();
        }
    }
}
