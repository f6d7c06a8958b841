/*
 * Draws numeric labels along a gauge scale and records their outlines for hit testing. Render
 * picks the radial or the linear path from the owner type. Both paths follow the same steps: build
 * the list of values, resolve font and color, format each value and let the owner's FormatLabel
 * event change the text, then place and draw it. The one HitTestSpot passed by reference collects
 * a region for every drawn label. Render clips it and adds it to the container's hot spot list.
 * CountValues and IsInSequence use the same interval rules, so labels can feed the paint info's
 * per-sequence label lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;

namespace C1.Shared.Design.C1Gauge
{
    partial class C1GaugeLabels
    {
        internal override double DefaultLocation
        {
            get
            {
                return 65.0;
            }
        }

        /// <summary>
        /// Clipping is set up before drawing and reset after. The hit spot is clipped to the same
        /// g.Clip before the reset, so clicks only hit the visible part of each label. An owner
        /// that is neither radial nor linear draws nothing.
        /// </summary>
        internal override void Render(Graphics g, bool shadow)
        {
            GaugeContainer container = Owner.GaugeContainer;
            container.UpdateClipping(g, Owner, null, Clippings);
            HitTestSpot spot = null;
            if (Owner is C1RadialGauge)
            {
                RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }
            else if (Owner is C1LinearGauge)
            {
                RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }
            if (spot != null)
            {
                spot.UpdateClipping(g.Clip);
                container.HotSpotList.Add(spot);
            }
            container.ResetClipping(g);
        }

        /// <summary>
        /// True only when the labels have a non-negative sequence number and either a regular
        /// Interval, or irregular end labels with no IntervalWidth. An IntervalWidth-based spacing
        /// is not counted as a sequence.
        /// </summary>
        internal override bool IsInSequence()
        {
            return (SequenceNo >= 0 && ((!double.IsNaN(Interval))
                || ((ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth))));
        }

        /// <summary>
        /// Applies the same tests as IsInSequence and then passes the paint info's label list for
        /// this sequence number to GenerateValues or AddEnds. It returns early when PrepareFromTo
        /// reports no usable range.
        /// </summary>
        internal override void CountValues()
        {
            if (SequenceNo < 0)
            {
                return;
            }
            bool bInterval = !double.IsNaN(Interval);
            if (!bInterval)
            {
                if (!(ShowIrregularFrom || ShowIrregularTo) || !double.IsNaN(IntervalWidth))
                {
                    return;
                }
            }
            double from, to, start, length;
            if (!PrepareFromTo(out from, out to, out start, out length))
            {
                return;
            }
            List<double> source = Owner.PaintInfo.GetLabels(SequenceNo);
            List<double> values = new List<double>();
            if (bInterval)
            {
                GenerateValues(source, values, from, to, start, length);
            }
            else
            {
                AddEnds(source, values, from, to, start, length);
            }
        }

        /// <summary>
        /// Places each label on a circle around the gauge centre (rgi.PX, rgi.PY). The angle comes
        /// from the value's position in the whole sweep. The distance from the centre comes from
        /// the value's position within start/length, interpolated between the inner and outer
        /// location radii.
        /// </summary>
        private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
        {
            // prepare items
            double from, to, start, length;
            if (!PrepareFromTo(out from, out to, out start, out length))
            {
                return;
            }
            double ang = rgi.StartAngle;
            double sweep = rgi.SweepAngle;
            double iRadius, oRadius;
            // Both radii get AlignmentOffset, so the labels move as a band while keeping their
            // inner-to-outer spread.
            GetLocations(out iRadius, out oRadius, rgi.K);
            iRadius += AlignmentOffset;
            oRadius += AlignmentOffset;
            List<double> values = new List<double>();
            // Values come from one of three sources: a regular Interval, then a spacing given as
            // an on-screen width, then only the irregular end values. The last is the fallback
            // when neither Interval nor IntervalWidth is set.
            if (!double.IsNaN(Interval))
            {
                GenerateValues(rgi.GetLabels(SequenceNo), values, from, to, start, length);
            }
            else if (!double.IsNaN(IntervalWidth))
            {
                // IntervalWidth is stored unscaled, so it is multiplied by rgi.K to match the
                // pixel radii.
                GenerateRadialValues(values, from, to, start, length, iRadius, oRadius, IntervalWidth * rgi.K, sweep);
            }
            else
            {
                AddEnds(rgi.GetLabels(SequenceNo), values, from, to, start, length);
            }
            if (values.Count == 0)
            {
                return;
            }

            // prepare colors and fonts and brushes
            Color color;
            double fontSize;
            Font font;
            // A common font, when found, supplies all three of color, size and font, replacing the
            // label's own settings even when some of them are empty.
            CommonFont cf = GetCommonFont();
            if (cf != null)
            {
                color = cf.Color;
                fontSize = cf.FontSize;
                font = cf.Font;
            }
            else
            {
                color = Color;
                fontSize = FontSize;
                font = Font;
            }
            if (font == null)
            {
                font = Owner.GaugeContainer.Font;
            }
            Font fontCalcResult = null;
            bool fadeFont = false;
            bool bonAllocatedFont = false;
            // Three font cases. With NaN size, the base font is used unchanged and is not owned,
            // so it is never disposed here. With a single size, one pixel font scaled by K is
            // built once. When FontSize2 differs, a new font is built per label inside the loop.
            if (double.IsNaN(fontSize))
            {
                fontCalcResult = font;
            }
            else if (double.IsNaN(FontSize2) || fontSize == FontSize2)
            {
                fontCalcResult = new Font(font.FontFamily, (float)(fontSize * rgi.K), font.Style,
                    GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
                bonAllocatedFont = true;
            }
            else
            {
                // fontCalcResult stays null here until the loop builds the first faded font.
                fadeFont = true;
            }
            int iLastItem = 0;
            int iLastColor = 0;
            C1GaugeValueColor currColor = null;
            C1GaugeValueColor nextColor = null;
            ColorData currColorData = null;
            ColorData nextColorData = null;
            double rangeInv = 0.0;
            ValueColorCollection colors;
            C1GaugeValueColorFalloff cvf = GetInnerValueColors(out colors);
            List<C1GaugeValueColor> items = null;
            SolidBrush brush = null;
            // A shadow pass draws every label with the single shadow color and never reads the
            // value colors; items stays null and currColor stays null.
            if (shadow)
            {
                brush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {                
                // When value colors exist, the brush is left null and is created per label in the
                // loop from the color range that holds the value.
                items = colors.GetItemList(this);
                if (items.Count > 0)
                {
                    currColor = items[0];
                    nextColor = currColor;
                    currColorData = new ColorData(currColor.ColorIntFore, 0);
                    nextColorData = currColorData;
                }
                else
                {
                    // With no value colors and no color of its own, the text uses the container's
                    // ForeColor.
                    if (color.IsEmpty)
                    {
                        color = Owner.GaugeContainer.ForeColor;
                    }
                    brush = new SolidBrush(color);
                }
            }

            // prepare format staff
            FormatLabelEventArgs exFormat = new FormatLabelEventArgs(this);
            // Numbers are formatted with the current culture, not the invariant one used for XML.
            NumberFormatInfo nfo = CultureInfo.CurrentCulture.NumberFormat;
            string sFormatDef = Format;
            if (sFormatDef.Length == 0)
            {
                sFormatDef = GaugeConst.Label_DefaultFormat;
            }

            C1GaugeAlignment alignVert = this.Alignment;
            C1GaugeAlignment alignOrth = this.OrthogonalAlignment;
            bool comply = false;
            double orthOffset = OrthogonalOffset * rgi.K;
            // A negative sweep runs the scale the other way. The perpendicular offset is negated,
            // and comply swaps which side In and Out anchor the text to.
            if (sweep < 0.0)
            {
                orthOffset = -orthOffset;
                comply = true;
            }
            double angle = GaugeUtil.Mod360(TextAngle);
            double x, y;
            double ccx = rgi.PX;
            double ccy = rgi.PY;
            // The shadow is drawn by moving the whole circle's centre by the shadow offset, so
            // every later position shifts with it.
            if (shadow)
            {
                ccx += Shadow.OffsetXInt;
                ccy += Shadow.OffsetYInt;
            }
            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];


                // Scales the scale value for display only; position still uses val. For example,
                // val 50 with factor 2 and offset 10 displays 110.
                double labelValue = val * ValueFactor + ValueOffset;
                string text = labelValue.ToString(sFormatDef, nfo);
                exFormat.Update(val, labelValue, text);
                // Handlers receive the raw value, the display value and the formatted text, and
                // may replace the text. An empty result skips the label entirely, including its
                // hit region.
                Owner.RaiseFormatLabel(exFormat);
                text = exFormat.Text;


                if (text.Length == 0)
                {
                    continue;
                }
                // ang1 is the label's angle in degrees along the sweep. For example, StartAngle
                // 135, sweep 270 and alpha 0.5 give 270. alpha is then reused as the position
                // within start/length, which drives both the radius and the font fade.
                double alpha = Owner.ValueToAlpha(val);
                double ang1 = sweep * alpha + ang;
                alpha = Owner.ValueToAlpha(val, start, length);
                double rad = (oRadius - iRadius) * alpha + iRadius;
                // Fade example: FontSize 10, FontSize2 20, alpha 0.5 and K 2 give (10 * 0.5 + 10)
                // * 2 = 30 pixels. The previous label's font is disposed first.
                if (fadeFont)
                {
                    if (fontCalcResult != null)
                    {
                        fontCalcResult.Dispose();
                    }
                    fontCalcResult = new Font(font.FontFamily,
                        (float)(((FontSize2 - fontSize) * alpha + fontSize) * rgi.K),
                        font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
                    bonAllocatedFont = true;
                }
                // Labels whose scaled or faded font is under 0.1 units are skipped, so they are
                // neither measured nor drawn.
                if (fontCalcResult.Size < 0.1f)
                {
                    continue;
                }
                if (currColor != null)
                {
                    // Advances through the value colors while val has reached the next color's
                    // InnerValue. iLastItem only increases, so a value smaller than an earlier one
                    // keeps the current color range. Past the last item, current and next become
                    // the same color.
                    if (iLastItem < items.Count && val >= nextColor.InnerValue)
                    {
                        while (true)
                        {
                            iLastItem++;
                            currColor = nextColor;
                            currColorData = nextColorData;
                            if (iLastItem >= items.Count)
                            {
                                break;
                            }
                            nextColor = items[iLastItem];
                            nextColorData = new ColorData(nextColor.ColorIntFore, 0);
                            if (val < nextColor.InnerValue)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // rangeInv caches 1 / (next - current). It stays 0 when both bounds are
                        // equal, which selects the plain current color below.
                        rangeInv = nextColor.InnerValue - currColor.InnerValue;
                        if (rangeInv != 0.0)
                        {
                            rangeInv = 1.0 / rangeInv;
                        }
                    }
                    int icolorToUse;
                    if (cvf == C1GaugeValueColorFalloff.No || rangeInv == 0.0)
                    {
                        icolorToUse = currColor.ColorIntFore.ToArgb();
                    }
                    else
                    {
                        // Blend example: current InnerValue 20, next 40 and val 25 give rangeInv
                        // 0.05 and rate 0.25, a quarter of the way toward the next color.
                        double rate = (val - currColor.InnerValue) * rangeInv;
                        icolorToUse = currColorData.BlendRich((float)rate, nextColorData, cvf);
                    }
                    // A new brush is made only when the ARGB value changes, or before the first
                    // value-colored label.
                    if (icolorToUse != iLastColor || brush == null)
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }

                        brush = new SolidBrush(Color.FromArgb(icolorToUse));
                        iLastColor = icolorToUse;
                    }
                }


                // By default the text is centred on its anchor point: dx and dy are minus half the
                // measured width and height.
                SizeF sz = g.MeasureString(text, fontCalcResult);
                float dx = -sz.Width * 0.5f;
                float dy = -sz.Height * 0.5f;
                // Upright text: the anchor is found on the circle and the text is not turned with
                // the scale, only by TextAngle.
                if (!IsRotated)
                {
                    ang1 = ang1 * (Math.PI / 180.0);
                    if (orthOffset != 0.0)
                    {
                        // The perpendicular offset turns the anchor sideways rather than along the
                        // radius. For example, rad 100 and offset 100 add atan2(100, 100) = 45
                        // degrees and give a radius of about 141.4.
                        ang1 += Math.Atan2(orthOffset, rad);
                        rad = Math.Sqrt(rad * rad + orthOffset * orthOffset);
                    }
                    x = Math.Cos(ang1) * rad + ccx;
                    y = Math.Sin(ang1) * rad + ccy;
                    // Horizontal anchoring: Out puts the text to the right of the point and In to
                    // the left, mirrored when comply is set. Vertical anchoring: Out puts the text
                    // above the point and In below it.
                    if (alignOrth == C1GaugeAlignment.Out)
                    {
                        dx = comply ? (-sz.Width) : 0f;
                    }
                    else if (alignOrth == C1GaugeAlignment.In)
                    {
                        dx = comply ? 0f : (-sz.Width);
                    }
                    switch (alignVert)
                    {
                        case C1GaugeAlignment.Out:
                            dy = -sz.Height;
                            break;
                        case C1GaugeAlignment.In:
                            dy = 0f;
                            break;
                    }
                    if (angle == 0.0)
                    {
                        g.DrawString(text, fontCalcResult, brush, (float)(x + dx), (float)(y + dy));
                    }
                    else
                    {
                        g.TranslateTransform((float)x, (float)y);
                        g.RotateTransform((float)angle);
                        g.DrawString(text, fontCalcResult, brush, dx, dy);
                        g.ResetTransform();
                    }
                    // The hit region is the measured text rectangle run through the same translate
                    // and rotate as the drawing. The spot is created only for the first
                    // hit-testable label.
                    if (!shadow && IsHitTestable())
                    {
                        Matrix hitMatrix = new Matrix();
                        hitMatrix.Translate((float)x, (float)y);
                        hitMatrix.Rotate((float)angle);
                        Region hitReg = new Region(new RectangleF(dx, dy, sz.Width, sz.Height));
                        hitReg.Transform(hitMatrix);
                        hitMatrix.Dispose();
                        if (spot == null)
                        {
                            spot = new HitTestSpot(this);
                        }
                        spot.AppendRegion(hitReg);
                        hitReg.Dispose();                        
                    }
                }
                else
                {
                    // Text turned with the scale. The drawing frame is rotated about the centre by
                    // ang1 + 90, so the text's baseline runs along the arc, and the label sits at
                    // distance rad along the frame's y axis.
                    if (angle == 0.0 || angle == 180.0)
                    {
                        x = dx;
                        ang1 = GaugeUtil.Mod360(ang1 + 90.0);
                        // The frame is turned a further 180 degrees in two cases: TextAngle 0 with
                        // AllowFlip when the label would lie in (90, 270); or TextAngle 180
                        // without AllowFlip, or when the label lies in [90, 270]. After that turn,
                        // the label sits at +rad instead of -rad, and the In/Out offsets are
                        // mirrored to keep the same visual side.
                        if ((angle == 0.0 && AllowFlip && ang1 > 90.0 && ang1 < 270.0)
                            || (angle == 180.0 && (!AllowFlip || ang1 >= 90.0 && ang1 <= 270.0)))
                        {
                            ang1 = GaugeUtil.Mod360(ang1 - 180.0);
                            switch(alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    y = rad;
                                    break;
                                case C1GaugeAlignment.In:
                                    y = rad - sz.Height;
                                    break;
                                default:
                                    y = rad + dy;
                                    break;
                            }
                            if (alignOrth == C1GaugeAlignment.Out)
                            {
                                x = comply ? 0f : -sz.Width;
                            }
                            else if (alignOrth == C1GaugeAlignment.In)
                            {
                                x = comply ? -sz.Width : 0f;
                            }
                            x -= orthOffset;
                        }
                        else
                        {
                            // Unflipped case: the label lies at -rad, toward the circle in the
                            // rotated frame. Out places the text fully beyond that point and In
                            // places it fully inside.
                            switch (alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    y = -rad - sz.Height;
                                    break;
                                case C1GaugeAlignment.In:
                                    y = -rad;
                                    break;
                                default:
                                    y = -rad + dy;
                                    break;
                            }
                            if (alignOrth == C1GaugeAlignment.Out)
                            {
                                x = comply ? -sz.Width : 0f;
                            }
                            else if (alignOrth == C1GaugeAlignment.In)
                            {
                                x = comply ? 0f : -sz.Width;
                            }
                            x += orthOffset;
                        }
                        // The transform is reset after each label so the next label starts from an
                        // untransformed Graphics.
                        g.TranslateTransform((float)ccx, (float)ccy);
                        g.RotateTransform((float)ang1);
                        g.DrawString(text, fontCalcResult, brush, (float)x, (float)y);
                        g.ResetTransform();
                        if (!shadow && IsHitTestable())
                        {
                            Matrix hitMatrix = new Matrix();
                            hitMatrix.Translate((float)ccx, (float)ccy);
                            hitMatrix.Rotate((float)ang1);
                            Region hitReg = new Region(new RectangleF((float)x, (float)y, sz.Width, sz.Height));
                            hitReg.Transform(hitMatrix);
                            hitMatrix.Dispose();
                            if (spot == null)
                            {
                                spot = new HitTestSpot(this);
                            }
                            spot.AppendRegion(hitReg);
                            hitReg.Dispose();
                        }
                    }
                    else if (angle == 90.0 || angle == 270.0)
                    {
                        // For TextAngle 90 or 270 the frame is rotated by ang1 + 180, so the text
                        // runs along the radius. The roles of x and y swap compared with the 0/180
                        // case.
                        y = dy;
                        ang1 = GaugeUtil.Mod360(ang1 + 180.0);
                        if ((angle == 90.0 && AllowFlip && ang1 > 90.0 && ang1 < 270.0)
                            || (angle == 270.0 && (!AllowFlip || ang1 >= 90.0 && ang1 <= 270.0)))
                        {
                            ang1 = GaugeUtil.Mod360(ang1 - 180.0);
                            switch (alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    x = rad;
                                    break;
                                case C1GaugeAlignment.In:
                                    x = rad - sz.Width;
                                    break;
                                default:
                                    x = rad + dx;
                                    break;
                            }
                            if (alignOrth == C1GaugeAlignment.Out)
                            {
                                y = comply ? (-sz.Height) : 0f;
                            }
                            else if (alignOrth == C1GaugeAlignment.In)
                            {
                                y = comply ? 0f : (-sz.Height);
                            }
                            y += orthOffset;
                        }
                        else
                        {
                            switch (alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    x = -rad - sz.Width;
                                    break;
                                case C1GaugeAlignment.In:
                                    x = -rad;
                                    break;
                                default:
                                    x = -rad + dx;
                                    break;
                            }
                            if (alignOrth == C1GaugeAlignment.Out)
                            {
                                y = comply ? 0f : (-sz.Height);
                            }
                            else if (alignOrth == C1GaugeAlignment.In)
                            {
                                y = comply ? (-sz.Height) : 0f;
                            }
                            y -= orthOffset;
                        }
                        g.TranslateTransform((float)ccx, (float)ccy);
                        g.RotateTransform((float)ang1);
                        g.DrawString(text, fontCalcResult, brush, (float)x, (float)y);
                        g.ResetTransform();
                        if (!shadow && IsHitTestable())
                        {
                            Matrix hitMatrix = new Matrix();
                            hitMatrix.Translate((float)ccx, (float)ccy);
                            hitMatrix.Rotate((float)ang1);
                            Region hitReg = new Region(new RectangleF((float)x, (float)y, sz.Width, sz.Height));
                            hitReg.Transform(hitMatrix);
                            hitMatrix.Dispose();
                            if (spot == null)
                            {
                                spot = new HitTestSpot(this);
                            }
                            spot.AppendRegion(hitReg);
                            hitReg.Dispose();
                        }
                    }
                    else
                    {
                        // Any other TextAngle: the text is anchored like upright text but turned
                        // by the scale angle plus TextAngle plus 90.
                        double newAngle2 = GaugeUtil.Mod360(ang1 + angle + 90.0);
                        if (AllowFlip)
                        {
                            // Alignments are reloaded from the properties on each label. A swap
                            // made for an earlier flipped label would otherwise carry over,
                            // because alignVert and alignOrth live outside the loop.
                            alignVert = this.Alignment;
                            alignOrth = this.OrthogonalAlignment;
                            // With AllowFlip, an orientation in (90, 270) is turned half a circle
                            // so the text is not upside down. In and Out are swapped so the text
                            // stays on the same side of its anchor.
                            if (newAngle2 > 90.0 && newAngle2 < 270.0)
                            {
                                newAngle2 = GaugeUtil.Mod360(newAngle2 + 180.0);
                                if (alignVert == C1GaugeAlignment.Out)
                                {
                                    alignVert = C1GaugeAlignment.In;
                                }
                                else if (alignVert == C1GaugeAlignment.In)
                                {
                                    alignVert = C1GaugeAlignment.Out;
                                }
                                if (alignOrth == C1GaugeAlignment.Out)
                                {
                                    alignOrth = C1GaugeAlignment.In;
                                }
                                else if (alignOrth == C1GaugeAlignment.In)
                                {
                                    alignOrth = C1GaugeAlignment.Out;
                                }
                            }
                        }
                        ang1 = ang1 * (Math.PI / 180.0);
                        if (orthOffset != 0.0)
                        {
                            ang1 += Math.Atan2(orthOffset, rad);
                            rad = Math.Sqrt(rad * rad + orthOffset * orthOffset);
                        }
                        x = Math.Cos(ang1) * rad + ccx;
                        y = Math.Sin(ang1) * rad + ccy;
                        if (alignOrth == C1GaugeAlignment.Out)
                        {
                            dx = comply ? (-sz.Width) : 0f;
                        }
                        else if (alignOrth == C1GaugeAlignment.In)
                        {
                            dx = comply ? 0f : (-sz.Width);
                        }
                        switch (alignVert)
                        {
                            case C1GaugeAlignment.Out:
                                dy = -sz.Height;
                                break;
                            case C1GaugeAlignment.In:
                                dy = 0f;
                                break;
                        }
                        g.TranslateTransform((float)x, (float)y);
                        g.RotateTransform((float)newAngle2);
                        g.DrawString(text, fontCalcResult, brush, dx, dy);
                        g.ResetTransform();
                        if (!shadow && IsHitTestable())
                        {
                            Matrix hitMatrix = new Matrix();
                            hitMatrix.Translate((float)x, (float)y);
                            hitMatrix.Rotate((float)newAngle2);
                            Region hitReg = new Region(new RectangleF(dx, dy, sz.Width, sz.Height));
                            hitReg.Transform(hitMatrix);
                            hitMatrix.Dispose();
                            if (spot == null)
                            {
                                spot = new HitTestSpot(this);
                            }
                            spot.AppendRegion(hitReg);
                            hitReg.Dispose();
                        }
                    }
                }
            }
            // Disposes only what this method created. The base or container font is not disposed,
            // because bonAllocatedFont stays false in the NaN-size case.
            if (brush != null)
            {
                brush.Dispose();
            }
            if (bonAllocatedFont)
            {
                fontCalcResult.Dispose();
            }
        }

        /// <summary>
        /// Places each label along a straight axis. The position along the axis comes from the
        /// value within the whole range. The position across the axis comes from the value within
        /// start/length, interpolated between the inner and outer locations. A vertical gauge swaps
        /// the two coordinates.
        /// </summary>
        private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow,
            ref HitTestSpot spot)
        {
            double from;
            double to;
            double start;
            double length;

            if (!PrepareFromTo(out from, out to, out start, out length))
            {
                return;
            }
            // orthOffset becomes the axis origin plus the scaled perpendicular offset, negated for
            // an inverted X axis, so xt below is an absolute coordinate. orthInvert mirrors the
            // along-axis In/Out anchoring to match.
            bool orthInvert = false;
            double orthOffset = OrthogonalOffset * lgi.Kabs;
            if (lgi.XAxisInverted)
            {
                orthOffset = -orthOffset;
                orthInvert = true;
            }
            orthOffset += lgi.AxisStart;

            double axisLength = lgi.AxisLength;
            double iRadius, oRadius;
            GetLocations(out iRadius, out oRadius, lgi.K);
            bool vertInvert = false;
            // The cross-axis band is lgi.Base plus AlignmentOffset, negated for an inverted Y
            // axis. vertInvert mirrors the cross-axis anchoring.
            double base2 = AlignmentOffset;
            if (lgi.YAxisInverted)
            {
                base2 = -base2;
                vertInvert = true;
            }
            base2 = lgi.Base + base2;
            iRadius += base2;
            oRadius += base2;
            List<double> values = new List<double>();
            if (!double.IsNaN(Interval))
            {
                GenerateValues(lgi.GetLabels(SequenceNo), values, from, to, start, length);
            }
            else if (!double.IsNaN(IntervalWidth))
            {
                // IntervalWidth is scaled by Kabs to pixels, and the axis length is passed instead
                // of a sweep angle.
                GenerateLinearValues(values, from, to, start, length, iRadius, oRadius, 
                    IntervalWidth * lgi.Kabs, axisLength);
            }
            else
            {
                AddEnds(lgi.GetLabels(SequenceNo), values, from, to, start, length);
            }
            if (values.Count == 0)
            {
                return;
            }

            // prepare colors and fonts and brushes
            Color color;
            double fontSize;
            Font font;
            CommonFont cf = GetCommonFont();
            if (cf != null)
            {
                color = cf.Color;
                fontSize = cf.FontSize;
                font = cf.Font;
            }
            else
            {
                color = Color;
                fontSize = FontSize;
                font = Font;
            }
            if (font == null)
            {
                font = Owner.GaugeContainer.Font;
            }
            Font fontCalcResult = null;
            bool fadeFont = false;
            bool bonAllocatedFont = false;
            // Same three font cases as the radial path, except sizes scale by Kabs.
            if (double.IsNaN(fontSize))
            {
                fontCalcResult = font;
            }
            else if (double.IsNaN(FontSize2) || fontSize == FontSize2)
            {
                fontCalcResult = new Font(font.FontFamily, (float)(fontSize * lgi.Kabs), font.Style,
                    GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
                bonAllocatedFont = true;
            }
            else
            {
                fadeFont = true;
            }
            int iLastItem = 0;
            int iLastColor = 0;
            C1GaugeValueColor currColor = null;
            C1GaugeValueColor nextColor = null;
            ColorData currColorData = null;
            ColorData nextColorData = null;
            double rangeInv = 0.0;
            ValueColorCollection colors;
            C1GaugeValueColorFalloff cvf = GetInnerValueColors(out colors);
            List<C1GaugeValueColor> items = null;
            SolidBrush brush = null;
            // As on radial gauges, the shadow pass uses one shadow brush and ignores the value
            // colors.
            if (shadow)
            {
                brush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {
                items = colors.GetItemList(this);
                if (items.Count > 0)
                {
                    currColor = items[0];
                    nextColor = currColor;
                    currColorData = new ColorData(currColor.ColorIntFore, 0);
                    nextColorData = currColorData;
                }
                else
                {
                    if (color.IsEmpty)
                    {
                        color = Owner.GaugeContainer.ForeColor;
                    }
                    brush = new SolidBrush(color);
                }
            }

            // prepare format staff
            FormatLabelEventArgs exFormat = new FormatLabelEventArgs(this);
            NumberFormatInfo nfo = CultureInfo.CurrentCulture.NumberFormat;
            string sFormatDef = Format;
            if (sFormatDef.Length == 0)
            {
                sFormatDef = GaugeConst.Label_DefaultFormat;
            }

            C1GaugeAlignment alignVert = this.Alignment;
            C1GaugeAlignment alignOrth = this.OrthogonalAlignment;
            double angle = GaugeUtil.Mod360(TextAngle);
            // Here the shadow offset is added to each label's final position rather than to a
            // centre point.
            double dxShadow = 0.0;
            double dyShadow = 0.0;
            if (shadow)
            {
                dxShadow = Shadow.OffsetXInt;
                dyShadow = Shadow.OffsetYInt;
            }
            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i];


                double labelValue = val * ValueFactor + ValueOffset;
                string text = labelValue.ToString(sFormatDef, nfo);
                exFormat.Update(val, labelValue, text);
                Owner.RaiseFormatLabel(exFormat);
                text = exFormat.Text;


                if (text.Length == 0)
                {
                    continue;
                }
                double alpha = Owner.ValueToAlpha(val);
                // For example, axis length 200, alpha 0.25 and orthOffset 30 put the label 80
                // units from the origin of the drawing coordinates.
                double xt = axisLength * alpha + orthOffset;
                alpha = Owner.ValueToAlpha(val, start, length);
                double rad = (oRadius - iRadius) * alpha + iRadius;
                if (fadeFont)
                {
                    if (fontCalcResult != null)
                    {
                        fontCalcResult.Dispose();
                    }
                    fontCalcResult = new Font(font.FontFamily,
                        (float)(((FontSize2 - fontSize) * alpha + fontSize) * lgi.Kabs),
                        font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
                    bonAllocatedFont = true;
                }
                if (fontCalcResult.Size < 0.1f)
                {
                    continue;
                }
                double x, y;
                // On a vertical gauge the value runs along y and the location band along x.
                if (lgi.IsVertical)
                {
                    y = xt;
                    x = rad;
                }
                else
                {
                    x = xt;
                    y = rad;
                }
                if (currColor != null)
                {
                    if (iLastItem < items.Count && val >= nextColor.InnerValue)
                    {
                        while (true)
                        {
                            iLastItem++;
                            currColor = nextColor;
                            currColorData = nextColorData;
                            if (iLastItem >= items.Count)
                            {
                                break;
                            }
                            nextColor = items[iLastItem];
                            nextColorData = new ColorData(nextColor.ColorIntFore, 0);
                            if (val < nextColor.InnerValue)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        rangeInv = nextColor.InnerValue - currColor.InnerValue;
                        if (rangeInv != 0.0)
                        {
                            rangeInv = 1.0 / rangeInv;
                        }
                    }
                    int icolorToUse;
                    if (cvf == C1GaugeValueColorFalloff.No || rangeInv == 0.0)
                    {
                        icolorToUse = currColor.ColorIntFore.ToArgb();
                    }
                    else
                    {
                        double rate = (val - currColor.InnerValue) * rangeInv;
                        icolorToUse = currColorData.BlendRich((float)rate, nextColorData, cvf);
                    }
                    if (icolorToUse != iLastColor || brush == null)
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }

                        brush = new SolidBrush(Color.FromArgb(icolorToUse));
                        iLastColor = icolorToUse;
                    }
                }


                SizeF sz = g.MeasureString(text, fontCalcResult);
                float dx = -sz.Width * 0.5f;
                float dy = -sz.Height * 0.5f;
                // For 0 and 180 degrees, alignment moves the anchor by half the text size. The
                // text is then still drawn centred on the moved anchor. For example, on a
                // horizontal axis with orthogonal Out and no inversion, x grows by half the width,
                // so the text starts at the original x.
                if (angle == 0.0 || angle == 180.0)
                {
                    if (lgi.IsVertical)
                    {
                        switch (alignOrth)
                        {
                            case C1GaugeAlignment.Out:
                                y = orthInvert ? (y + dy) : (y - dy);
                                break;
                            case C1GaugeAlignment.In:
                                y = orthInvert ? (y - dy) : (y + dy);
                                break;
                        }
                        switch (alignVert)
                        {
                            case C1GaugeAlignment.Out:
                                x = vertInvert ? (x + dx) : (x - dx);
                                break;
                            case C1GaugeAlignment.In:
                                x = vertInvert ? (x - dx) : (x + dx);
                                break;
                        }
                    }
                    else
                    {
                        switch (alignOrth)
                        {
                            case C1GaugeAlignment.Out:
                                x = orthInvert ? (x + dx) : (x - dx);
                                break;
                            case C1GaugeAlignment.In:
                                x = orthInvert ? (x - dx) : (x + dx);
                                break;
                        }
                        switch (alignVert)
                        {
                            case C1GaugeAlignment.Out:
                                y = vertInvert ? (y + dy) : (y - dy);
                                break;
                            case C1GaugeAlignment.In:
                                y = vertInvert ? (y - dy) : (y + dy);
                                break;
                        }
                    }
                    float xx = (float)(dxShadow + x);
                    float yy = (float)(dyShadow + y);
                    // 180 degrees is drawn through a rotation about the anchor. 0 degrees is drawn
                    // directly, which gives the same result as the hit matrix's zero rotation.
                    if (angle == 0.0)
                    {
                        g.DrawString(text, fontCalcResult, brush, xx + dx, yy + dy);
                    }
                    else
                    {
                        g.TranslateTransform(xx, yy);
                        g.RotateTransform(180.0f);
                        g.DrawString(text, fontCalcResult, brush, dx, dy);
                        g.ResetTransform();
                    }
                    if (!shadow && IsHitTestable())
                    {
                        Matrix hitMatrix = new Matrix();
                        hitMatrix.Translate(xx, yy);
                        hitMatrix.Rotate((float)angle);
                        Region hitReg = new Region(new RectangleF(dx, dy, sz.Width, sz.Height));
                        hitReg.Transform(hitMatrix);
                        hitMatrix.Dispose();
                        if (spot == null)
                        {
                            spot = new HitTestSpot(this);
                        }
                        spot.AppendRegion(hitReg);
                        hitReg.Dispose();
                    }
                }
                else
                {
                    // For 90 and 270 degrees the text's width lies across the axis. The anchor
                    // shift therefore uses dx where the 0/180 case uses dy, and the reverse. The
                    // drawing then goes through the rotated path below with the centring dx and
                    // dy.
                    if (angle == 90.0 || angle == 270.0)
                    {
                        if (lgi.IsVertical)
                        {
                            switch (alignOrth)
                            {
                                case C1GaugeAlignment.Out:
                                    y = orthInvert ? (y + dx) : (y - dx);
                                    break;
                                case C1GaugeAlignment.In:
                                    y = orthInvert ? (y - dx) : (y + dx);
                                    break;
                            }
                            switch (alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    x = vertInvert ? (x + dy) : (x - dy);
                                    break;
                                case C1GaugeAlignment.In:
                                    x = vertInvert ? (x - dy) : (x + dy);
                                    break;
                            }
                        }
                        else
                        {
                            switch (alignOrth)
                            {
                                case C1GaugeAlignment.Out:
                                    x = orthInvert ? (x + dy) : (x - dy);
                                    break;
                                case C1GaugeAlignment.In:
                                    x = orthInvert ? (x - dy) : (x + dy);
                                    break;
                            }
                            switch (alignVert)
                            {
                                case C1GaugeAlignment.Out:
                                    y = vertInvert ? (y + dx) : (y - dx);
                                    break;
                                case C1GaugeAlignment.In:
                                    y = vertInvert ? (y - dx) : (y + dx);
                                    break;
                            }
                        }
                    }
                    else if (lgi.IsVertical)
                    {
                        // For other angles the anchor stays put. Instead, dx and dy pick which
                        // corner or edge of the text rectangle sits on it, before the rotation by
                        // TextAngle.
                        switch (alignOrth)
                        {
                            case C1GaugeAlignment.Out:
                                dy = orthInvert ? (-sz.Height) : 0;
                                break;
                            case C1GaugeAlignment.In:
                                dy = orthInvert ? 0 : (-sz.Height);
                                break;
                        }
                        switch (alignVert)
                        {
                            case C1GaugeAlignment.Out:
                                dx = vertInvert ? (-sz.Width) : 0;
                                break;
                            case C1GaugeAlignment.In:
                                dx = vertInvert ? 0 : (-sz.Width);
                                break;
                        }
                    }
                    else
                    {
                        switch (alignOrth)
                        {
                            case C1GaugeAlignment.Out:
                                dx = orthInvert ? (-sz.Width) : 0;
                                break;
                            case C1GaugeAlignment.In:
                                dx = orthInvert ? 0 : (-sz.Width);
                                break;
                        }
                        switch (alignVert)
                        {
                            case C1GaugeAlignment.Out:
                                dy = vertInvert ? (-sz.Height) : 0;
                                break;
                            case C1GaugeAlignment.In:
                                dy = vertInvert ? 0 : (-sz.Height);
                                break;
                        }
                    }
                    // Shadow offsets are added last, so the shadow copy keeps the same alignment
                    // and rotation as the label.
                    float xxx = (float)(dxShadow + x);
                    float yyy = (float)(dyShadow + y);

                    g.TranslateTransform(xxx, yyy);
                    g.RotateTransform((float)angle);
                    g.DrawString(text, fontCalcResult, brush, dx, dy);
                    g.ResetTransform();
                    if (!shadow && IsHitTestable())
                    {
                        Matrix hitMatrix = new Matrix();
                        hitMatrix.Translate(xxx, yyy);
                        hitMatrix.Rotate((float)angle);
                        Region hitReg = new Region(new RectangleF(dx, dy, sz.Width, sz.Height));
                        hitReg.Transform(hitMatrix);
                        hitMatrix.Dispose();
                        if (spot == null)
                        {
                            spot = new HitTestSpot(this);
                        }
                        spot.AppendRegion(hitReg);
                        hitReg.Dispose();
                    }
                }
            }
            if (brush != null)
            {
                brush.Dispose();
            }
            if (bonAllocatedFont)
            {
                fontCalcResult.Dispose();
            }
        }

        /// <summary>
        /// Looks the name up first in the owning gauge's common fonts, then in the container's. It
        /// returns null when the name is empty or found in neither, and the caller then uses the
        /// label's own settings.
        /// </summary>
        private CommonFont GetCommonFont()
        {
            CommonFont cf = null;
            string name = CommonFontName;
            if (name.Length > 0)
            {
                cf = Owner.CommonFonts[name];
                if (cf == null)
                {
                    cf = Owner.GaugeContainer.CommonFonts[name];
                }
            }
            return cf;
        }
    }
}
