/*
 * Gives each text measurement context one lazily created, reusable C1TextLayout. It also converts
 * single values, points, sizes, rectangles and thicknesses between document units and the
 * context's pixels. Horizontal quantities use the context's DpiX and vertical ones its DpiY. The
 * order of Unit.Convert's arguments (units before DPI, or DPI before units) picks the direction of
 * the conversion.
 */
using System;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using ComponentModel = System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    public static class C1TextMeasurementContextExt
    {
        /// <summary>
        /// Attaches one layout to each context without keeping the context alive; an entry goes
        /// away once nothing else references its context.
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IC1TextMeasurementContext, C1TextLayout> s_TextLayouts =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IC1TextMeasurementContext, C1TextLayout>();

        /// <summary>
        /// An extension block, so TextLayout reads as a property of any IC1TextMeasurementContext.
        /// </summary>
        extension(IC1TextMeasurementContext context)
        {
            /// <summary>
            /// The context's reusable layout (written from the report engine's callers): cleared and filled by each
            /// measurement, measured through the context's own layouts (see C1TextLayout.MeasureAutoSize).
            /// </summary>
            public C1TextLayout TextLayout
            {
                get
                {
                    // GetValue runs the factory only when the context has no layout yet, so every
                    // later read returns the same instance; if threads race, the table still keeps
                    // just one value.
                    return s_TextLayouts.GetValue(context, c =>
                    {
                        // Empty text with zero width and height gives a placeholder;
                        // MeasureAutoSize never measures this layout itself but creates fresh
                        // layouts through the context.
                        var tl = c.CreateTextLayout(string.Empty, new C1TextFormat(), 0, 0, false);
                        // Setting Context is what lets the layout create those measuring layouts.
                        // Without it, CreateFromTextRanges returns null and MeasureAutoSize leaves
                        // a zero size unless a source was set.
                        tl.Context = c;
                        return tl;
                    });
                }
            }
        }

        /// <exclude/>
        public static double ToPixelsX(this IC1TextMeasurementContext context, double value, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(value, valueUnits, context.DpiX);
        }

        /// <exclude/>
        public static double ToPixelsY(this IC1TextMeasurementContext context, double value, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(value, valueUnits, context.DpiY);
        }

        /// <exclude/>
        public static double FromPixelsX(this IC1TextMeasurementContext context, double valuePx, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(valuePx, context.DpiX, valueUnits);
        }

        /// <exclude/>
        public static double FromPixelsY(this IC1TextMeasurementContext context, double valuePx, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(valuePx, context.DpiY, valueUnits);
        }

        /// <exclude/>
        public static Rect FromPixels(this IC1TextMeasurementContext context, Rect valuePx, UnitTypeEnum valueUnits)
        {
            // X and Width convert with DpiX and Y and Height with DpiY, so each axis uses its own
            // resolution.
            return new Rect(
                Unit.Convert(valuePx.X, context.DpiX, valueUnits),
                Unit.Convert(valuePx.Y, context.DpiY, valueUnits),
                Unit.Convert(valuePx.Width, context.DpiX, valueUnits),
                Unit.Convert(valuePx.Height, context.DpiY, valueUnits));
        }

        /// <exclude/>
        public static Rect ToPixels(this IC1TextMeasurementContext context, Rect value, UnitTypeEnum valueUnits)
        {
            return new Rect(
                Unit.Convert(value.X, valueUnits, context.DpiX),
                Unit.Convert(value.Y, valueUnits, context.DpiY),
                Unit.Convert(value.Width, valueUnits, context.DpiX),
                Unit.Convert(value.Height, valueUnits, context.DpiY));
        }

        /// <exclude/>
        public static Thickness ToPixels(this IC1TextMeasurementContext context, Thickness value, UnitTypeEnum valueUnits)
        {
            // Left and Right are horizontal and use DpiX; Top and Bottom use DpiY.
            return new Thickness(
                Unit.Convert(value.Left, valueUnits, context.DpiX),
                Unit.Convert(value.Top, valueUnits, context.DpiY),
                Unit.Convert(value.Right, valueUnits, context.DpiX),
                Unit.Convert(value.Bottom, valueUnits, context.DpiY));
        }

        /// <exclude/>
        public static Point ToPixels(this IC1TextMeasurementContext context, Point value, UnitTypeEnum valueUnits)
        {
            return new Point(
                Unit.Convert(value.X, valueUnits, context.DpiX),
                Unit.Convert(value.Y, valueUnits, context.DpiY));
        }

        /// <exclude/>
        public static Size ToPixels(this IC1TextMeasurementContext context, Size value, UnitTypeEnum valueUnits)
        {
            return new Size(
                Unit.Convert(value.Width, valueUnits, context.DpiX),
                Unit.Convert(value.Height, valueUnits, context.DpiY));
        }
    }
}
