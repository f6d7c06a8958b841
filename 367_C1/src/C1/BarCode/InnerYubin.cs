/*
 * Converts a string of digits, '-', the letters A to Z and eight characters in the 0xC1 to 0xC8
 * range into a row of numeric codes, then sizes and draws each code as three bars. OnConvertCode
 * has to run first because it fills ht, which CalculateAutoModuleSize, OnCalculateSize and
 * OnRender all read. Each symbol becomes a start code, exactly 20 data codes (padded or cut to
 * fit), a mod-19 check code and a stop code. Drawing turns each code into three bars by looking it
 * up in CODEMAP, and CHARMAP turns input characters into codes.
 */
using System;
using Size = C1.Win.Interop.Size;

namespace C1.BarCode
{
    internal class InnerYubin : InnerBarCodeBase
    {
        /// <summary>
        /// Marks a CHARMAP entry that yields only one code. 255 is far beyond the highest CODEMAP
        /// index, so it can never be mistaken for a real code.
        /// </summary>
        private const byte ND = 255;
        /// <summary>
        /// Code written into every unused data slot so the data area always holds 20 codes.
        /// </summary>
        private const byte CODE_CC4 = 14;

        /// <summary>
        /// Builds ht from m_Symbol. Each character yields one code, or two for letters. For example
        /// 'M' gives 12 then 2, and '5' gives just 5.
        /// </summary>
        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            // Letters take two codes each, so a string within this limit can still overflow the
            // data area. The break and the truncation below handle that case.
            if (m_Symbol.Length > 20)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }

            // Holds the start code, up to 22 data codes before the cut, then the check and stop
            // codes. The highest index written is 22.
            byte[] codes = new byte[24];
            int count = 0;
            codes[count++] = 19; //start code
            for (int i = 0; i < m_Symbol.Length; i++)
            {
                int index = 0;
                // Linear search that stops at the '\0' sentinel at the end of CHARMAP.Datas. An
                // input '\0' also lands on the sentinel, so it is rejected as BadValue.
                while (CHARMAP.Datas[index].Char != 0 && CHARMAP.Datas[index].Char != m_Symbol[i])
                {
                    index++;
                }
                if (CHARMAP.Datas[index].Char == 0)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
                codes[count++] = CHARMAP.Datas[index].Val1;
                if (CHARMAP.Datas[index].Val2 != ND)
                {
                    codes[count++] = CHARMAP.Datas[index].Val2;
                }
                // Stops once more than 20 data codes exist. A letter arriving at count 21 leaves
                // count at 23, and the extra code is dropped just below.
                if (count > 21)
                {
                    break;
                }
            }
            while (count < 21)
            {
                codes[count++] = CODE_CC4;
            }
            // Forces the data region to be exactly indices 1 through 20, discarding any overflow
            // codes.
            count = 21;

            int sum = 0;
            // The sum starts at index 1, so the start code is excluded.
            for (int i = 1; i < count; i++)
            {
                sum += codes[i];
            }
            // Picks the check value that makes the data sum plus check a multiple of 19. For
            // example, a sum of 45 gives 45 % 19 = 7, so the check is 12 and 57 = 3 × 19. A sum
            // that is already a multiple of 19 gives a check of 0.
            int check = sum % 19;
            if (check != 0)
            {
                check = 19 - check;
            }
            codes[count++] = (byte)check;
            codes[count++] = 20; //stop code
            // ht always ends up 23 codes long.
            ht = new byte[count];
            Array.Copy(codes, ht, count);
        }

        /// <summary>
        /// In this formula each code counts as 5 modules plus a 1-module gap, scaled by 10. For 23
        /// codes that is 23×50 + 22×10 = 1370, i.e. 137 modules.
        /// </summary>
        protected override void CalculateAutoModuleSize()
        {
            int count = ht.Length;
            double width = count * 50 + (count - 1) * 10;
            InnerModuleSize = 470d;
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            // A zero clip width turns auto-fitting off and keeps the current module size.
            if (ClipSize.Width == 0d)
            {
                return;
            }
            double clipWidth = ClipSize.Width;
            if (clipWidth < 0d)
            {
                clipWidth = 0d;
            }
            double size = clipWidth * 10d / width;
            // The clip can only enlarge the module, never shrink it. For example, a clip width of
            // 13700 gives 13700×10/1370 = 100, which is below 470, so 470 stays.
            InnerModuleSize = size < InnerModuleSize ? InnerModuleSize : size;
        }

        protected override Size OnCalculateSize()
        {
            int count = ht.Length;
            // Each code is 5 modules wide with a 1-module gap between codes. For 23 codes that is
            // 137 modules.
            m_DataWidth = count * 5 * InnerModuleSize + (count - 1) * InnerModuleSize;
            double width = m_DataWidth;
            double height;
            if (DpiX != -1)
            {
                // The height is 6 modules. When DPI is known it is scaled by DpiY/DpiX so the bars
                // keep their proportions on devices with unequal resolution.
                height = InnerModuleSize * DpiY * 6d / DpiX;
            }
            else
            {
                height = InnerModuleSize * 6d;
            }
            return new Size((int)width, (int)height);
        }

        protected override void OnRender(IDrawingDevice dc, System.Drawing.Color fillColor)
        {
            // Splits the rendered height into three equal bands. Each map value selects which
            // bands a bar covers.
            double unit = m_RealSize.Height / 3d;
            double x = 0d;
            for (int i = 0; i < ht.Length; i++)
            {
                byte[] maps = CODEMAP.Datas[ht[i]].Maps;
                // Every bar slot moves x forward by 2 modules, one for the bar and one for the
                // gap, whether or not a bar is drawn. So each code takes 6 modules.
                for (int j = 0; j < 3; j++, x += InnerModuleSize * 2d)
                {
                    switch (maps[j])
                    {
                        // 1 fills all three bands, 2 covers the first two bands, 3 covers the last
                        // two, and 4 covers only the middle band. A value of 0 draws nothing.
                        case 1:
                            DrawBar(dc, fillColor, x, 0d, x + CalcBarRatio(InnerModuleSize), unit * 3d);
                            break;
                        case 2:
                            DrawBar(dc, fillColor, x, 0d, x + CalcBarRatio(InnerModuleSize), unit * 2d);
                            break;
                        case 3:
                            DrawBar(dc, fillColor, x, unit, x + CalcBarRatio(InnerModuleSize), unit * 3d);
                            break;
                        case 4:
                            DrawBar(dc, fillColor, x, unit, x + CalcBarRatio(InnerModuleSize), unit * 2d);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Three bar kinds per code value. The array index in Datas equals the code value stored in
        /// ht.
        /// </summary>
        private struct CODEMAP
        {
            public CODEMAP(byte b1, byte b2, byte b3)
            {
                Maps = new byte[3];
                Maps[0] = b1;
                Maps[1] = b2;
                Maps[2] = b3;
            }
            public byte[] Maps;

            /// <summary>
            /// Entries 19 and 20 are the start and stop codes written by OnConvertCode, and each
            /// includes an empty slot (0). Appending entries shifts nothing, but reordering them
            /// changes every symbol.
            /// </summary>
            public static CODEMAP[] Datas = new CODEMAP[]
                        {
                            new CODEMAP(1,4,4),    //0
                            new CODEMAP(1,1,4),    //1
                            new CODEMAP(1,3,2),    //2
                            new CODEMAP(3,1,2),    //3
                            new CODEMAP(1,2,3),    //4
                            new CODEMAP(1,4,1),    //5
                            new CODEMAP(3,2,1),    //6
                            new CODEMAP(2,1,3),    //7
                            new CODEMAP(2,3,1),    //8
                            new CODEMAP(4,1,1),    //9
                            new CODEMAP(4,1,4),    //10
                            new CODEMAP(3,2,4),    //11
                            new CODEMAP(3,4,2),    //12
                            new CODEMAP(2,3,4),    //13
                            new CODEMAP(4,3,2),    //14
                            new CODEMAP(2,4,3),    //15
                            new CODEMAP(4,2,3),    //16
                            new CODEMAP(4,4,1),    //17
                            new CODEMAP(1,1,1),    //18
                            new CODEMAP(0,1,3),    //19
                            new CODEMAP(3,1,0),    //20
                        };
        }

        /// <summary>
        /// Maps one input character to its first code and an optional second code, where ND means
        /// there is none.
        /// </summary>
        private struct CHARMAP
        {
            public CHARMAP(char ch, byte val1, byte val2)
            {
                Char = ch;
                Val1 = val1;
                Val2 = val2;
            }
            public char Char;
            public byte Val1;
            public byte Val2;

            /// <summary>
            /// Letters map to a prefix code (0xb, 0xc or 0xd) followed by a digit. For example, 'K'
            /// gives 12 and 0. The '\0' entry must stay last because the search stops there.
            /// </summary>
            public static CHARMAP[] Datas = new CHARMAP[]
                        {
                            new CHARMAP('0', 0, ND),
                            new CHARMAP('1', 1, ND),
                            new CHARMAP('2', 2, ND),
                            new CHARMAP('3', 3, ND),
                            new CHARMAP('4', 4, ND),
                            new CHARMAP('5', 5, ND),
                            new CHARMAP('6', 6, ND),
                            new CHARMAP('7', 7, ND),
                            new CHARMAP('8', 8, ND),
                            new CHARMAP('9', 9, ND),
                            new CHARMAP('-', 0xa, ND),
                            new CHARMAP((char)0xc1, 0xb, ND),
                            new CHARMAP((char)0xc2, 0xc, ND),
                            new CHARMAP((char)0xc3, 0xd, ND),
                            new CHARMAP((char)0xc4, 0xe, ND),
                            new CHARMAP((char)0xc5, 0xf, ND),
                            new CHARMAP((char)0xc6, 0x10, ND),
                            new CHARMAP((char)0xc7, 0x11, ND),
                            new CHARMAP((char)0xc8, 0x12, ND),
                            new CHARMAP('A', 0xb, 0),
                            new CHARMAP('B', 0xb, 1),
                            new CHARMAP('C', 0xb, 2),
                            new CHARMAP('D', 0xb, 3),
                            new CHARMAP('E', 0xb, 4),
                            new CHARMAP('F', 0xb, 5),
                            new CHARMAP('G', 0xb, 6),
                            new CHARMAP('H', 0xb, 7),
                            new CHARMAP('I', 0xb, 8),
                            new CHARMAP('J', 0xb, 9),
                            new CHARMAP('K', 0xc, 0),
                            new CHARMAP('L', 0xc, 1),
                            new CHARMAP('M', 0xc, 2),
                            new CHARMAP('N', 0xc, 3),
                            new CHARMAP('O', 0xc, 4),
                            new CHARMAP('P', 0xc, 5),
                            new CHARMAP('Q', 0xc, 6),
                            new CHARMAP('R', 0xc, 7),
                            new CHARMAP('S', 0xc, 8),
                            new CHARMAP('T', 0xc, 9),
                            new CHARMAP('U', 0xd, 0),
                            new CHARMAP('V', 0xd, 1),
                            new CHARMAP('W', 0xd, 2),
                            new CHARMAP('X', 0xd, 3),
                            new CHARMAP('Y', 0xd, 4),
                            new CHARMAP('Z', 0xd, 5),
                            new CHARMAP('\x00', 0x0, 0x0)
                        };
        }
    }
}
