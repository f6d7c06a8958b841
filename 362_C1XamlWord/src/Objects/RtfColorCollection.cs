using System;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The collection where contained <see cref="RtfColor"/> objects.
    /// </summary>
    public class RtfColorCollection : RtfCollection
    {
        internal RtfColorCollection(RtfInnerDocument owner) : base(owner)
        {
        }

        /// <summary>
        /// Reads the color table up to its closing group. The table's first entry is never added:
        /// flag is true only until the first color or semicolon, so a leading bare semicolon or the
        /// first explicit color is consumed without adding an entry. Collection index 0 is
        /// therefore table entry 1.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            bool flag = true;
            while (reader.Read(true))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        // Steps the reader back so RtfColor.Read starts on this attribute.
                        reader.Repeat();
                        RtfColor clr = new RtfColor();
                        clr.Read(reader);
                        if (!flag)
                            Add(clr);
                        flag = false;
                        break;
                    case RtfElementType.OrdinaryGroup:
                        if (((RtfGroupElement)reader.Element).Closed)
                            return;
                        // A nested group inside the color table is not expected, so RtfTest is
                        // given false.
                        ElbeLioDocument.RtfTest(false);
                        break;
                    case RtfElementType.Semicolon:
                        flag = false;
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.TextAttribute:
                        break;
                    default:
                        ElbeLioDocument.RtfTest(false);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("colortbl");
            writer.WriteSpace();
            // The bare semicolon writes the empty first entry that Read skips, keeping collection
            // index i at table entry i + 1.
            writer.WriteSemicolon();
            foreach (RtfColor clr in this)
            {
                clr.Write(writer);
                writer.WriteSemicolon();
            }
            writer.WriteEndGroup();
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }

        /// <summary>
        /// Gets or sets the <see cref="RtfColor"/> at the specific index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to get or set.</param>
        /// <returns>RFT color.</returns>
        new public RtfColor this[int index]
        {
            get { return (RtfColor)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Creates a deep copy of this RtfColorCollection. 
        /// </summary>
        /// <param name="owner">The owner document.</param>
        /// <returns>RFT color рollection.</returns>
        override public RtfCollection Clone(RtfObject owner)
        {
            // Fills and returns the owner's existing Colors collection instead of a new one.
            // Whatever that collection held is cleared first.
            if (!(owner is RtfInnerDocument))
                throw new FormatException("The owner is RTF document main section only.");
            RtfColorCollection collection = ((RtfInnerDocument)owner).Colors;
            collection.Clear();
            for (int i = 0; i < Count; i++)
            {
                RtfColor color = (RtfColor)this[i].Clone();
                collection.Add(color);
            }
            return collection;
        }

        internal override bool OnValidate(RtfObject value)
        {
            if (!(value is RtfColor))
                throw new ArgumentException("Collection for only RtfColor objects.");
            return base.OnValidate(value);
        }
    }

    /// <summary>
    /// High-Level structure of Rich Text Format (RFT) standard.
    /// </summary>
    public class RtfColor : RtfObject
    {
        private Color _clr;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfColor"/>.
        /// </summary>
        /// <param name="clr">Color value.</param>
        public RtfColor(Color clr)
        {
            _clr = clr;
        }

        internal RtfColor()
        {
        }

        /// <summary>
        /// Gets the color value of this <see cref="RtfColor"/>.
        /// </summary>
        public Color Color
        {
            get { return _clr; }
        }

        /// <summary>
        /// Alpha is always 255 here. \cshade and \caccentsix are accepted but have no effect. In an
        /// unchecked context the byte casts keep only the low 8 bits, e.g. \red300 gives 44.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            byte alpha = 255;
            byte red = 0, green = 0, blue = 0;
            int tint = 0;
            int d = reader.Depth;
            while (reader.Read(false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        if (reader.Name == "caccentsix")
                            break;
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement ne = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "red":
                                red = (byte)ne.Number;
                                break;
                            case "green":
                                green = (byte)ne.Number;
                                break;
                            case "blue":
                                blue = (byte)ne.Number;
                                break;
                            case "cshade":
                                break;
                            case "ctint":
                                tint = ne.Number;
                                break;
                        }
                        break;
                    case RtfElementType.Semicolon:
                        _clr = Color.FromArgb(alpha, red, green, blue);
                        // \ctint 255 is full intensity; 255 - \ctint is scaled to 0..1 by dividing by
                        // 255, e.g. 191 gives 0.251. GetTintColor rounds 1 - 0.251 to 0.75, so red 0
                        // becomes round(0 * 0.75 + 255 * 0.25) = 64.
                        if (tint != 0) _clr = GetTintColor(_clr, ((double)(255 - tint)) / 255);

                        return;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        // An entry closed by its group at the starting depth, rather than by a
                        // semicolon, keeps the plain RGB value. The tint is applied only on the
                        // semicolon path.
                        if (d == reader.Depth && group.Closed)
                        {
                            _clr = Color.FromArgb(alpha, red, green, blue);
                            return;
                        }
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.TextAttribute:
                        break;
                }

            }
        }

        /// <summary>
        /// Only RGB is written, with no semicolon; the collection's Write adds the semicolon. Alpha
        /// and tint are not written, so a read-back color has alpha 255 and any tint already mixed
        /// into RGB.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteNumber("red", _clr.R);
            writer.WriteNumber("green", _clr.G);
            writer.WriteNumber("blue", _clr.B);
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RtfColor"/> is transparent.
        /// </summary>
        /// <param name="clr">The color value.</param>
        /// <returns>True if <see cref="Color.A"/> is 0 equal; otherwise, false.</returns>
        public static bool IsTransparent(Color clr)
        {
            if (clr.A == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RtfColor"/> is empty.
        /// </summary>
        /// <param name="clr">The color value.</param>
        /// <returns>True if Alpha, Red, Green and Blue are all 0; otherwise, false.</returns>
        public static bool IsEmpty(Color clr)
        {
            if (clr.A == 0 && clr.R == 0 && clr.G == 0 && clr.B == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RtfColor"/> is white.
        /// </summary>
        /// <param name="clr">The color value.</param>
        /// <returns>True if Alpha, Red, Green and Blue are 255; otherwise, false.</returns>
        public static bool IsWhite(Color clr)
        {
            if (clr.A == 255 && clr.R == 255 && clr.G == 255 && clr.B == 255)
                return true;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RtfColor"/> is black.
        /// </summary>
        /// <param name="clr">The color value.</param>
        /// <returns>True if Alpha is 255 and Red, Green and Blue are 0; otherwise, false.</returns>
        public static bool IsBlack(Color clr)
        {
            if (clr.A == 255 && clr.R == 0 && clr.G == 0 && clr.B == 0)
                return true;
            return false;
        }

        internal static bool IsEqual(Color clr, byte r, byte g, byte b)
        {
            // Alpha 254 and alpha 255 both count as opaque here, unlike the overload that compares
            // alpha exactly.
            if (clr.A >= 0xfe && clr.R == r && clr.G == g && clr.B == b)
                return true;
            return false;
        }

        internal static bool IsEqual(Color clr, byte a, byte r, byte g, byte b)
        {
            if (clr.A == a && clr.R == r && clr.G == g && clr.B == b)
                return true;
            return false;
        }

        internal static bool IsEqual(Color clr1, Color clr2)
        {
            if (clr1.A == clr2.A && clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B)
                return true;
            return false;
        }

        /// <summary>
        /// Positive tint blends RGB toward white and keeps alpha. Negative tint scales all four
        /// channels, alpha included, toward 0. The factor is rounded to two decimals. Tint is
        /// expected in -1..1: beyond that range the results leave 0..255, and the byte casts do not
        /// clamp.
        /// </summary>
        internal static Color GetTintColor(Color baseColor, double tint)
        {
            if (tint == 0 || double.IsNaN(tint)) return baseColor;

            byte a = baseColor.A;
            byte r = baseColor.R;
            byte g = baseColor.G;
            byte b = baseColor.B;

            if (tint > 0)
            {
                double tmp = Math.Round(1 - tint, 2);
                r = (byte)Math.Round(r * tmp + 255d * (1 - tmp));
                g = (byte)Math.Round(g * tmp + 255d * (1 - tmp));
                b = (byte)Math.Round(b * tmp + 255d * (1 - tmp));
            }
            else
            {
                double tmp = Math.Round(1 + tint, 2);
                // E.g. tint -0.5 gives factor 0.5: alpha 255 becomes 128 (127.5 rounds to even)
                // and red 200 becomes 100.
                a = (byte)Math.Round(a * tmp);
                r = (byte)Math.Round(r * tmp);
                g = (byte)Math.Round(g * tmp);
                b = (byte)Math.Round(b * tmp);
            }
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Defines an implicit conversion of a <see cref="RtfColor"/> to a <see cref="Color"/> value.
        /// </summary>
        /// <param name="color">The <see cref="RtfColor"/> value to convert.</param>
        /// <returns>The <see cref="RtfColor.Color"/> value of the source.</returns>
        public static implicit operator Color(RtfColor color)
        {
            // A null RtfColor throws NullReferenceException here.
            return color.Color;
        }
    }
}
