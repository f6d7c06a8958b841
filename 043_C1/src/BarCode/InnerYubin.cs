/*
 * Turns a symbol string of at most 20 characters into a list of values from 0 to 20, stored in hg,
 * and draws each value as three bars taken from a fixed pattern table. OnConvertCode builds hg
 * from a start value, the mapped data values, padding, a check value and a stop value.
 * CalculateAutoModuleSize, OnCalculateSize and OnRender all read hg, so OnConvertCode must run
 * before them. CalculateAutoModuleSize sets InnerModuleSize, which the size and render steps use
 * as the bar pitch. Each value takes six modules along the symbol, and each bar covers one of four
 * vertical spans built from thirds of the height.
 */
using System;
using System.Drawing;


namespace C1.BarCode
{
	internal class InnerYubin : InnerBarCodeBase
	{
		/// <summary>
		/// Row k holds the three bar kinds for value k, so the 21 rows cover every value hg can
		/// hold (0 to 20). Kind 0 draws nothing, and kinds 1 to 4 pick a vertical span in OnRender.
		/// </summary>
		private struct CODEMAP
		{
    		public byte[] Maps;

		    public CODEMAP(byte b1, byte b2, byte b3)
			{
				Maps = new byte[3];
                Maps[0] = b1;
                Maps[1] = b2;
                Maps[2] = b3;
			}

			public static CODEMAP[] Datas =
			{
				new CODEMAP(1, 4, 4), 
				new CODEMAP(1, 1, 4), 
				new CODEMAP(1, 3, 2), 
				new CODEMAP(3, 1, 2), 
				new CODEMAP(1, 2, 3), 
				new CODEMAP(1, 4, 1), 
				new CODEMAP(3, 2, 1), 
				new CODEMAP(2, 1, 3), 
				new CODEMAP(2, 3, 1), 
				new CODEMAP(4, 1, 1), 
				new CODEMAP(4, 1, 4), 
				new CODEMAP(3, 2, 4), 
				new CODEMAP(3, 4, 2), 
				new CODEMAP(2, 3, 4), 
				new CODEMAP(4, 3, 2), 
				new CODEMAP(2, 4, 3), 
				new CODEMAP(4, 2, 3), 
				new CODEMAP(4, 4, 1), 
				new CODEMAP(1, 1, 1), 
				new CODEMAP(0, 1, 3), 
				new CODEMAP(3, 1, 0), 
			};
		}

		/// <summary>
		/// Maps each allowed character to one value, or to two values when Val2 is not ND; letters
		/// become a prefix of 11, 12 or 13 followed by a digit value from 0 to 9. The last entry,
		/// whose Char is 0, is the sentinel that ends the lookup.
		/// </summary>
		private struct CHARMAP
		{
    		public char Char;
    		public byte Val1;
    		public byte Val2;

		    public CHARMAP(char ch, byte val1, byte val2)
			{
				Char = ch;
				Val1 = val1;
				Val2 = val2;
			}

			public static CHARMAP[] Datas =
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
				new CHARMAP('-', 10, ND),
				new CHARMAP('Á', 11, ND), 
				new CHARMAP('Â', 12, ND), 
				new CHARMAP('Ã', 13, ND), 
				new CHARMAP('Ä', 14, ND), 
				new CHARMAP('Å', 15, ND), 
				new CHARMAP('Æ', 16, ND), 
				new CHARMAP('Ç', 17, ND), 
				new CHARMAP('È', 18, ND), 
				new CHARMAP('A', 11,  0),
				new CHARMAP('B', 11,  1),
				new CHARMAP('C', 11,  2),
				new CHARMAP('D', 11,  3),
				new CHARMAP('E', 11,  4),
				new CHARMAP('F', 11,  5),
				new CHARMAP('G', 11,  6),
				new CHARMAP('H', 11,  7),
				new CHARMAP('I', 11,  8),
				new CHARMAP('J', 11,  9), 
				new CHARMAP('K', 12,  0), 
				new CHARMAP('L', 12,  1),
				new CHARMAP('M', 12,  2),
				new CHARMAP('N', 12,  3),
				new CHARMAP('O', 12,  4),
				new CHARMAP('P', 12,  5),
				new CHARMAP('Q', 12,  6),
				new CHARMAP('R', 12,  7),
				new CHARMAP('S', 12,  8),
				new CHARMAP('T', 12,  9), 
				new CHARMAP('U', 13,  0), 
				new CHARMAP('V', 13,  1),
				new CHARMAP('W', 13,  2),
				new CHARMAP('X', 13,  3),
				new CHARMAP('Y', 13,  4),
				new CHARMAP('Z', 13,  5),

				new CHARMAP((Char)0, 0, 0),	// 结尾
			};
		}

		private const byte ND		= 0xFF;		//no data	
		private const byte CODE_CC4	= 0x0E;		//CC4

		protected override void OnConvertCode()
		{
			base.OnConvertCode();
			// The limit counts characters, not values, so letters that emit two values can still
			// overflow the 20 data slots; that overflow is cut below.
			if (m_Symbol.Length > 20)
			{
				throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
			}

            // Holds the start value, data values, check and stop, with room for the one extra
            // value a two-value character can write before the loop breaks; at most 23 slots are
            // used.
            Byte[] sbuf = new Byte[24];
            int bi, j;
		    int i = 0;

            sbuf[i++] = 0x13;      // Start character
	        for (bi = 0; bi < m_Symbol.Length; bi++)
	        {
	            // Linear search that stops at the first matching character or at the sentinel; an
	            // unmatched character reaches the sentinel and fails just below.
	            for (j = 0; CHARMAP.Datas[j].Char != 0; j++)
	            {
	                if (CHARMAP.Datas[j].Char == m_Symbol[bi])
	                {
		                break;
	                }
	            }
	            if (CHARMAP.Datas[j].Char == 0)
	            {
		            throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
	            }
                
   				sbuf[i++] = CHARMAP.Datas[j].Val1;

				if (CHARMAP.Datas[j].Val2 != ND)
				{
                    sbuf[i++] = CHARMAP.Datas[j].Val2;
				}

				// The loop can exit with i at 22 or 23.
				if (i > 21)	// Stop once the data fills the space before the check symbol.
				{
					break;
				}
			}

			// Short data is padded with CODE_CC4 up to index 20; for example "123" gives values 1,
			// 2, 3 followed by 17 padding values.
			while (i < 21)	// Fill it in.
			{
                sbuf[i] = CODE_CC4;
				i++;
			}

			// Resetting i drops any data written at index 21 or 22; those slots then take the
			// check and stop values.
			i = 21;     // Total length including check symbol remains 21.
	        int sum = 0;
	        // The sum starts at index 1, so the start value is left out of the check.
	        for (bi = 1; bi < i; bi++)
	        {
		        sum += sbuf[bi];
	        }

	        int remain = sum % 19;

			// Check symbol
			if (remain != 0)
			{
				// The check makes the sum plus the check a multiple of 19: a sum of 45 leaves 7,
				// giving a check of 12, and 45 + 12 = 57 = 3 × 19. A remainder of 0 gives a check
				// of 0.
				remain = 19 - remain;
			}

            sbuf[i++] = (byte)remain;


			// Terminating character
            sbuf[i++] = 0x14;

			// hg always ends up with 23 values.
			hg = new byte[i];
			Array.Copy(sbuf, hg, i);
		}

		protected override void CalculateAutoModuleSize()
		{
			//===============================================
			//高度等于条码的高度，也等于数据的宽度。
			//宽度每个数据 ＝ 背景条 ＋ 间距条 的像素个数之和 ＝ 50 + 10。
			//===============================================
			int dataCount = hg.Length;
			// Measured in tenths of a module, this is (6n − 1) modules: for 23 values, 23 × 50 +
			// 22 × 10 = 1370, which is 137 modules.
			double dwWidth = dataCount * 50 + (dataCount - 1) * 10;
			dwWidth += 0;

			InnerModuleSize = 470;

			if (DpiX != -1)
			{
				ConvertModuleSize();
			}

			double dwSize;
			if (ClipSize.Width == 0)
			{	// AUTO，模块宽就取默认值就可以了。
				dwSize = InnerModuleSize;
			}
			else
			{	// 不是AUTO，则用ClipSize计算
				double width = ClipSize.Width;
				if (width < 0)
				{
					width = 0;
				}
				// Dividing by the tenths-based total gives the size of one module; a width of
				// 137000 gives 1370000 / 1370 = 1000, which is kept because it exceeds the current
				// size. Smaller results leave the current size in place.
				dwSize = (width * 10) / dwWidth;
				InnerModuleSize = dwSize < InnerModuleSize ? InnerModuleSize : dwSize;
			}
		}

		protected override Win.Interop.Size OnCalculateSize()
		{
			double dwWidth;

			int dataCount = hg.Length;
            // Each value takes 5 modules plus a 1-module gap before the next, so 23 values span
            // 137 modules.
            m_DataWidth = dataCount * 5 * InnerModuleSize + (dataCount - 1) * InnerModuleSize;

			double dwHeight = m_DataWidth;
			if (DpiX != -1)
			{
                // The extent is six modules, scaled by DpiY/DpiX when a DPI is known.
                dwWidth = InnerModuleSize * DpiY * 6 / DpiX;
			}
			else
			{
                dwWidth = InnerModuleSize * 6;
			}
			// The data length is passed as the first Size argument and the six-module extent as
			// the second.
			return new Win.Interop.Size((int)dwHeight, (int)dwWidth);
		}

		protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			// A third of the rendered height; each bar kind picks which thirds its bar covers.
			double barWidth = m_RealSize.Height / 3.0;

            int dataCount = hg.Length;
			double tmpBegin = 0;
            for (int i = 0; i < dataCount; i++)
            {
                byte[] Map = CODEMAP.Datas[hg[i]].Maps;
                // x advances two modules per bar, so each value uses six modules.
                for (int j = 0; j < 3; tmpBegin += InnerModuleSize * 2, j++)
				{
					switch (Map[j])
					{
						// Kind 1 spans 0 to 3 thirds, kind 2 spans 0 to 2, kind 3 spans 1 to 3 and
						// kind 4 spans 1 to 2. Kind 0 matches no case and leaves an empty slot.
						case 1:
							DrawBar(dc, fillColor, tmpBegin, 0, tmpBegin + CalcBarRatio(InnerModuleSize), barWidth * 3);
							break;
						case 2:
							DrawBar(dc, fillColor, tmpBegin, 0, tmpBegin + CalcBarRatio(InnerModuleSize), barWidth * 2);
							break;
						case 3:
							DrawBar(dc, fillColor, tmpBegin, barWidth, tmpBegin + CalcBarRatio(InnerModuleSize), barWidth * 3);
							break;
						case 4:
							DrawBar(dc, fillColor, tmpBegin, barWidth, tmpBegin + CalcBarRatio(InnerModuleSize), barWidth * 2);
							break;
					}
				}
            }
		}
	}
}
