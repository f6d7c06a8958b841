/*
 * Converts text typed into a property grid into a whole number of pixels. The text is a number
 * followed by a unit: inches, points, pixels, centimeters, millimeters, or a percentage of the
 * owning sizer's available size. Physical units assume 96 pixels per inch. Anything that isn't a
 * string, or a string in which no unit yields a parsable number, is passed to the `Int32Converter`
 * base.
 */
namespace C1.Win.C1Sizer.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class SizeUnitConverter : Int32Converter
    {
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            // only convert from strings
            if (!(obj is string))
                return base.ConvertFrom(ctx, ci, obj);

            // get string without blanks, focus on units
            string s = ((string)obj).ToLower(CultureInfo.CurrentCulture).Trim();
            double got = 0;
            bool bGot = false;

            // try units one by one
            foreach (string unit in _units)
            {
                // The first unit in `_units` found anywhere in the text decides the conversion,
                // and any text after it is ignored; for example, "3in" becomes 288.
                int index = s.IndexOf(unit);
                if (index >= 0)
                {
                    try
                    {
                        // get number without units, convert
                        s = s.Substring(0, index);
                        // If parsing fails, the loop goes on to the next unit, searching the
                        // already shortened text.
                        got = double.Parse(s, ci);

                        // convert to screen display pix
                        switch (unit)
                        {
                            case "in":  // inches
                            case "\"":
                                got *= 96;   // logical dpi
                                break;
                            case "pt":  // points
                                // For example, 12pt becomes 12 * 96 / 72 = 16 pixels.
                                got = got * 96 / 72;   // logical (display) / physical (points per inch)
                                break;
                            case "cm":  // centimeters
                                // For example, 2.54cm becomes 96 pixels.
                                got *= 96 / 2.54; // logical (display) / physical (centimeters per inch)
                                break;
                            case "mm":  // millimeters
                                got *= 96 / 25.4; // logical (display) / physical (millimeters per inch)
                                break;
                            case "%":   // percentage of parent size
                                {
                                    // When several bands are edited together, the instance is an
                                    // array and the first band supplies the size context.
                                    Band band = ctx.Instance is object[] ? ((object[])(ctx.Instance))[0] as Band : ctx.Instance as Band;
                                    C1Sizer ctl = band.OwnerCollection.Owner.Sizer;
                                    // Columns take a share of the client width and rows a share of
                                    // the height, minus both borders and one splitter per gap
                                    // between bands. For example, width 400, border 2, 3 columns
                                    // and splitter 4 give 400 - 4 - 8 = 388, so 50% becomes 194.
                                    int total = band is Column ? ctl.ClientSize.Width : ctl.ClientSize.Height;
                                    total -= 2 * ctl.BorderWidth;
                                    int spaces = band.OwnerCollection.Count - 1;
                                    total -= spaces * ctl.SplitterWidth;
                                    got = got * total / 100;
                                }
                                break;
                            case "pix": // pixels
                            default:
                                break;
                        }
                        bGot = true;
                    }
                    catch 
                    {
                        continue;
                    }
                    break;
                }
            }
                        
            // return cooked number
            if (bGot) return (int)(got + .5);
            return base.ConvertFrom(ctx, ci, obj);
        }

        /// <summary>
        /// The units are searched in this order.
        /// </summary>
        private static string[] _units = new string[] { "in", "\"", "pt", "pix", "cm", "mm", "%" };
    }
}
