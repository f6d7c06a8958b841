/*
 * Lays out and draws a two-row stacked barcode. The first 21 entries of eg form the top row and
 * the next 21 form the bottom row, each alternating space and bar widths in modules.
 * CalculateAutoModuleSize picks the module size from the clip width. OnCalculateSize turns that
 * size into pixels and sets m_DataWidth, m_yModule and MinHeight, which OnRender then reads.
 * Between the rows OnRender draws a separator segment beside each space and a dashed middle
 * pattern; with a composite type everything shifts down one module to leave room for a composite
 * separator above the top row.
 */
using System.Linq;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
    internal class InnerRSS14StackedOmnidirectional : InnerRSS14
    {
        /// <summary>
        /// Total width in modules: 50 for the plain symbol, 57 when a composite component is
        /// attached.
        /// </summary>
        double GetElementCount()
        {
            return GS1CompositeType == GS1CompositeType.None ? 50 : 57;
        }

        protected override void CalculateAutoModuleSize()
        {
            var elementCount = GetElementCount();

            // Default module size before DPI conversion; after any conversion it also serves as
            // the lower bound applied below.
            InnerModuleSize = 250;

            if (base.DpiX != -1)
            {
                ConvertModuleSize();
            }

            double ms;
            // Negative clip widths are treated as zero, so they fall back to the minimum; -1 means
            // no clip and is handled by the next check instead.
            var cw = ClipSize.Width;
            if (cw < 0)
                cw = 0;

            // Spreads the clip width over the element count, since the ×10 and /10 cancel. For
            // example, a width of 25000 over 50 elements gives 500, while 10000 gives 200 and is
            // then raised to the minimum.
            if (ClipSize.Width != -1)
                ms = cw * 10 / elementCount / 10;
            else
                ms = InnerModuleSize;

            if (ms < InnerModuleSize)
                ms = InnerModuleSize;

            InnerModuleSize = ms;
        }

        protected override Size OnCalculateSize()
        {
            double width, height;
            var elementCount = GetElementCount();
            var addSeparatorHeight = GS1CompositeType == GS1CompositeType.None ? 0 : 1;
            m_DataWidth = elementCount * InnerModuleSize;
            width = m_DataWidth;

            // The vertical module follows the horizontal one, rescaled by DpiY/DpiX when DPI is
            // known, and is never less than 1.
            m_yModule = InnerModuleSize;
            if (base.DpiX != -1)
                m_yModule = m_yModule * base.DpiY / base.DpiX;
            if (m_yModule < 1)
                m_yModule = 1;

            // MinHeight is the height of each row: it defaults to 33 vertical modules and is never
            // less than 10.
            if (MinHeight == -1)
                MinHeight = m_yModule * 33;
            if (MinHeight < m_yModule * 10)
                MinHeight = m_yModule * 10;

            // Two rows plus three vertical modules for the separators and middle pattern, plus one
            // for the composite gap. For example, m_yModule 1 with the default MinHeight gives
            // 33*2+3 = 69, or 70 with a composite; the cast truncates.
            height = ((MinHeight * 2) + (m_yModule * 3) + (addSeparatorHeight * m_yModule));
            return new Size((int)width, (int)height);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            var x0 = 0d;
            double x = 0;
            // With a composite type, every y coordinate is pushed down one module, leaving the
            // strip above the top row that DrawCompositeSeperatorBar fills.
            double compositePadding = GS1CompositeType == GS1CompositeType.None ? 0 : InnerModuleSize;
            double px = InnerModuleSize;
            double y = 0;

            // left guard bar
            DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize) + x, MinHeight + compositePadding);
            // The top row's first element starts two modules in, one module after the guard bar's
            // start.
            px += InnerModuleSize;

            // top row elements
            bool type = false;
            // numberOfModules is the total module width of the top row, passed to every composite
            // separator call.
            int numberOfModules = eg.Take(21).Sum(module => module);
            int n = 0;
            for (int i = 0; i < 21; ++i)
            {
                byte v = eg[i];
                // type starts false, so even indices are spaces and odd ones are bars. Only bars
                // are drawn inside the row; each space instead gets a segment in the strip one
                // vertical module below it.
                if (type)
                {
                    DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize * eg[i]) + x, y + MinHeight + compositePadding);
                }
                else
                {
                    int slen = 2;
                    int maxheight = 3;

                    int sn0 = 0, sn1 = 0;
                    double s0 = 0d, s1 = 0d;
                    // Spaces before index 8 are clipped to start at module 4, and sn0/sn1 track
                    // the same span as module counts. For example, at i=0 with px two modules and
                    // width 3, s0 rises to four modules and sn0 to 2, and s1 is five modules, so
                    // the composite call gets a count of 2.
                    if (i < 8)
                    {
                        s0 = px;
                        sn0 = n;

                        s1 = px + InnerModuleSize * v;
                        sn1 = n + v;

                        if (s0 < InnerModuleSize * 4)
                        {
                            s0 = InnerModuleSize * 4;
                            sn0 = slen;
                        }
                        // If clipping leaves nothing, s0 becomes 0, which the later check treats
                        // as nothing to draw; a real start is never 0 because elements begin at
                        // module 2.
                        if (s1 <= s0)
                        {
                            s0 = 0;
                            sn0 = 0;
                        }
                    }
                    else if (i < 11)
                    {
                        // Spaces at indices 8 and 10 get a dashed segment instead: one-module bars
                        // placed every two modules across the space.
                        double px2 = px;
                        for (int j = 0; j < v; j += 2)
                        {
                            DrawBar(dc, fillColor, x0 + px2 + x, y + MinHeight + compositePadding, x0 + px2 + InnerModuleSize + x, y + MinHeight + m_yModule + compositePadding);
                            var compSepY = y + compositePadding;
                            if (GS1CompositeType != GS1CompositeType.None)
                                DrawCompositeSeperatorBar(dc, fillColor, x0 + px2 + x, compSepY - CalcBarRatio(InnerModuleSize), x0 + px2 + InnerModuleSize + x, compSepY, numberOfModules, n + j, 1, slen, maxheight);
                            px2 += InnerModuleSize * 2;
                        }
                    }
                    else
                    {
                        s0 = px;
                        sn0 = n;

                        s1 = px + InnerModuleSize * v;
                        sn1 = n + v;

                        // Spaces after index 10 are clipped to end at module 46, which is module
                        // count 44.
                        if (s1 > InnerModuleSize * 46)
                        {
                            s1 = InnerModuleSize * 46;
                            sn1 = 44;
                        }
                        if (s1 <= s0)
                        {
                            s0 = 0;
                            sn0 = 0;
                        }
                    }

                    if (s0 != 0)
                    {
                        DrawBar(dc, fillColor, x0 + s0 + x, y + MinHeight + compositePadding, x0 + s1 + x, y + MinHeight + m_yModule + compositePadding);
                        var compSepY = y + compositePadding;
                        if (GS1CompositeType != GS1CompositeType.None)
                            DrawCompositeSeperatorBar(dc, fillColor, x0 + s0 + x, compSepY - CalcBarRatio(InnerModuleSize), x0 + s1 + x, compSepY, numberOfModules, sn0, sn1 - sn0 + 1, slen, maxheight);
                    }
                }

                // px and n advance past every element, bar or space.
                px += InnerModuleSize * v;
                n += v;
                type = !type;
            }

            // right guard bar
            DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize) + x, MinHeight + compositePadding);
            // The middle pattern starts at module 5; the loop draws 21 one-module bars two modules
            // apart, the last ending at module 46.
            px = InnerModuleSize * 5;

            // The pattern sits one module below the top row's separator strip.
            y = MinHeight + InnerModuleSize;

            // center finder pattern
            for (int i = 4; i < 46; i += 2)
            {
                DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + InnerModuleSize + x, y + m_yModule + compositePadding);
                px += InnerModuleSize * 2;
            }

            // The bottom row's guard bar is at module 0 rather than 1, while its first element is
            // again at module 2.
            px = 0;
            // The bottom row begins at MinHeight plus three modules.
            y += InnerModuleSize * 2;

            // left guard bar
            DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize) + x, y + MinHeight + compositePadding);
            px += InnerModuleSize * 2;

            // bottom row elements
            for (int i = 21; i < 42; ++i)
            {
                // After the top row's 21 toggles, type is true here, so index 21 is a bar and the
                // even indices are again spaces.
                if (type)
                {
                    DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize * eg[i]) + x, y + MinHeight + compositePadding);
                }
                else
                {
                    double s0 = 0d, s1 = 0d;
                    // Clipping follows the top row's rules with limits at indices 31 and 34,
                    // giving dashes at index 32. Segments go one vertical module above the bottom
                    // row, with no composite separator.
                    if (i < 31)
                    {
                        s0 = px;
                        s1 = px + InnerModuleSize * eg[i];
                        if (s0 < InnerModuleSize * 4)
                            s0 = InnerModuleSize * 4;
                        if (s1 <= s0)
                            s0 = 0;
                    }
                    else if (i < 34)
                    {
                        double px2 = px;
                        for (int j = 0; j < eg[i]; j += 2)
                        {
                            DrawBar(dc, fillColor, x0 + px2 + x, y - m_yModule + compositePadding, x0 + px2 + InnerModuleSize + x, y + compositePadding);
                            px2 += InnerModuleSize * 2;
                        }
                    }
                    else
                    {
                        s0 = px;
                        s1 = px + InnerModuleSize * eg[i];
                        if (s1 > InnerModuleSize * 46)
                            s1 = InnerModuleSize * 46;
                        if (s1 <= s0)
                            s0 = 0;
                    }

                    if (s0 != 0)
                    {
                        DrawBar(dc, fillColor, x0 + s0 + x, y - m_yModule + compositePadding, x0 + s1 + x, y + compositePadding);
                    }
                }

                px += InnerModuleSize * eg[i];
                type = !type;
            }

            // right guard bar
            px += InnerModuleSize;
            // This right guard bar sits one module past the last element, unlike the top row's,
            // which sits directly after it.
            DrawBar(dc, fillColor, x0 + px + x, y + compositePadding, x0 + px + CalcBarRatio(InnerModuleSize) + x, y + MinHeight + compositePadding);
        }
    }
}
