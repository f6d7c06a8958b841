// The fill and diagonal bases of the object model: RtfFilledObject (a background colour, a pattern colour and a
// shading pattern, under its borders) for paragraphs, pictures and the table's parts, and RtfDiagonalObject (the
// two diagonal lines of a table cell) for tables, rows and cells. No UWP part declares them (types.tsv); written
// from their callers (RtfParagraph.ReadAttribure, the DOCX reader and writer's shading and borders) and from the
// RTF words for shading: \cbpat/\cfpat (colours, 1-based in the colour table), \shading (hundredths of a percent)
// and the \bg... pattern words, each with the prefix of its owner ("" for a paragraph, "cl" for a cell, "tr" for a
// row).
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
    /// The base of the objects that have a background fill under their borders.
    /// </summary>
    public abstract class RtfFilledObject : RtfBorderObject
    {
        Color _foreFilling;
        Color _backFilling;
        RtfPatternType _pattern;

        internal RtfFilledObject(RtfObject owner)
            : base(owner)
        {
            InitFilling();
        }

        internal RtfFilledObject()
        {
            InitFilling();
        }

        void InitFilling()
        {
            _pattern = RtfPatternType.Automatic;
            _foreFilling = Color.FromArgb(0, 255, 255, 255);
            _backFilling = Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>Gets or sets the colour of the shading pattern.</summary>
        public virtual Color ForeFilling
        {
            get { return _foreFilling; }
            set { _foreFilling = value; }
        }

        /// <summary>Gets or sets the background colour.</summary>
        public virtual Color BackFilling
        {
            get { return _backFilling; }
            set { _backFilling = value; }
        }

        /// <summary>Gets or sets the shading pattern.</summary>
        public virtual RtfPatternType Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>Gets whether the object has a visible fill: a colour or a pattern.</summary>
        internal bool HasFilling
        {
            get
            {
                return !RtfColor.IsTransparent(_backFilling) || !RtfColor.IsTransparent(_foreFilling) ||
                    _pattern != RtfPatternType.Automatic;
            }
        }

        /// <summary>Reads a fill colour word (prefix + "cbpat" or "cfpat"); false for any other word.</summary>
        internal bool ReadFilling(RtfReader reader, string prefix)
        {
            var number = reader.Element as RtfNumberElement;
            if (number == null)
                return false;
            string name = reader.Name;
            if (name == prefix + "cbpat" || name == prefix + "cbpatraw")
            {
                _backFilling = number.Number > 0 ? Document.GetColorByIndex(number.Number - 1) : Color.FromArgb(0, 255, 255, 255);
                return true;
            }
            if (name == prefix + "cfpat" || name == prefix + "cfpatraw")
            {
                _foreFilling = number.Number > 0 ? Document.GetColorByIndex(number.Number - 1) : Color.FromArgb(0, 255, 255, 255);
                return true;
            }
            return false;
        }

        /// <summary>Reads a shading word (prefix + "shading" as a percentage, or a pattern word); false for any other word.</summary>
        internal bool ReadPattern(RtfReader reader, string prefix)
        {
            string name = reader.Name;
            if (!name.StartsWith(prefix, StringComparison.Ordinal))
                return false;
            string word = name.Substring(prefix.Length);
            var number = reader.Element as RtfNumberElement;
            if (number != null && (word == "shading" || word == "shdng"))
            {
                _pattern = GetShadingPattern(number.Number);
                return true;
            }
            if (number == null)
            {
                var pattern = GetPatternByWord(word);
                if (pattern != RtfPatternType.Automatic)
                {
                    _pattern = pattern;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Writes the fill (pattern, then its colours) with the owner's prefix.</summary>
        internal void WriteFilling(RtfWriter writer, string prefix)
        {
            if (!HasFilling)
                return;
            if (_pattern != RtfPatternType.Automatic)
            {
                string word = GetPatternWord(_pattern);
                if (word != null)
                    writer.WriteName(prefix + word);
                else
                    writer.WriteNumber(prefix + "shading", GetShading(_pattern));
            }
            if (!RtfColor.IsTransparent(_foreFilling))
                writer.WriteNumber(prefix + "cfpat", 1 + Document.GetColorIndex(_foreFilling));
            if (!RtfColor.IsTransparent(_backFilling))
                writer.WriteNumber(prefix + "cbpat", 1 + Document.GetColorIndex(_backFilling));
        }

        internal override void Write(RtfWriter writer)
        {
            WriteFilling(writer, "");
            base.Write(writer);
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }

        internal override void Reset()
        {
            base.Reset();
            InitFilling();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            document.GetColorIndex(_foreFilling);
            document.GetColorIndex(_backFilling);
            base.BeforeWrite(document);
        }

        // The shading percentage of a PercentN pattern (in hundredths: Percent12_5 is 1250); Solid is 10000.
        static int GetShading(RtfPatternType pattern)
        {
            if (pattern == RtfPatternType.Solid)
                return 10000;
            string name = pattern.ToString();
            if (!name.StartsWith("Percent", StringComparison.Ordinal))
                return 0;
            double value = double.Parse(name.Substring(7).Replace('_', '.'), System.Globalization.CultureInfo.InvariantCulture);
            return (int)Math.Round(value * 100);
        }

        // The PercentN pattern nearest to a shading in hundredths of a percent.
        static RtfPatternType GetShadingPattern(int shading)
        {
            if (shading <= 0)
                return RtfPatternType.Automatic;
            if (shading >= 10000)
                return RtfPatternType.Solid;
            var best = RtfPatternType.Automatic;
            int distance = int.MaxValue;
            foreach (RtfPatternType p in Enum.GetValues(typeof(RtfPatternType)))
            {
                int s = GetShading(p);
                if (s == 0 || p == RtfPatternType.Solid)
                    continue;
                int d = Math.Abs(s - shading);
                if (d < distance)
                {
                    distance = d;
                    best = p;
                }
            }
            return best;
        }

        // The RTF pattern words (\bghoriz and the others).
        static readonly string[] PatternWords =
        {
            "bgdkhoriz", "bgdkvert", "bgdkfdiag", "bgdkbdiag", "bgdkcross", "bgdkdcross",
            "bghoriz", "bgvert", "bgfdiag", "bgbdiag", "bgcross", "bgdcross"
        };

        static string GetPatternWord(RtfPatternType pattern)
        {
            int i = (int)pattern - (int)RtfPatternType.DarkHorizontal;
            return i >= 0 && i < PatternWords.Length ? PatternWords[i] : null;
        }

        static RtfPatternType GetPatternByWord(string word)
        {
            int i = Array.IndexOf(PatternWords, word);
            return i < 0 ? RtfPatternType.Automatic : (RtfPatternType)((int)RtfPatternType.DarkHorizontal + i);
        }
    }

    /// <summary>
    /// The base of the table's parts (table, row, cell), which also have two diagonal lines.
    /// </summary>
    public abstract class RtfDiagonalObject : RtfFilledObject
    {
        internal RtfDiagonalObject(RtfObject owner)
            : base(owner)
        {
            InitDiagonals();
        }

        internal RtfDiagonalObject()
        {
            InitDiagonals();
        }

        void InitDiagonals()
        {
            ForwardDiagonalWidth = BackwardDiagonalWidth = 0;
            ForwardDiagonalColor = BackwardDiagonalColor = Color.FromArgb(255, 0, 0, 0);
            ForwardDiagonalStyle = BackwardDiagonalStyle = RtfBorderStyle.Single;
        }

        /// <summary>Gets or sets the width of the line from the bottom left to the top right corner (0: none).</summary>
        public float ForwardDiagonalWidth { get; set; }

        /// <summary>Gets or sets the colour of the line from the bottom left to the top right corner.</summary>
        public Color ForwardDiagonalColor { get; set; }

        /// <summary>Gets or sets the style of the line from the bottom left to the top right corner.</summary>
        public RtfBorderStyle ForwardDiagonalStyle { get; set; }

        /// <summary>Gets or sets the width of the line from the top left to the bottom right corner (0: none).</summary>
        public float BackwardDiagonalWidth { get; set; }

        /// <summary>Gets or sets the colour of the line from the top left to the bottom right corner.</summary>
        public Color BackwardDiagonalColor { get; set; }

        /// <summary>Gets or sets the style of the line from the top left to the bottom right corner.</summary>
        public RtfBorderStyle BackwardDiagonalStyle { get; set; }

        /// <summary>Reads a diagonal's border words after its name (prefix + "dgl" or "dgr"); false for any other word.</summary>
        internal bool ReadDiagonal(RtfReader reader, string prefix)
        {
            string name = reader.Name;
            if (name != prefix + "dgl" && name != prefix + "dgr")
                return false;
            float width;
            Color color;
            RtfBorderStyle style;
            Read(reader, out width, out color, out style);
            if (name.EndsWith("dgl", StringComparison.Ordinal))
            {
                BackwardDiagonalWidth = width;
                BackwardDiagonalColor = color;
                BackwardDiagonalStyle = style;
            }
            else
            {
                ForwardDiagonalWidth = width;
                ForwardDiagonalColor = color;
                ForwardDiagonalStyle = style;
            }
            return true;
        }

        /// <summary>Writes the diagonals that have a width, with the owner's prefix.</summary>
        internal void WriteDiagonals(RtfWriter writer, string prefix)
        {
            if (BackwardDiagonalWidth > 0)
            {
                writer.WriteName(prefix + "dgl");
                Write(writer, BackwardDiagonalWidth, BackwardDiagonalColor, BackwardDiagonalStyle);
            }
            if (ForwardDiagonalWidth > 0)
            {
                writer.WriteName(prefix + "dgr");
                Write(writer, ForwardDiagonalWidth, ForwardDiagonalColor, ForwardDiagonalStyle);
            }
        }

        internal override void Reset()
        {
            base.Reset();
            InitDiagonals();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (ForwardDiagonalWidth > 0)
                document.GetColorIndex(ForwardDiagonalColor);
            if (BackwardDiagonalWidth > 0)
                document.GetColorIndex(BackwardDiagonalColor);
            base.BeforeWrite(document);
        }
    }
}
