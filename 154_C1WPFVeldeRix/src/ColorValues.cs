/*
 * Maps numeric values to colors and brushes using a set of ColorValue stops, each pairing a Value
 * with a Color. Each lookup scans every stop, so the collection need not be sorted. An exact match
 * returns that stop's color; otherwise the nearest stops below and above the value are found and
 * blended. ValueToColor and ValueToBrush blend by the value's position between the two stops,
 * while the Step methods take the plain midpoint. GetLevelsInRange lists the stop values that fall
 * inside a range.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;

namespace C1.WPF.VeldeRix
{
    internal class ColorValues : Collection<ColorValue>, IValueToBrush{

        /// <summary>
        /// Both bounds are inclusive. Values come back in collection order with duplicates kept,
        /// and a min greater than max gives an empty array.
        /// </summary>
        public double[] GetLevelsInRange(double min, double max)
        {
            var values = new List<double>();
            foreach (var currentValue in this)
                if (currentValue.Value >= min && currentValue.Value <= max)
                    values.Add(currentValue.Value);
            return values.ToArray();
        }

        /// <summary>
        /// Wraps ValueToColorStep, so a value outside the range of the stops yields a transparent
        /// brush rather than null.
        /// </summary>
        public Brush ValueToBrushStep(double value)
        {
            return new SolidColorBrush(ValueToColorStep(value));
        }

        public Brush ValueToBrush(double value)
        {
            SolidColorBrush returnBrush = null;
            ColorValue minValue = null;
            ColorValue maxValue = null;

            // Despite their names, maxValue ends as the closest stop below value and minValue as
            // the closest stop above it. A NaN value fails every comparison, leaving both null.
            foreach (var currentValue in this)
            {
                // The first stop whose Value equals value wins, so duplicate stops resolve in
                // collection order.
                if (currentValue.Value == value)
                {
                    return new SolidColorBrush(currentValue.Color);
                }
                if (currentValue.Value < value)
                {
                    if (maxValue == null ||
                        value - currentValue.Value < value - maxValue.Value)
                    {
                        maxValue = currentValue;
                    }
                }
                if (currentValue.Value > value)
                {
                    // The test reduces to currentValue.Value < minValue.Value, which keeps the
                    // lowest stop above value.
                    if (minValue == null ||
                        value - currentValue.Value > value - minValue.Value)
                    {
                        minValue = currentValue;
                    }
                }
            }
            if (maxValue != null && minValue != null)
            {
                var c1 = maxValue.Color;
                var c2 = minValue.Color;
                // proportion runs from 0 at the lower stop toward 1 at the upper one. For example,
                // with stops 0 red (255,0,0) and 10 blue (0,0,255), a value of 2.5 gives 0.25. R
                // is then 255 - 63.75, truncated to 191, and B is 63.75, truncated to 63.
                var proportion = (value - maxValue.Value) / (minValue.Value - maxValue.Value);

                Color returnColor = Color.FromArgb(
                    (byte)(c1.A + proportion * (c2.A - c1.A)),
                    (byte)(c1.R + proportion * (c2.R - c1.R)),
                    (byte)(c1.G + proportion * (c2.G - c1.G)),
                    (byte)(c1.B + proportion * (c2.B - c1.B))
                    );
                returnBrush = new SolidColorBrush(returnColor);
            }

            // When stops lie on one side only, the nearest stop's color is used. With no stops, or
            // a NaN value, the method returns null.
            if (returnBrush == null)
            {
                if (minValue != null)
                {
                    returnBrush = new SolidColorBrush(minValue.Color);
                }
                else if (maxValue != null)
                {
                    returnBrush = new SolidColorBrush(maxValue.Color);
                }
            }

            return returnBrush;
        }


        public Color ValueToColor(double value)
        {

            // Transparent is returned for an empty collection or a NaN value.
            Color returnColor = Colors.Transparent;
            ColorValue minValue = null;
            ColorValue maxValue = null;

            foreach (var currentValue in this)
            {
                if (currentValue.Value == value)
                {
                    return currentValue.Color;
                }
                if (currentValue.Value < value)
                {
                    if (maxValue == null ||
                        value - currentValue.Value < value - maxValue.Value)
                    {
                        maxValue = currentValue;
                    }
                }
                if (currentValue.Value > value)
                {
                    if (minValue == null ||
                        value - currentValue.Value > value - minValue.Value)
                    {
                        minValue = currentValue;
                    }
                }
            }
            if (maxValue != null && minValue != null)
            {
                var c1 = maxValue.Color;
                var c2 = minValue.Color;
                var proportion = (value - maxValue.Value) / (minValue.Value - maxValue.Value);

                returnColor = Color.FromArgb(
                    (byte)(c1.A + proportion * (c2.A - c1.A)),
                    (byte)(c1.R + proportion * (c2.R - c1.R)),
                    (byte)(c1.G + proportion * (c2.G - c1.G)),
                    (byte)(c1.B + proportion * (c2.B - c1.B))
                    );
            }
            else if (maxValue != null)
            {
                // Values beyond the outermost stops take the nearest stop's color, as in
                // ValueToBrush.
                returnColor = maxValue.Color;
            }
            else if (minValue != null)
            {
                returnColor = minValue.Color;
            }
            return returnColor;

        }
        /// <summary>
        /// Unlike ValueToColor, this ignores where the value sits between the stops. Values outside
        /// the range of the stops get Transparent instead of the nearest stop's color.
        /// </summary>
        public Color ValueToColorStep(double value)
        {
            Color returnColor = Colors.Transparent;
            ColorValue minValue = null;
            ColorValue maxValue = null;

            foreach (var currentValue in this)
            {
                if (currentValue.Value == value)
                {
                    return currentValue.Color;
                }
                if (currentValue.Value < value)
                {
                    if (maxValue == null ||
                        value - currentValue.Value < value - maxValue.Value)
                    {
                        maxValue = currentValue;
                    }
                }
                if (currentValue.Value > value)
                {
                    if (minValue == null ||
                        value - currentValue.Value > value - minValue.Value)
                    {
                        minValue = currentValue;
                    }
                }
            }
            if (maxValue != null && minValue != null)
            {
                var c1 = maxValue.Color;
                var c2 = minValue.Color;

                // Uses an even weighting. Red (255,0,0) and blue (0,0,255) give 127.5 per channel,
                // which the byte cast truncates to (127,0,127).
                returnColor = Color.FromArgb(
                    (byte)(c1.A + 0.5 * (c2.A - c1.A)),
                    (byte)(c1.R + 0.5 * (c2.R - c1.R)),
                    (byte)(c1.G + 0.5 * (c2.G - c1.G)),
                    (byte)(c1.B + 0.5 * (c2.B - c1.B))
                    );
            }
            return returnColor;
        }
    }
}
