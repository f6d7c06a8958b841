/*
 * Encodes a value of up to 20 characters into pattern indices and draws each pattern as bars of
 * different vertical extents. EncodeBarData fills nv with a start index (19), one or two codewords
 * per character from the lookup table, padding, a mod-19 check value and a stop index (20).
 * CalculateLayout and CalculateSize then derive m and the symbol size from nv's length, and
 * DrawBars walks nv through BarPattern.Patterns. EncodeBarData must run before the layout, size
 * and drawing overrides, because all three read nv.
 */
using System;
using C1.BarCode;
using C1.Win.Interop;

internal class MicroPdfBarcode : BarCodeBase
{
    /// <summary>
    /// Holds three element widths per pattern, and nv values index Patterns directly, so every
    /// encoded byte must be 0 to 20. In DrawBars a width of 1 to 4 picks one of four vertical
    /// extents. A width of 0 draws nothing and does not advance the pen, so the start pattern (19)
    /// and the stop pattern (20) each give two bars.
    /// </summary>
    private struct BarPattern
    {
        public byte[] Widths;
        public BarPattern(byte cBit1, byte cBit2, byte cBit3)
        {
            Widths = new byte[3];
            Widths[0] = cBit1;
            Widths[1] = cBit2;
            Widths[2] = cBit3;
        }

        public static BarPattern[] Patterns = {

    new BarPattern(1,4,4),
	new BarPattern(1,1,4),
	new BarPattern(1,3,2),
	new BarPattern(3,1,2),
	new BarPattern(1,2,3),
	new BarPattern(1,4,1),
	new BarPattern(3,2,1),
	new BarPattern(2,1,3),
	new BarPattern(2,3,1),
	new BarPattern(4,1,1),
	new BarPattern(4,1,4),
	new BarPattern(3,2,4),
	new BarPattern(3,4,2),
	new BarPattern(2,3,4),
	new BarPattern(4,3,2),
	new BarPattern(2,4,3),
	new BarPattern(4,2,3),
	new BarPattern(4,4,1),
	new BarPattern(1,1,1),
	new BarPattern(0,1,3),
	new BarPattern(3,1,0)

                };
    }
    /// <summary>
    /// Maps an input character to one codeword and an optional second one. A SubCodeword of
    /// CS_MSI_DIGIT (0xFF) means the character emits a single codeword. Letters emit two: a row
    /// codeword of 11, 12 or 13 followed by 0 to 9, so 'M' becomes 12, 2. The '\0' row ends the
    /// linear search in EncodeBarData.
    /// </summary>
    private struct CharacterEntry
    {
        public char Character;
        public byte Codeword;
        public byte SubCodeword;

        public CharacterEntry(char cSym, byte cBits, byte cMod)
        {
            this.Character = cSym;
            this.Codeword = cBits;
            this.SubCodeword = cMod;
        }
        public static CharacterEntry[] Table = {

    new CharacterEntry('0',0,0xFF),
    new CharacterEntry('1',1,0xFF),
    new CharacterEntry('2',2,0xFF),
    new CharacterEntry('3',3,0xFF),
    new CharacterEntry('4',4,0xFF),
    new CharacterEntry('5',5,0xFF),
    new CharacterEntry('6',6,0xFF),
    new CharacterEntry('7',7,0xFF),
    new CharacterEntry('8',8,0xFF),
    new CharacterEntry('9',9,0xFF),
    new CharacterEntry('-',10,0xFF),
    new CharacterEntry('\u00C1',11,0xFF),
    new CharacterEntry('\u00C2',12,0xFF),
    new CharacterEntry('\u00C3',13,0xFF),
    new CharacterEntry('\u00C4',14,0xFF),
    new CharacterEntry('\u00C5',15,0xFF),
    new CharacterEntry('\u00C6',16,0xFF),
    new CharacterEntry('\u00C7',17,0xFF),
    new CharacterEntry('\u00C8',18,0xFF),

    new CharacterEntry('A',11,0),
    new CharacterEntry('B',11,1),
    new CharacterEntry('C',11,2),
    new CharacterEntry('D',11,3),
    new CharacterEntry('E',11,4),
    new CharacterEntry('F',11,5),
    new CharacterEntry('G',11,6),
    new CharacterEntry('H',11,7),
    new CharacterEntry('I',11,8),
    new CharacterEntry('J',11,9),

    new CharacterEntry('K',12,0),
    new CharacterEntry('L',12,1),
    new CharacterEntry('M',12,2),
    new CharacterEntry('N',12,3),
    new CharacterEntry('O',12,4),
    new CharacterEntry('P',12,5),
    new CharacterEntry('Q',12,6),
    new CharacterEntry('R',12,7),
    new CharacterEntry('S',12,8),
    new CharacterEntry('T',12,9),

    new CharacterEntry('U',13,0),
    new CharacterEntry('V',13,1),
    new CharacterEntry('W',13,2),
    new CharacterEntry('X',13,3),
    new CharacterEntry('Y',13,4),
    new CharacterEntry('Z',13,5),
    new CharacterEntry('\0',0,0)
                };
    }
    private const byte CS_MSI_DIGIT = (0xFF);
    private const byte CS_MSI_START = 14;
    
    protected override void EncodeBarData()
    {
        base.EncodeBarData();

        // Only slots 1 to 20 carry data; afterwards the check value is written at index 21 and the
        // stop index at index 22.
        if (Value.Length > 20)
            throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);

        byte[] cBuffer = new byte[24];
        int i, j;
        int nBufferPtr = 0;
        int nLengh;

        // Slot 0 holds the start pattern index and is left out of the checksum.
        cBuffer[nBufferPtr++] = 19;

        for (i = 0; i < Value.Length; i++)
        {
            // The search stops at the matching entry or at the '\0' sentinel. A '\0' in Value also
            // lands on the sentinel and is rejected as BadValue.
            for (j = 0; CharacterEntry.Table[j].Character != (char)0 && CharacterEntry.Table[j].Character != Value[i]; j++) ;
            if (CharacterEntry.Table[j].Character == 0)
                throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue); 

            cBuffer[nBufferPtr++] = CharacterEntry.Table[j].Codeword;
            if (CharacterEntry.Table[j].SubCodeword != CS_MSI_DIGIT)
                cBuffer[nBufferPtr++] = CharacterEntry.Table[j].SubCodeword;
            // Input stops once more than 21 slots are filled; the 24-byte buffer still has room
            // for a two-codeword character written at index 21 or 22.
            if (nBufferPtr > 21) break;
        }
        // Unused data slots up to index 20 are padded with 14, so nv always ends up 23 bytes long.
        for (; nBufferPtr < 21; nBufferPtr++)
            cBuffer[nBufferPtr] = CS_MSI_START;

        nLengh = 21;
        int SumMod = 0;
        for (i = 1; i < nLengh; i++)
        {
            SumMod = SumMod + cBuffer[i];
        }

        // The check value makes the sum of slots 1 to 20, plus itself, a multiple of 19. Example:
        // "12" gives 1 + 2 + 18 × 14 = 255, and 255 % 19 = 8, so the check is 11.
        int nMod = SumMod % 19;
        if (nMod != 0) nMod = 19 - nMod;
        cBuffer[nLengh++] = (byte)nMod;
        cBuffer[nLengh++] = 20;

        nv = new byte[nLengh];
        Array.Copy(cBuffer, nv , nLengh);
    }

 
    // First, we count some parameters, and than change size of elements
    protected override void CalculateLayout()
    {
        double x;

        // Reference width is l·50 + (l−1)·10, which is 1370 for the 23 entries EncodeBarData
        // produces.
        int l = nv.Length;
        double ls = l * 50 + (l - 1) * 10;

        x = ls;

        // m starts at 470 and may be changed by m_r(). The width-derived value can only raise it.
        // Example: a v.Width of 100000 gives 100000 × 10 / 1370 ≈ 730, which replaces m; a width
        // of 20000 gives about 146, so m is kept.
        m = 470;

        if (q != -1)
            m_r();

        if (v.Width == 0)
        {
            return;
        }

        double r_width = v.Width;
        if (r_width < 0)
            r_width = 0;

        double value = r_width * 10 / x;

        if (value < m)
            value = m;

        m = value;
    }
   
    protected override Size CalculateSize()
    {
        double y;
        int l = nv.Length;
        // This simplifies to (6l − 5)·m, which is 133·m for 23 entries. DrawBars draws 3l − 2 bars
        // at a pitch of 2m, so the last bar starts at (6l − 6)·m, and one more m covers it.
        double m_Width = l * 3 * m + (l * 3 - 1) * m - 4 * m;
        double ad = m_Width;

        // Height is six m, scaled by r / q when q is set.
        if (q != -1)
            y = m * r * 6 / q;
        else
            y = m * 6;

        return new Size((int)ad, (int)y);
    }

    protected override void DrawBars(IDrawingDevice colDraw, System.Drawing.Color colLinesColor)
    {
        // Each bar spans one, two or three of these thirds of x.Height.
        double HB = x.Height / 3; // Half Bar

        int l = nv.Length;
        double px = 0;


        for (int i = 0; i < l; i++)
        {
            byte[] CCEIBuf = BarPattern.Patterns[nv[i]].Widths;
            for (int j = 0; j < 3; j++)
            {
                // Width 1 spans 0 to 3·HB, 2 spans 0 to 2·HB, 3 spans HB to 3·HB and 4 spans HB to
                // 2·HB. Only drawn widths move px on by 2m.
                switch ((int)CCEIBuf[j])
                {
                    case 1: m_h(colDraw, colLinesColor, px, 0, px + m_f(m), (double)HB * 3); px = px + m * 2; break;
                    case 2: m_h(colDraw, colLinesColor, px, 0, px + m_f(m), (double)HB * 2); px = px + m * 2; break;
                    case 3: m_h(colDraw, colLinesColor, px, HB, px + m_f(m), (double)HB * 3); px = px + m * 2; break;
                    case 4: m_h(colDraw, colLinesColor, px, HB, px + m_f(m), (double)HB * 2); px = px + m * 2; break;
                    default: break;
                }
            }
        }
    }
}
