using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
    /// <summary>
	/// Represents a rule in a <see cref="XLConditionalFormatting"/>.
	/// </summary>
	public class XLConditionalFormattingRule
    {
        #region Fields (9)

        private XLConditionalFormattingType _type;
        private XLConditionalFormattingOperator _operator;
        private int _priority;
        private XLFontFormatting _font;
        private XLBorderFormatting _border;
        private XLPatternFormatting _pattern;

        private string _firstFormula;
        private string _secondFormula;
        private object _parameter;

        #endregion

        #region Constructor
        
        public XLConditionalFormattingRule()
        {
            Type = XLConditionalFormattingType.CellIs;
        }

        #endregion

        #region Properties (10)

        /// <summary>
        /// Gets or sets the type of this conditional formatting
        /// </summary>
        public XLConditionalFormattingType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets or sets the operator of this conditional formatting.
        /// </summary>
        public XLConditionalFormattingOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// Gets or sets the priority of this conditional formatting.
        /// </summary>
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLFontFormatting"/> associated with this rule.
        /// </summary>
        public XLFontFormatting Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLBorderFormatting"/> associated with this rule.
        /// </summary>
        public XLBorderFormatting Border
        {
            get { return _border; }
            set { _border = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLPatternFormatting"/> associated with this rule.
        /// </summary>
        public XLPatternFormatting Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// Gets or sets the first formula associated with this rule.
        /// </summary>
        public string FirstFormula
        {
            get { return _firstFormula; }
            set { _firstFormula = value; }
        }

        /// <summary>
        /// Gets or sets the second formula associated with this rule.
        /// </summary>
        public string SecondFormula
        {
            get { return _secondFormula; }
            set { _secondFormula = value; }
        }

        /// <summary>
        /// Gets or sets the external parameter of this conjunction.
        /// </summary>
        public object Parameter
        {
            get { return _parameter; }
            set { _parameter = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this rule has no formatting assigned.
        /// </summary>
        public bool IsEmpty
        {
            get { return (Font == null && Border == null && Pattern == null); }
        }

        #endregion
        
        #region Methods (5)

        /// <summary>
        /// Returns a clone of this rule.
        /// </summary>
        public XLConditionalFormattingRule Clone()
        {
            return (XLConditionalFormattingRule)MemberwiseClone();
        }
        
        /// <summary>
        /// Converts a formula token byte array to text, and gives an empty string for null or empty
        /// input. The popped stack order is reversed so that the tokens come out in the order
        /// BiffFormula expects.
        /// </summary>
        private static string ParseFormula(C1XLBook book, byte[] rgb)
        {
            if (rgb == null || rgb.Length == 0)
                return string.Empty;

            using (MemoryStream ms = new MemoryStream(rgb, 0, rgb.Length))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    // implicit XLS tokens list
                    Stack<Token> xls_tokens = BiffFormula.Parse(br, book, rgb.Length);

                    // prepare to explicit ZenraFen tokens list
                    List<Token> c1_tokens = new List<Token>();
                    foreach (Token token in xls_tokens.ToArray())
                    { c1_tokens.Insert(0, token); }

                    // convert tokens
                    return new BiffFormula(book) {Tokens = c1_tokens.ToArray()}.Text;
                }
            }
        }
        
        /// <summary>
        /// The first 2 bytes of the serialized tokens are dropped, because the CF record stores
        /// each formula's length in its own header field.
        /// </summary>
        private static byte[] ParseFormula(C1XLBook book, string text)
        {
            if (string.IsNullOrEmpty(text))
                return new byte[0];
            byte[] f = BiffFormula.ToArray((new BiffFormula(book) {Text = text}).Tokens);
            byte[] F = new byte[f.Length - 2];
            Array.Copy(f, 2, F, 0, F.Length);
            return F;
        }
        
        /// <summary>
        /// Reads a CF record body. Its part blocks must be read in the font, border, pattern order
        /// that Save writes.
        /// </summary>
        internal void Load(BiffReader br, XLSheet sheet)
        {
            C1XLBook book = sheet.Book;
            Type = (XLConditionalFormattingType)br.ReadByte();
            Operator = (XLConditionalFormattingOperator)br.ReadByte();
            int cce1 = (int)br.ReadUInt16();
            int cce2 = (int)br.ReadUInt16();
            int flags = br.ReadInt32();
            // A 16-bit field that is read and discarded; Save writes a fixed value in its place.
            br.ReadInt16();

            if ((flags & (int)cfOptionFlags.font) != 0)
            {
                Font = new XLFontFormatting();
                Font.Load(br);
            }

            if ((flags & (int)cfOptionFlags.bord) != 0)
            {
                Border = new XLBorderFormatting();
                Border.Load(br);
            }

            if ((flags & (int)cfOptionFlags.patt) != 0)
            {
                Pattern = new XLPatternFormatting();
                Pattern.Load(br);
            }

            byte[] fml1 = br.ReadBytes(cce1);
            byte[] fml2 = br.ReadBytes(cce2);

            FirstFormula = ParseFormula(book, fml1);
            SecondFormula = ParseFormula(book, fml2);
        }

        internal void Save(BiffWriter bw, XLSheet sheet)
        {
            C1XLBook book = sheet.Book;

            byte[] fml1 = ParseFormula(book, FirstFormula);
            byte[] fml2 = ParseFormula(book, SecondFormula);

            // Starts with every unchanged bit set. Each bit cleared below marks a part that the
            // rule really applies.
            cfOptionFlags flags = cfOptionFlags.reserved2 | cfOptionFlags.unchanged_mask |
                cfOptionFlags.alc | cfOptionFlags.bt | cfOptionFlags.txtOrient |
                cfOptionFlags.forePal | cfOptionFlags.backPal;

            if (Font != null)
                flags |= cfOptionFlags.font;
            if (Border != null)
            {
                flags |= cfOptionFlags.bord;
                // The left, right, top and bottom border bits sit side by side in that order.
                flags &= ~(cfOptionFlags)(((int)cfOptionFlags.topbord >> 2) | ((int)cfOptionFlags.topbord >> 1) |
                    (int)cfOptionFlags.topbord | ((int)cfOptionFlags.topbord << 1));
                if (Border.DiagonalStyle != XLLineStyleEnum.None || !XLStyle.IsTransparent(Border.DiagonalColor))
                    flags &= ~cfOptionFlags.diag;
            }
            if (Pattern != null)
            {
                flags |= cfOptionFlags.patt;
                if (Pattern.Pattern != XLPatternEnum.None)
                    flags &= ~cfOptionFlags.pattStyle;
                // A foreground that is plain white is treated the same as no color and stays
                // marked unchanged.
                if (!XLStyle.IsTransparent(Pattern.ForeColor) && !XLStyle.IsEqual(Pattern.ForeColor, (byte)255, (byte)255, (byte)255))
                    flags &= ~cfOptionFlags.pattFore;
                if (!XLStyle.IsTransparent(Pattern.BackColor))
                    flags &= ~cfOptionFlags.pattBack;
            }

            bw.Open(BiffCode.CF);

            // The type is capped at 2 before writing, so larger types are written as 2.
            bw.Write((byte)Math.Min((byte)Type, (byte)2));
            bw.Write((byte)Operator);
            bw.Write((ushort)(fml1.Length == 0 ? 0 : fml1.Length));
            bw.Write((ushort)(fml2.Length == 0 ? 0 : fml2.Length));
            bw.Write((int)flags);
            
            bw.Write((ushort)(0x8000 | 2));

            // This order matches Load. Each part is written only when its flag is set, and that
            // flag follows the Font, Border or Pattern being non-null.
            if ((flags & cfOptionFlags.font) != 0)
                Font.Save(bw);
            if ((flags & cfOptionFlags.bord) != 0)
                Border.Save(bw);
            if ((flags & cfOptionFlags.patt) != 0)
                Pattern.Save(bw);
            if (fml1.Length != 0)
                bw.Write(fml1, 0, fml1.Length);
            if (fml2.Length != 0)
                bw.Write(fml2, 0, fml2.Length);

            bw.Close();
        }

        #endregion
    }
}
