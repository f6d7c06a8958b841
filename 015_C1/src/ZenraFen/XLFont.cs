/*
 * Turns a font record read from a BiffReader into fields and a System.Drawing.Font, and writes a
 * FONT record from a Font. Reading builds the style from both the attribute bits and the weight
 * and underline fields; if the Font constructor throws, it retries other styles and then Arial.
 * Save first refreshes most fields from _font, so the Font decides what is written; _icv, _sss and
 * _bReserved are written as held.
 */
using System.Drawing;

namespace C1.ZenraFen
{
    internal class XLFont
    {
        internal short _dyHeight; // height
        internal short _grbit;    // attributes
        internal short _icv;      // color
        internal short _bls;      // bold
        internal short _sss;      // offset
        internal byte _uls;       // underline
        internal byte _bFamily;   // family
        internal byte _bCharSet;  // font charset
        internal byte _bReserved; // reserved
        internal string _name;    // font name

        internal Font _font;

        internal XLFont(BiffReader br)
        {
            _dyHeight = br.ReadInt16();
            _grbit = br.ReadInt16();
            _icv = br.ReadInt16();
            _bls = br.ReadInt16();
            _sss = br.ReadInt16();
            _uls = br.ReadByte();
            _bFamily = br.ReadByte();
            _bCharSet = br.ReadByte();
            _bReserved = br.ReadByte();
            _name = br.ReadString(true);

            // Bits 0 to 3 of _grbit give bold, italic, underline and strikeout; a weight of 0x2bc
            // or more also adds Bold, and any non-zero underline kind adds Underline.
            FontStyle fs = FontStyle.Regular;
            if ((_grbit & (1 << 0)) != 0) { fs |= FontStyle.Bold; }
            if ((_grbit & (1 << 1)) != 0) { fs |= FontStyle.Italic; }
            if ((_grbit & (1 << 2)) != 0) { fs |= FontStyle.Underline; }
            if ((_grbit & (1 << 3)) != 0) { fs |= FontStyle.Strikeout; }
            if (_bls >= 0x2bc) { fs |= FontStyle.Bold; }
            if (_uls != 0) { fs |= FontStyle.Underline; }

            // Heights are in twentieths of a point: 240 gives 12 pt. Zero or negative heights
            // become 0.1 pt so the Font constructor gets a positive size.
            float size = (float)_dyHeight / 20.0f;
            if (size <= 0)
            {
                size = 0.1f;
            }

            // The Font constructor throws when a family lacks the asked style, so the catch tries
            // each of _tryFontStyles in turn and keeps the first that works, dropping the derived
            // style.
            try
            {
                _font = new Font(_name, size, fs, GraphicsUnit.Point, _bCharSet);
            }
            catch
            {
                foreach (FontStyle fs2 in _tryFontStyles)
                {
                    try
                    {
                        _font = new Font(_name, size, fs2, GraphicsUnit.Point, _bCharSet);
                        break;
                    } 
                    catch
                    {
                    }
                }
            }

            // Reached only when every attempt threw; Arial keeps the derived style and charset.
            if (_font == null)
            {
                _font = new Font("Arial", size, fs, GraphicsUnit.Point, _bCharSet);
            }
        }

        /// <summary>
        /// Only the Font and palette index are set; the record fields stay zero or null until Save
        /// fills them.
        /// </summary>
        internal XLFont(Font font, Color color)
        {
            _font = font;
            _icv = XLStyle.IndexFromColor(color);
        }

        internal void Save(BiffWriter bw)
        {
            // Points back to twentieths: 12 pt becomes 240; the cast truncates any fraction.
            _dyHeight = (short)(_font.Size * 20.0f);
            int a = 0;
            if (_font.Bold) { a |= (1 << 0); }
            if (_font.Italic) { a |= (1 << 1); }
            if (_font.Underline) { a |= (1 << 2); }
            if (_font.Strikeout) { a |= (1 << 3); }
            _grbit = (short)a;
            // Only 0x2bc or 0x190 is written, so a read weight between them is not kept.
            _bls = (short)(_font.Bold ? 0x2bc : 0x190);
            _uls = (byte)(_font.Underline ? 0x01 : 0x00);
            _bFamily = 0;
            _bCharSet = _font.GdiCharSet;
            _name = _font.Name;
            bw.Open(BiffCode.FONT);
            bw.Write(_dyHeight);
            bw.Write(_grbit);
            bw.Write(_icv);
            bw.Write(_bls);
            bw.Write(_sss);
            bw.Write(_uls);
            bw.Write(_bFamily);
            bw.Write(_bCharSet);
            bw.Write(_bReserved);

            // A vertical GDI font is saved with a leading @ on its name.
            if (_font.GdiVerticalFont)
            {
                bw.WriteShortString("@" + _name);
            }
            else
            {
                bw.WriteShortString(_name);
            }

            bw.Close();
        }

        internal Font Font
        {
            get { return _font; }
        }

        internal int ColorIndex
        {
            get { return (int)_icv; }
        }

        /// <summary>
        /// Order tried by the reading constructor when the derived style fails.
        /// </summary>
        static FontStyle[] _tryFontStyles = new FontStyle[] {
            FontStyle.Regular, 
            FontStyle.Bold, 
            FontStyle.Italic, 
            FontStyle.Bold | FontStyle.Italic 
        };
    }
}
