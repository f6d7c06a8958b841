/*
 * Lays out and draws a stacked symbol whose m_byBarCodes holds 21 element widths per character,
 * split into RowCount rows of up to groupCount characters each. m_PreCalcBars computes the row
 * width in modules (49 per character plus 4) and lowers RowCount until no row would be empty.
 * AdjustModuleWidth and GetSymbolSize both call it, to fit the module width and to size the
 * symbol, and DrawBars relies on the RowCount it leaves behind. With an interleaved quiet zone and
 * only one row, or at most two characters, each step defers to RowBarCodeBase. Rows are separated
 * by three bands, each one module high: one filled from the spaces of the row above, a checker
 * strip, and one filled from the spaces of the row below.
 */
using C1.BarCode;
using C1.Win.Interop;

internal class Pdf417Barcode : RowBarCodeBase
{
    /// <summary>
    /// Requested row count. m_PreCalcBars may lower it in place, so after layout it can be smaller
    /// than the value that was set.
    /// </summary>
    public int RowCount = 2;

    /// <summary>
    /// Returns the symbol width in modules, or 0 to make callers fall back to the base class.
    /// groupCount is the ceiling of characters per row, and rows are then dropped while the last
    /// one would get no character. Example: 5 characters and RowCount 4 give groupCount 2; 2 × 4 −
    /// 5 = 3 ≥ 2 drops RowCount to 3 (rows of 2, 2 and 1), and the result is 2 × 49 + 4 = 102.
    /// </summary>
    private double m_PreCalcBars()
    {
        const int patternsOneChar = 21;
        int groupLength = m_byBarCodes.Length / patternsOneChar;

        if (m_iqz == EnumInterleavedQuietZone.None && RowCount > groupLength)
            RowCount = groupLength;
        int groupCount = groupLength / RowCount;
        groupCount += groupLength % RowCount != 0 ? 1 : 0;

        switch (m_iqz)
        {
            case EnumInterleavedQuietZone.None:
                break;
            default:
                // This is the same fallback condition DrawBars tests before calling base.DrawBars.
                if (RowCount == 1 || groupLength <= 2)
                    return 0;
                // With a quiet zone a row holds at least two characters. For example, 3 characters
                // in 3 rows still give groupCount 2, and the loop below then reduces RowCount to
                // 2.
                groupCount = (groupCount > 2) ? groupCount : 2;
                if (RowCount > groupLength)
                    RowCount = groupLength;
                break;
        }
        while ((int)(groupCount * RowCount - groupLength) >= (groupCount))
            RowCount--;

        return groupCount * 49 + 4;
    }

    protected override void AdjustModuleWidth()
    {
        // x is the row width in modules from m_PreCalcBars; 0 means the base class handles the
        // whole layout.
        double x = m_PreCalcBars();

        if (x == 0)
        {
            base.AdjustModuleWidth();

            return;
        }

        // 250 is the starting module width and, after m_nSetPixelsParams, the floor for the fitted
        // value.
        m_db_PWIDTH = 250;

        if (m_lInitType != -1)
            m_nSetPixelsParams();

        double value;

        double r_width = m_rect.Width;
        if (r_width < 0) r_width = 0;
        double r_height = m_rect.Height;
        if (r_height < 0) r_height = 0;
        // Fits the module width as m_rect.Width / x, since the ×10 and /10 cancel. With a Width of
        // -1 the current m_db_PWIDTH is kept.
        if (m_rect.Width != -1)
            value = r_width * 10 / x / 10;
        else
            value = m_db_PWIDTH;

        if (m_rect.Height != -1)
        {
            // The height budget is 10 modules per row plus 3 per gap, so 3 rows divide the height
            // by 36. The smaller of the width fit and the height fit wins.
            double valueh = r_height * 10 / ((RowCount - 1) * 3 + 10 * RowCount) / 10;
            if (valueh < value)
                value = valueh;
        }

        // The result never drops below the floor. For example, a width of 15100 over 151 modules
        // gives 100, which is raised to 250.
        if (value < m_db_PWIDTH)
            value = m_db_PWIDTH;

        m_db_PWIDTH = value;
    }

    protected override Size GetSymbolSize()
    {
        double x;
        double y;
        bool HaveIQZ = m_iqz != EnumInterleavedQuietZone.None;

        double newpixelwidth = m_PreCalcBars();
        if (newpixelwidth == 0)
            return base.GetSymbolSize();

        m_Width = newpixelwidth * m_db_PWIDTH;

        x = m_Width;

        // m_Height is the module width, scaled by m_db_PHEIGHT / m_lInitType when that is set, and
        // at least 1.
        m_Height = m_db_PWIDTH;
        if (m_lInitType != -1)
            m_Height = m_Height * m_db_PHEIGHT / m_lInitType;
        if (m_Height < 1) m_Height = 1;

        double hb; //bar height;          

        // Row height defaults to 34 module heights. A height that is already set is kept, but
        // raised to at least 10 module heights, or 34 with a quiet zone.
        hb = m_Height * 34;

        double hbUpQZ = m_Height * (m_iqz == EnumInterleavedQuietZone.None ? 10 : 34);
        if (m_db_HEIGHT == -1)
            m_db_HEIGHT = hb;
        if (m_db_HEIGHT < hbUpQZ)
            m_db_HEIGHT = hbUpQZ;

        // Each gap is 3 module heights, matching how far DrawBars moves stB between rows. Example:
        // 3 rows, an m_Height of 250 and the default row height of 8500 give 25500 + 1500 = 27000,
        // plus 250 with a quiet zone.
        y = m_db_HEIGHT * RowCount + (RowCount - 1) * 3 * m_Height + m_Height * (HaveIQZ ? 1 : 0);

        return new Size((int)x, (int)y);
    }

    protected override void DrawBars(IDrawingDevice context, System.Drawing.Color colLinesColor)
    {
        double HMin = m_db_PWIDTH;
        double stB = 0;

        double firstX = 0; //X - начало первого знака       

        int pos, j;

        const int patternsOneChar = 21;
        int groupLength = m_byBarCodes.Length / patternsOneChar;

        bool HaveIQZ = m_iqz != EnumInterleavedQuietZone.None;

        // Recomputed with the RowCount that m_PreCalcBars left; the row reduction is not repeated
        // here.
        int groupCount = groupLength / RowCount;
        groupCount += groupLength % RowCount != 0 ? 1 : 0;
        // With a quiet zone, this vertical offset is added to every rectangle drawn.
        double offsIquzWhite = HaveIQZ ? m_nDDistanceToBarHeight(HMin) : 0;

        switch (m_iqz)
        {
            case EnumInterleavedQuietZone.None:
                break;
            default:
                if (RowCount == 1 || groupLength <= 2)
                {
                    base.DrawBars(context, colLinesColor);
                    return;
                }
                groupCount = (groupCount > 2) ? groupCount : 2;
                break;
        }

        // Alternates between bar and space for every element and carries over between rows.
        // Elements are drawn only on the bar phase, and the first row starts on a space.
        bool isEvenbit = false;
        for (j = 0; j < RowCount; j++)
        {
            // Every row holds groupCount characters except the last, which gets the rest: 5
            // characters in 3 rows give 2, 2 and 1.
            int nPairsNow = j + 1 < RowCount ? groupCount : groupLength - j * groupCount;

            // Odd rows with an even number of characters are laid out right to left. cIquz starts
            // at the row's full width and denominatorIquz is negative, so each step moves left.
            bool needRev = (j % 2) == 1 && (nPairsNow % 2) == 0;

            int firstPos = j * patternsOneChar * groupCount;
            int lastPos = firstPos + nPairsNow * patternsOneChar;

            double denominatorIquz = needRev ? -HMin : HMin;

            //Блок в зону iquz
            double cIquz = needRev ? (nPairsNow * 49 + 4) * HMin : 0;
            // Separator fills are clipped to this x range, which keeps the first 4 modules and the
            // last 4 modules of the row clear.
            double firstIquzSign = HMin * 4;
            double lastIquzSign = HMin * (nPairsNow * 49);

            // Выводим 1-полосы первой и второй цифр
            if (isEvenbit)
            {
                // This is the first of two one-module elements before the characters; which of
                // them is drawn depends on the phase held in isEvenbit.
                m_nDrawRectangleStroke(context, colLinesColor, firstX + cIquz, stB + offsIquzWhite, firstX + cIquz + m_nDDistanceToBarHeight(denominatorIquz), stB + m_db_HEIGHT + offsIquzWhite);
            }
            isEvenbit = !isEvenbit;
            cIquz += denominatorIquz;

            if (isEvenbit)
            {
                m_nDrawRectangleStroke(context,
                    colLinesColor, firstX + cIquz, stB + offsIquzWhite, firstX + cIquz + m_nDDistanceToBarHeight(denominatorIquz), stB + m_db_HEIGHT + offsIquzWhite);
            }
            isEvenbit = !isEvenbit;
            cIquz += denominatorIquz;


            for (pos = firstPos; pos < lastPos; pos++)
            {
                // Each entry is an element width in modules and moves cIquz on by that many
                // modules.
                int cw = m_byBarCodes[pos];

                if (isEvenbit)
                    m_nDrawRectangleStroke(context, colLinesColor, firstX + cIquz, stB + offsIquzWhite, firstX + cIquz + m_nDDistanceToBarHeight(denominatorIquz * cw), stB + m_db_HEIGHT + offsIquzWhite);
                else
                {
                    // A space draws nothing in the row itself. Instead it fills the matching strip
                    // of the band below the row when another row follows, and of the band above
                    // when one precedes.
                    int posInCode = pos % patternsOneChar;
                    double start = 0;
                    double end = 0;
                    //Если в середине блока
                    if (posInCode >= 8 && posInCode < 13)
                    {
                        // Spaces at positions 8 to 12 of a character are filled only every other
                        // module, so a 3-module space gets blocks at modules 0 and 2. start stays
                        // 0 here, so the clipped fill below is skipped.
                        double start1 = cIquz;
                        int bit;

                        for (bit = 0; bit < cw; bit += 2)
                        {
                            if (j + 1 < RowCount)
                                m_nDrawRectangleStroke(context, colLinesColor, firstX + start1, stB + m_db_HEIGHT + offsIquzWhite,
                                    firstX + (start1 + denominatorIquz), stB + m_db_HEIGHT + m_Height + offsIquzWhite);
                            if (m_iqz != EnumInterleavedQuietZone.None)
                                if (j + 1 < RowCount)
                                    m_nDrawRectangleStroke(context, colLinesColor, firstX + start1, stB + offsIquzWhite
                                        - m_nDDistanceToBarHeight(HMin), firstX + (start1 + denominatorIquz), stB + offsIquzWhite);

                            if (j > 0)
                                m_nDrawRectangleStroke(context, colLinesColor, firstX + start1, stB - m_Height + offsIquzWhite,
                                    firstX + (start1 + denominatorIquz), stB + offsIquzWhite);
                            start1 = start1 + denominatorIquz * 2;
                        }
                    }
                    else //Если в начале или в конце блока
                    {
                        start = cIquz;
                        end = cIquz + denominatorIquz * cw;
                        if (end < start)
                        {
                            // The swap keeps start below end in right-to-left rows.
                            double dd = start;
                            start = end;
                            end = dd;
                        }
                    }
                    if (start != 0)
                    {
                        if (start < firstIquzSign)
                            start = firstIquzSign;
                        if (end > lastIquzSign)
                            end = lastIquzSign;
                        if (end > start)
                        {
                            if (j + 1 < RowCount)
                                m_nDrawRectangleStroke(context, colLinesColor, firstX + start, stB + m_db_HEIGHT + offsIquzWhite,
                                    firstX + end, stB + m_db_HEIGHT + m_Height + offsIquzWhite);
                            // With a quiet zone, the same strip is also drawn in the band of
                            // height m_nDDistanceToBarHeight(HMin) just above the row, but only on
                            // rows that have a row below.
                            if (m_iqz != EnumInterleavedQuietZone.None)
                                if (j + 1 < RowCount)
                                    m_nDrawRectangleStroke(context, colLinesColor, firstX + start, stB + offsIquzWhite
                                        - m_nDDistanceToBarHeight(HMin), firstX + end, stB + offsIquzWhite);

                            if (j > 0)
                                m_nDrawRectangleStroke(context, colLinesColor,
                                firstX + start, stB - m_Height + offsIquzWhite,
                                firstX + end, stB + offsIquzWhite);
                        }
                    }
                }

                cIquz += denominatorIquz * cw;
                isEvenbit = !isEvenbit;
            }

            // If the phase is on a space, one module is skipped so that the closing one-module
            // element lands on a bar.
            if (!isEvenbit)
                cIquz = cIquz + denominatorIquz;    //Последняя полоса
            m_nDrawRectangleStroke(context, colLinesColor, firstX + cIquz, stB + offsIquzWhite, firstX + cIquz
                + m_nDDistanceToBarHeight(denominatorIquz), stB + offsIquzWhite + m_db_HEIGHT);
            // stB moves past the row and the band filled from its spaces.
            stB = stB + m_db_HEIGHT + m_Height;

            if (j + 1 < RowCount)
            {
                // Draws the middle separator band: one-module blocks at a two-module pitch, from
                // module 5 up to module 49·n.
                cIquz = firstIquzSign + HMin;
                while (cIquz < lastIquzSign)
                {
                    m_nDrawRectangleStroke(context, colLinesColor,
                        firstX + cIquz, stB + offsIquzWhite, firstX + cIquz + HMin,
                        stB + m_Height + offsIquzWhite);
                    cIquz += HMin * 2;
                }
            }
            // Skips the checker band and the band above the next row, so rows sit 3 module heights
            // apart, as GetSymbolSize assumes.
            stB = stB + 2 * m_Height;
        }
    }     //DrawBarcode
}     //class
