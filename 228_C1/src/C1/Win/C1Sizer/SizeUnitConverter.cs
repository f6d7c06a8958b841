/*
 * Parses integer size text that can carry a unit suffix and converts it to whole pixels, assuming
 * 96 pixels per inch. A percentage is turned into pixels using the owning band's layout area. Text
 * with no known unit is parsed as a plain integer.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.C1Sizer
{
    internal class SizeUnitConverter : Int32Converter
    {
        // Strings that specifies units
        static string[] _units = new string[] { "in", "\"", "pt", "pix", "cm", "mm", "%" };

        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            if (!(obj is string))
                return base.ConvertFrom(ctx, ci, obj);

            //Converts "[value][unit]" format
            string strVal = ((string)obj).ToLower(CultureInfo.CurrentCulture).Trim();
            double val = 0.0d;
            bool IsUnitSpecified = false;

            //Convert based on size unit
            foreach (string u in _units)
            {
                // Units are tried in array order, and the first suffix found anywhere in the text
                // decides the conversion. "pix" and any other unit without a switch case keep the
                // number unchanged.
                int n = strVal.IndexOf(u);
                if (n >= 0)
                {
                    try
                    {
                        //Divides value and "unit"
                        strVal = strVal.Substring(0, n);
                        val = (double)double.Parse(strVal, ci);

                        switch (u)
                        {
                            case "in":
                            case "\"":
                                // An inch is 96 pixels, so "1in" or 1" becomes 96, "12pt" becomes
                                // 16, and "2.54cm" becomes 96.
                                val = val * 96;
                                break;
                            case "pt":
                                val = val * 96 / 72;
                                break;
                            case "cm":
                                val = val * 96 / 2.54;
                                break;
                            case "mm":
                                val = val * 96 / 25.4;
                                break;
                            case "%":
                                // When several objects are being edited, the instance is an array,
                                // and the first element is used to decide the reference size.
                                var instance = ctx.Instance is object[] ? ((object[])ctx.Instance)[0] : ctx.Instance;
                                var band = instance as LayoutBand;
                                var host = band.Collection.GridHost.LayoutHost;
                                int fullSize = band is Column ? host.LayoutSize.Width : host.LayoutSize.Height;
                                // The reference size is the host's width for a Column or its
                                // height otherwise, minus the border on both sides and one
                                // splitter between each pair of bands. Example: a 500-pixel width,
                                // no border, three columns and a 4-pixel splitter give 492, so
                                // "50%" becomes 246.
                                fullSize -= band is Column ? host.Border.Thickness.Left + host.Border.Thickness.Right : host.Border.Thickness.Top + host.Border.Thickness.Bottom;
                                var count = band.Collection.Count - 1;
                                fullSize -= count * host.SplitterWidth;
                                val = val * fullSize / 100.0;
                                break;
                        }

                        IsUnitSpecified = true;
                    }
                    catch { continue; }
                    break;
                }
            }
            if (IsUnitSpecified)
                return (int)(val + 0.5);

            return base.ConvertFrom(ctx, ci, obj);
        }
    }
}
