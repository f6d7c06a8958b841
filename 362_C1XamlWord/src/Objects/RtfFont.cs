// The document's font table, RtfFontCollection, of RtfFont entries (302's RtfFont.cs, linked). No part declares
// the collection (types.tsv); written from its callers (ElbeLioDocument.SetFont registers a font and numbers it, the
// reader's \f words look one up by number, the DOCX reader and writer's w:fonts part) and from the RTF font table:
// {\fonttbl{\f0\fswiss\fcharset0\fprq2{\*\panose ...}Arial;}...}.
using System;
using System.IO;
using System.Xml;
#if WINDOWS_UWP
using C1.Util;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The document's font table.
    /// </summary>
    public class RtfFontCollection : RtfCollection
    {
        internal RtfFontCollection(RtfInnerDocument owner)
            : base(owner)
        {
        }

        public new RtfFont this[int index]
        {
            get { return (RtfFont)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>Gets the entry of a font number; null when the table has none.</summary>
        public RtfFont GetFontByNumber(int number)
        {
            foreach (RtfFont font in List)
                if (font.Number == number)
                    return font;
            return null;
        }

        /// <summary>Gets the number of the entry with a font's face name; 0 (the default font) when none.</summary>
        public int GetNumberByFont(Font font)
        {
            int i = IndexOf(font);
            return i < 0 ? 0 : ((RtfFont)List[i]).Number;
        }

        /// <summary>Gets the index of the entry with a font's face name; -1 when none.</summary>
        public int IndexOf(Font font)
        {
            for (int i = 0; i < List.Count; i++)
                if (((RtfFont)List[i]).Matches(font))
                    return i;
            return -1;
        }

        /// <summary>Reads the font table group up to its end.</summary>
        internal override void Read(RtfReader reader)
        {
            ReadEntries(reader, r =>
            {
                var font = new RtfFont();
                font.Read(r);
                return font;
            });
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("fonttbl");
            foreach (RtfFont font in List)
                font.Write(writer);
            writer.WriteEndGroup();
        }





        public override RtfCollection Clone(RtfObject owner)
        {
            var fonts = new RtfFontCollection((RtfInnerDocument)owner);
            foreach (RtfFont font in List)
                fonts.Add(font.Clone());
            return fonts;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfFont))
                throw new ArgumentException("Collection for only RtfFont objects.");
            return base.OnValidate(obj);
        }
    }
}
