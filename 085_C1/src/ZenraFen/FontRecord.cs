/*
 * Converts between a stored font record and a System.Drawing.Font. The reader constructor reads
 * the fields in order, turns the flag bits, weight and underline type into a FontStyle, and builds
 * the font in points. If that throws, it tries fallback styles and then Arial. The second
 * constructor wraps an existing font and color. Write recomputes every field except Color,
 * Escapement and PitchFamily from NativeFont, then emits them in the order the reader consumes.
 */
namespace C1.ZenraFen {


    // A font record
    // The font is created at object construction time 

    internal class FontRecord {
        // Instance fields (for reading font records)
        internal short Height;
        internal short Flags;
        internal short Color;
        internal short Weight;
        internal short Escapement;
        internal byte UnderlineType;
        internal byte Family;
        internal byte CharSet;
        internal byte PitchFamily;
        internal string FaceName;

        internal System.Drawing.Font NativeFont;

        // For reading Excel Font record (prepackaged font)

        internal FontRecord (RecordReader s) {
            // The fields are read in the same order Write emits them, so changing one side's order
            // needs the same change on the other.
            this.Height = s.o();    // DyHeight (in twips = 1/20 of a point)
            this.Flags = s.o();    // Font attributes that represents a bit flags
            this.Color = s.o();    // ColorIndex (for sure it's not a Palette index)
            this.Weight = s.o();    // Weight
            this.Escapement = s.o();    // subSuperType Escapement (see above definitions)
            this.UnderlineType = s.k();    // Underline (diff with 1997- and TX0-formatted files)
            this.Family = s.k();    // Family
            this.CharSet = s.k();    // CharSet code
            this.PitchFamily = s.k();    // Reserved
            this.FaceName = s.a (true);    // Name

            System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
            // Bit-flags which are not mutually exclusive
            if((this.Flags & 1) != 0) fs |= System.Drawing.FontStyle.Bold;
            // Flags and Weight can both add Bold, and flag 4 and a nonzero UnderlineType can both
            // add Underline; OR-ing keeps each style once.
            if((this.Flags & 2) != 0) fs |= System.Drawing.FontStyle.Italic;
            if((this.Flags & 4) != 0) fs |= System.Drawing.FontStyle.Underline;
            if((this.Flags & 8) != 0) fs |= System.Drawing.FontStyle.Strikeout;
            // Weighted fonts
            if(this.Weight >= 700) fs |= System.Drawing.FontStyle.Bold;
            // Underlined fonts
            if(this.UnderlineType != 0) fs |= System.Drawing.FontStyle.Underline;

            // A Height of 240 gives 12 points; a zero or negative height becomes 0.1 points,
            // because Font rejects a size that is not positive.
            float size = this.Height / 20.0f;
            if (size <= 0) size = 0.1f;

            // Create .NET font object
            try {
                this.NativeFont = new System.Drawing.Font(this.FaceName, size, fs, System.Drawing.GraphicsUnit.Point, this.CharSet);
            } catch {
                // If the face rejects the requested style, the fallbacks are tried in order and
                // the first one that constructs is kept, which drops any underline or strikeout.
                foreach (System.Drawing.FontStyle s1 in fontStyles) {
                    try {
                        this.NativeFont = new System.Drawing.Font(this.FaceName, size, s1, System.Drawing.GraphicsUnit.Point, this.CharSet);
                        break;
                    } catch { }
                }
            }
            if (this.NativeFont == null) {   // If font doesn't exist, use similar metrics
                // Arial gets the original style and is created outside any try, so a failure here
                // propagates to the caller.
                this.NativeFont = new System.Drawing.Font("Arial", size, fs, System.Drawing.GraphicsUnit.Point, this.CharSet);
            }
        }

        /// <summary>
        /// Only the font and color are set here; Write derives the rest, and Escapement and
        /// PitchFamily stay 0.
        /// </summary>
        internal FontRecord (System.Drawing.Font font, System.Drawing.Color color)
        {
            this.NativeFont = font;
            this.Color = CellFormat.b(color);
        }

        internal void Write (r s) {
            // A 10.5pt bold font gives a Height of 210, Flags of 1 and a Weight of 700; the cast
            // truncates any fraction of a twentieth.
            this.Height = (short)(this.NativeFont.Size * 20.0f);
            int fontStyle = 0;
            if(this.NativeFont.Bold) fontStyle |= (int)1;
            if(this.NativeFont.Italic) fontStyle |= (int)2;
            if(this.NativeFont.Underline) fontStyle |= (int)4;
            if(this.NativeFont.Strikeout) fontStyle |= (int)8;
            this.Flags = (short) fontStyle;
            // Weight is only ever 700 or 400, so a different weight read from a file is not
            // written back.
            this.Weight = (short) (this.NativeFont.Bold ? 700 : 400);
            this.UnderlineType = (byte) (this.NativeFont.Underline ? 1 : 0);
            this.Family = (byte)0;
            this.CharSet = this.NativeFont.GdiCharSet;
            this.FaceName = this.NativeFont.Name;
            s.a(BiffRecordType.Font);
            s.a(this.Height);
            s.a(this.Flags);
            s.a(this.Color);
            s.a(this.Weight);
            s.a(this.Escapement);
            s.a(this.UnderlineType);
            s.a(this.Family);
            s.a(this.CharSet);
            s.a(this.PitchFamily);
            // A vertical GDI font is written with '@' in front of its face name.
            if (this.NativeFont.GdiVerticalFont)
                s.b ("@" + this.FaceName);
            else
                s.b (this.FaceName);
            s.a ();
        }

        // Returns the respective font
        internal System.Drawing.Font Font {
            get {
                return this.NativeFont;
            }
        }

        internal int ColorIndex {
            get {
                return this.Color;
            }
        }

        /// <summary>
        /// These are the fallback styles, tried in this order when the requested style cannot be
        /// created; none of them includes Underline or Strikeout.
        /// </summary>
        static private
        System.Drawing.FontStyle[] fontStyles = new System.Drawing.FontStyle[]{
            System.Drawing.FontStyle.Regular,
            System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Italic,
            System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic
        };

    }
}
