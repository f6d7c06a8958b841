/*
 * Turns a symbol string into a row of four-state bars, then sizes and draws it. OnConvertCode
 * looks each character up in CHARMAP, which gives one or two code indices, and builds fp as a
 * start code, 20 data codes padded with CC4, a modulo-19 check code and a stop code.
 * CalculateAutoModuleSize and OnCalculateSize derive the bar pitch and total size from fp's
 * length. OnRender walks fp and draws the three bars that CODEMAP lists for each code. All three
 * read fp, which OnConvertCode fills, so conversion has to come first.
 */
using C1.Win;
using System;
using System.Drawing;

namespace C1.BarCode
{
    using System;
    using System.Drawing;
    using C1.Win.Interop;

    /// <summary>
    /// YubinBarcoden barecode spec(JapanPost)
    /// http://www.post.japanpost.jp/zipcode/download/mail_dantai.html
    /// </summary>
    internal class InnerYubin : InnerBarCodeBase
    {
        /// <summary>
        /// Marks a CHARMAP entry that yields a single code; OnConvertCode compares Val2 against the
        /// same 0xff value.
        /// </summary>
        const byte ND = 0xFF;

        /// <summary>
        /// Index 14 in CODEMAP.Datas, written into every unused data slot.
        /// </summary>
        const byte CODE_CC4	= 0x0E;

        /// <summary>
        /// Each entry holds three bar kinds drawn left to right, and its array index is the code
        /// value stored in fp. Kind 0 draws nothing, which leaves Start with no first bar and Stop
        /// with no third bar.
        /// </summary>
        struct CODEMAP
        {
            public byte[] Maps;
            public CODEMAP(byte b1,byte b2,byte b3)
            {
                Maps = new byte[3];
                Maps[0] = b1;
                Maps[1] = b2;
                Maps[2] = b3;
            }

            public static CODEMAP[] Datas =
            {
						new CODEMAP( 1, 4, 4),		//0
						new CODEMAP( 1, 1, 4),		//1
						new CODEMAP( 1, 3, 2),		//2
						new CODEMAP( 3, 1, 2),		//3
						new CODEMAP( 1, 2, 3),		//4
						new CODEMAP( 1, 4, 1),		//5
						new CODEMAP( 3, 2, 1),		//6
						new CODEMAP( 2, 1, 3),		//7
						new CODEMAP( 2, 3, 1),		//8
						new CODEMAP( 4, 1, 1),		//9
						new CODEMAP( 4, 1, 4),		//-
						new CODEMAP( 3, 2, 4),		//CC1
						new CODEMAP( 3, 4, 2),		//CC2
						new CODEMAP( 2, 3, 4),		//CC3
						new CODEMAP( 4, 3, 2),		//CC4
						new CODEMAP( 2, 4, 3),		//CC5
						new CODEMAP( 4, 2, 3),		//CC6
						new CODEMAP( 4, 4, 1),		//CC7
						new CODEMAP( 1, 1, 1),		//CC8
						new CODEMAP( 0, 1, 3),		//Start
						new CODEMAP( 3, 1, 0),		//Stop
					
            };
        }

        /// <summary>
        /// Maps one input character to one code (Val2 == ND) or to two codes. For example 'C' gives
        /// CC1 then digit 2, 'K' gives CC2 then 0, and 'U' gives CC3 then 0; 'Á' through 'È' select
        /// CC1 through CC8 directly.
        /// </summary>
        struct CHARMAP
        {
            public char Char;
            public byte Val1;
            public byte Val2;

            public CHARMAP(char ch,byte val1, byte val2)
            {
                Char = ch;
                Val1 = val1;
                Val2 = val2;
            }

            /// <summary>
            /// The '\0' entry ends the linear search in OnConvertCode. Any character that reaches
            /// it, including a '\0' in the input, is rejected as BadValue.
            /// </summary>
            public static CHARMAP[] Datas =
			{
				
						new	CHARMAP( '0', 0, ND ),
						new	CHARMAP( '1', 1, ND ),
						new	CHARMAP( '2', 2, ND ),
						new	CHARMAP( '3', 3, ND ),
						new	CHARMAP( '4', 4, ND ),
						new	CHARMAP( '5', 5, ND ),
						new	CHARMAP( '6', 6, ND ),
						new	CHARMAP( '7', 7, ND ),
						new	CHARMAP( '8', 8, ND ),
						new	CHARMAP( '9', 9, ND ),
						new	CHARMAP( '-', 10, ND ),
						new	CHARMAP( 'Á', 11, ND ),
						new	CHARMAP( 'Â', 12, ND ),
						new	CHARMAP( 'Ã', 13, ND ),
						new	CHARMAP( 'Ä', 14, ND ),
						new	CHARMAP( 'Å', 15, ND ),
						new	CHARMAP( 'Æ', 16, ND ),
						new	CHARMAP( 'Ç', 17, ND ),
						new	CHARMAP( 'È', 18, ND ),
						new	CHARMAP( 'A', 11, 0 ),
						new	CHARMAP( 'B', 11, 1 ),
						new	CHARMAP( 'C', 11, 2 ),
						new	CHARMAP( 'D', 11, 3 ),
						new	CHARMAP( 'E', 11, 4 ),
						new	CHARMAP( 'F', 11, 5 ),
						new	CHARMAP( 'G', 11, 6 ),
						new	CHARMAP( 'H', 11, 7 ),
						new	CHARMAP( 'I', 11, 8 ),
						new	CHARMAP( 'J', 11, 9 ),
						new	CHARMAP( 'K', 12, 0 ),
						new	CHARMAP( 'L', 12, 1 ),
						new	CHARMAP( 'M', 12, 2 ),
						new	CHARMAP( 'N', 12, 3 ),
						new	CHARMAP( 'O', 12, 4 ),
						new	CHARMAP( 'P', 12, 5 ),
						new	CHARMAP( 'Q', 12, 6 ),
						new	CHARMAP( 'R', 12, 7 ),
						new	CHARMAP( 'S', 12, 8 ),
						new	CHARMAP( 'T', 12, 9 ),
						new	CHARMAP( 'U', 13, 0 ),
						new	CHARMAP( 'V', 13, 1 ),
						new	CHARMAP( 'W', 13, 2 ),
						new	CHARMAP( 'X', 13, 3 ),
						new	CHARMAP( 'Y', 13, 4 ),
						new	CHARMAP( 'Z', 13, 5 ),
						
						new	CHARMAP( '\0', 0, 0 )
			};
        }

        /// <summary>
        /// Fills vec from index 0 as [start, data slots 1–20, check at 21, stop at 22] and copies
        /// the used part into fp. Because letters take two codes, the 20-character limit alone does
        /// not keep the data codes within 20.
        /// </summary>
        protected override void  OnConvertCode()
        {
 			base.OnConvertCode ();

            if (m_Symbol.Length > 20)
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);

            byte[] vec = new byte[24];
            int z, i;
            int p = 0;

            vec[p++] = 19;	//Start

            for(z=0; z<m_Symbol.Length; z++)
            {
                for(i=0; CHARMAP.Datas[i].Char!='\0' && CHARMAP.Datas[i].Char!=m_Symbol[z];i++);
                if(CHARMAP.Datas[i].Char=='\0')
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }

                vec[p++]=CHARMAP.Datas[i].Val1;
                if(CHARMAP.Datas[i].Val2!=0xff)
                    vec[p++]=CHARMAP.Datas[i].Val2;

                // Stops reading input once p reaches 22. Slot 21 is then overwritten by the check
                // code, because p is reset to 21 below.
                if(p>=21+1) break;

            }
            // Pads short input with CC4. For example "123-4567" fills 8 data slots, so 12 CC4
            // codes follow.
            while(p<21)
            {
                vec[p]=CODE_CC4;
                p++;
            }
            p=21;

            // Sums data slots 1–20, skipping the start code, and picks the check code so the sum
            // plus check is a multiple of 19. For example sum 100 gives 100 % 19 = 5 and check 14,
            // while sum 95 gives check 0.
            int sum=0;
            for(z=1;z<p;z++)
                sum+=vec[z];
            int mod = sum%19;
            if(mod!=0)
                mod=19-mod;
            vec[p++]=(byte)mod;	// CHECK DIGIT
		
            vec[p++]=20;	//Stop

            fp = new byte[p];
            Array.Copy(vec,fp,p);
        }

        /// <summary>
        /// sx is the symbol width in tenths of a module: 5 modules per code plus a 1-module gap
        /// between codes. For example 23 codes give sx = 1150 + 220 = 1370, so a clip width W gives
        /// a module of W*10/1370. The result only replaces the default when it is larger, so a clip
        /// width never shrinks bars below the default.
        /// </summary>
        protected override void CalculateAutoModuleSize()
        {
            double sx;
            double xv;
            int length = fp.Length;
            sx = (length * 50) + (length - 1) * 10;
            sx += 0;

            InnerModuleSize = 470;	 	// Value of 1 bar(0.47mm)

            if (DpiX != -1)
                ConvertModuleSize();

            if (ClipSize.Width == 0)				// AutoModuleSize
                xv = InnerModuleSize;
            else
            {
                double size;

                size = ClipSize.Width;
                // A negative clip width becomes 0, which makes xv 0 and keeps the default module
                // size.
                if (size < 0) size = 0;

                xv = size * 10 / sx;
                InnerModuleSize = xv < InnerModuleSize ? InnerModuleSize : xv;
            }
        }

        /// <summary>
        /// Width is l*5 + (l-1) modules; for example 23 codes give 137 modules. Height is 6
        /// modules, scaled by DpiY/DpiX when a DPI is known so the symbol keeps its shape on
        /// devices with unequal axis resolution.
        /// </summary>
        protected override Win.Interop.Size OnCalculateSize()
        {
            double height;
            int l = fp.Length;
            m_DataWidth = (double)l * 5 * InnerModuleSize + (l - 1) * InnerModuleSize;
            double width = m_DataWidth;
            if (DpiX != -1)
                height = InnerModuleSize * DpiY * 6 / DpiX;
            else
                height = InnerModuleSize * 6;

            return new Win.Interop.Size((int)width, (int)height);
        }

        /// <summary>
        /// Splits the height into thirds. Kind 1 spans all three thirds, kind 2 the top two, kind 3
        /// the bottom two, and kind 4 only the middle third. Every slot, including a blank kind-0
        /// slot, advances xFinder by two modules, and each drawn bar is CalcBarRatio(module) wide.
        /// </summary>
        protected override void OnRender(IDrawingDevice dc, System.Drawing.Color fillColor)
        {
            double height = m_RealSize.Height / 3;
            int l = fp.Length;
            double xFinder = 0;
            for (int idx = 0; idx < l; idx++)
            {
                var maps = CODEMAP.Datas[fp[idx]].Maps;
                for (int i = 0; i < 3; i++, xFinder += InnerModuleSize * 2)
                {
                    switch (maps[i])
                    {
                        case 1:
                            DrawBar(dc, fillColor, xFinder, 0f, xFinder + CalcBarRatio(((double)(InnerModuleSize))), ((double)(height * 3)));
                            break;

                        case 2:
                            DrawBar(dc, fillColor, xFinder, 0f, xFinder + CalcBarRatio(((double)(InnerModuleSize))), ((double)(height * 2)));
                            break;

                        case 3:
                            DrawBar(dc, fillColor, xFinder, height, xFinder + CalcBarRatio(((double)(InnerModuleSize))), ((double)(height * 3)));
                            break;

                        case 4:
                            DrawBar(dc, fillColor, xFinder, height, xFinder + CalcBarRatio(((double)(InnerModuleSize))), ((double)(height * 2)));
                            break;
                    }
                }
            }
            return;
        }
    }
}
