/*
 * Static helpers for report rendering. They write text into a metafile as binary comment records,
 * add, strip and compare square brackets and quotes around field names, and map report enums for
 * picture alignment, picture scale, field alignment and text direction onto the style enums. The
 * only shared state is two read-only character arrays used by BracketIfNeeded.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Text;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util
{
    internal class ReportTextHelper
    {
        /// <summary>
        /// Any of these characters in a name makes BracketIfNeeded consider wrapping it in square
        /// brackets.
        /// </summary>
        static char[] Invalid = new char[] { ' ', '=', '(', ')', '<', '>', '+', '-', '*', '/', '\\',};
        /// <summary>
        /// If any of these characters is present, BracketIfNeeded leaves the text alone even when
        /// it also holds characters from Invalid, so "a + b, c" comes back unchanged.
        /// </summary>
        static char[]  Sep = new char[] {',', ';', ')'};

        /// <summary>
        /// The record is a 32-bit tag, the rectangle as four Int32 values (left, top, right,
        /// bottom), the character count as UInt32, and then the UTF-16 bytes of the text. The count
        /// is in characters, not bytes: "Hi" writes 2, followed by 4 bytes of text. A null text
        /// throws at text.Length before anything is written.
        /// </summary>
        static internal void AddTextComment(Graphics g, string text, Rectangle rc)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw =  new BinaryWriter(ms);

            bw.Write(0x88880001u);
            bw.Write(rc.X);
            bw.Write(rc.Y);
            bw.Write(rc.Right);
            bw.Write(rc.Bottom);
            bw.Write((UInt32)text.Length);
            bw.Write(System.Text.Encoding.Unicode.GetBytes(text));
            // Closing flushes the writer into the stream, and MemoryStream.ToArray still returns
            // the bytes after the stream is closed.
            bw.Close();
            // a bitmap page keeps no comments (Mono implements none): the text stays off the page
            try { g.AddMetafileComment(ms.ToArray()); }
            catch (NotImplementedException) { }
        }

        /// <summary>
        /// Uses the same layout as AddTextComment, but with its own tag and no rectangle fields.
        /// </summary>
        static internal void AddTextCommentPlain(Graphics g, string text)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw =  new BinaryWriter(ms);

            bw.Write(0x88880004u);
            bw.Write((UInt32)text.Length);
            bw.Write(System.Text.Encoding.Unicode.GetBytes(text));
            bw.Close();
            // a bitmap page keeps no comments (Mono implements none): the text stays off the page
            try { g.AddMetafileComment(ms.ToArray()); }
            catch (NotImplementedException) { }
        }

        /// <summary>
        /// "Order Date" holds a space and no separator, so it becomes "[Order Date]". "Total" holds
        /// no Invalid character and is returned unchanged. "Sum(a)" holds ')', which is in both
        /// arrays, so the separator test returns it unchanged. A null text throws at IndexOfAny.
        /// </summary>
        static internal string BracketIfNeeded(string text)
        {
            if (text.IndexOfAny(Invalid) < 0)
                return text;
            if (text.IndexOfAny(Sep) > -1 )
                return text;
            return "[" + text + "]";            
        }

        /// <summary>
        /// Brackets are added only when exactly one side starts with '['. Then "order date" and
        /// "[Order Date]" compare equal, because the comparison ignores case and uses the invariant
        /// culture. "Total" against "[Total]" is false, because BracketIfNeeded leaves "Total"
        /// bare. Two nulls compare equal.
        /// </summary>
        static internal bool AreEqualIgnoringBrackets(string a, string b)
        {
            bool aDelimited = a != null && a.Length > 0 && a[0] == '[';
            bool bDelimited = b != null && b.Length > 0 && b[0] == '[';
            if (aDelimited != bDelimited)
            {
                if (!aDelimited)
                    a = BracketIfNeeded(a);
                if (!bDelimited)
                    b = BracketIfNeeded(b);
            }
            return string.Compare(a, b, true , System.Globalization.CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// The text must start with '[' and end with ']', so "[x" is returned unchanged, and "[]"
        /// gives an empty string.
        /// </summary>
        static internal string StripBrackets(string text)
        {
            if (text != null && text.StartsWith("[") && text.EndsWith("]"))
                return text.Substring(1, text.Length - 2);
            return text;
        }

        /// <summary>
        /// Only a pair whose ends match is removed, so "x' is left as it is. The length check stops
        /// a lone quote character from counting as both the opening and the closing mark.
        /// </summary>
        static internal string StripQuotes(string text)
        {
            if (text != null && text.Length >= 2 &&
                ((text.StartsWith("\"") && text.EndsWith("\"")) ||
                (text.StartsWith("'") && text.EndsWith("'")) ||
                (text.StartsWith("#") && text.EndsWith("#"))))
                return text.Substring(1, text.Length - 2);
            return text;
        }

        /// <summary>
        /// Clip has no position of its own and is centered. Any value not listed falls back to
        /// TopLeft.
        /// </summary>
        static internal ImageAlign ToPictureAlign(PictureAlignEnum pictureAlign)
        {
            switch (pictureAlign)
            {
                case PictureAlignEnum.LeftTop:
                    return Util.Styles.ImageAlign.TopLeft;
                case PictureAlignEnum.CenterTop:
                    return Util.Styles.ImageAlign.TopCenter;
                case PictureAlignEnum.RightTop:
                    return Util.Styles.ImageAlign.TopRight;
                case PictureAlignEnum.LeftBottom:
                    return Util.Styles.ImageAlign.BottomLeft;
                case PictureAlignEnum.CenterBottom:
                    return Util.Styles.ImageAlign.BottomCenter;
                case PictureAlignEnum.RightBottom:
                    return Util.Styles.ImageAlign.BottomRight;
                case PictureAlignEnum.LeftMiddle:
                    return Util.Styles.ImageAlign.MiddleLeft;
                case PictureAlignEnum.CenterMiddle:
                    return Util.Styles.ImageAlign.MiddleCenter;
                case PictureAlignEnum.RightMiddle:
                    return Util.Styles.ImageAlign.MiddleRight;
                case PictureAlignEnum.Clip:
                    return Util.Styles.ImageAlign.MiddleCenter;
            }
            return Util.Styles.ImageAlign.TopLeft;
        }

        /// <summary>
        /// Each listed value maps to the style value of the same name. Anything else becomes Clip.
        /// </summary>
        static internal TextAlign ToPictureScale(PictureScaleEnum pictureScale)
        {
            switch (pictureScale)
            {
                case PictureScaleEnum.Clip:
                    return Util.Styles.TextAlign.Clip;
                case PictureScaleEnum.Hide:
                    return Util.Styles.TextAlign.Hide;
                case PictureScaleEnum.Scale:
                    return Util.Styles.TextAlign.Scale;
                case PictureScaleEnum.Stretch:
                    return Util.Styles.TextAlign.Stretch;
                case PictureScaleEnum.Tile:
                    return Util.Styles.TextAlign.Tile;
            }
            return Util.Styles.TextAlign.Clip;
        }

        /// <summary>
        /// Keeps only the horizontal part of the alignment, so RightBottom gives Right. The three
        /// Just values give Justify, and any value not listed gives Left.
        /// </summary>
        static internal LineKind ToHorizontalAlign(FieldAlignEnum align)
        {
            switch (align)
            {
                case FieldAlignEnum.General :
                    return LineKind.General;
                case FieldAlignEnum.LeftTop :
                    return LineKind.Left;
                case FieldAlignEnum.CenterTop :
                    return LineKind.Center;
                case FieldAlignEnum.RightTop :
                    return LineKind.Right;
                case FieldAlignEnum.LeftBottom :
                    return LineKind.Left;
                case FieldAlignEnum.CenterBottom:
                    return LineKind.Center;
                case FieldAlignEnum.RightBottom :
                    return LineKind.Right;
                case FieldAlignEnum.LeftMiddle :
                    return LineKind.Left;
                case FieldAlignEnum.CenterMiddle :
                    return LineKind.Center;
                case FieldAlignEnum.RightMiddle :
                    return LineKind.Right;
                case FieldAlignEnum.JustTop :
                case FieldAlignEnum.JustMiddle :
                case FieldAlignEnum.JustBottom :
                    return LineKind.Justify;
            }
            return LineKind.Left;
        }

        /// <summary>
        /// Keeps only the vertical part of the alignment. The Top values, General and any value not
        /// listed all fall through to Top.
        /// </summary>
        static internal BorderKind ToVerticalAlign(FieldAlignEnum align)
        {
            switch (align)
            {
                case FieldAlignEnum.LeftBottom :
                    return BorderKind.Bottom;
                case FieldAlignEnum.CenterBottom:
                    return BorderKind.Bottom;
                case FieldAlignEnum.RightBottom :
                    return BorderKind.Bottom;
                case FieldAlignEnum.LeftMiddle :
                    return BorderKind.Center;
                case FieldAlignEnum.CenterMiddle :
                    return BorderKind.Center;
                case FieldAlignEnum.RightMiddle :
                    return BorderKind.Center;
                case FieldAlignEnum.JustBottom :
                    return BorderKind.Bottom;
                case FieldAlignEnum.JustMiddle :
                    return BorderKind.Center;
            }
            return BorderKind.Top;
        }

        /// <summary>
        /// Any value other than Up or Down gives Normal.
        /// </summary>
        static internal ShadowKind ToTextDirection(TextDirectionEnum textDirection)
        {
            switch (textDirection)
            {
                case TextDirectionEnum.Up :
                    return ShadowKind.Up;
                case TextDirectionEnum.Down :
                    return ShadowKind.Down;
            }
            return ShadowKind.Normal;
        }


    }
}
