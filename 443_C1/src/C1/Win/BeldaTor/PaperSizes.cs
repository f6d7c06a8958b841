// Written from the callers (371's Layout saves a report's paper as a C1PaperSize and reads it back as a PaperKind,
// and takes a paper's size from the catalogue): the document library's paper sizes, their sizes, and their PaperKind
// of the same name. 572's XAML C1PaperSizeConverter maps the same names to WinRT's PrintMediaSize.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace C1.Win.BeldaTor
{
    /// <summary>A paper size a document or report names.</summary>
    public enum C1PaperSize
    {
        Custom = 0,
        Letter, LetterSmall, Legal, Executive, Statement, Tabloid, Ledger, Folio, Quarto, Note, Standard10x14, Standard11x17,
        A3, A4, A4Small, A5, A6, B4, B5,
        Number10Envelope, DLEnvelope, C5Envelope, MonarchEnvelope,
    }

    internal static class C1PaperSizeConverter
    {
        /// <summary>A paper of the catalogue: its size name and portrait width and height.</summary>
        public class Paper
        {
            public Paper(C1PaperSize size, Unit width, Unit height)
            {
                Size = size;
                Width = width;
                Height = height;
            }

            public C1PaperSize Size;
            public Unit Width;
            public Unit Height;
        }

        static readonly Dictionary<C1PaperSize, Paper> s_papers = new Dictionary<C1PaperSize, Paper>();

        static void Add(C1PaperSize size, double w, double h, UnitTypeEnum units)
        {
            s_papers.Add(size, new Paper(size, new Unit(w, units), new Unit(h, units)));
        }

        static C1PaperSizeConverter()
        {
            const UnitTypeEnum In = UnitTypeEnum.Inch, Mm = UnitTypeEnum.Mm;
            Add(C1PaperSize.Letter, 8.5, 11, In);
            Add(C1PaperSize.LetterSmall, 8.5, 11, In);
            Add(C1PaperSize.Legal, 8.5, 14, In);
            Add(C1PaperSize.Executive, 7.25, 10.5, In);
            Add(C1PaperSize.Statement, 5.5, 8.5, In);
            Add(C1PaperSize.Tabloid, 11, 17, In);
            Add(C1PaperSize.Ledger, 17, 11, In);
            Add(C1PaperSize.Folio, 8.5, 13, In);
            Add(C1PaperSize.Quarto, 215, 275, Mm);
            Add(C1PaperSize.Note, 8.5, 11, In);
            Add(C1PaperSize.Standard10x14, 10, 14, In);
            Add(C1PaperSize.Standard11x17, 11, 17, In);
            Add(C1PaperSize.A3, 297, 420, Mm);
            Add(C1PaperSize.A4, 210, 297, Mm);
            Add(C1PaperSize.A4Small, 210, 297, Mm);
            Add(C1PaperSize.A5, 148, 210, Mm);
            Add(C1PaperSize.A6, 105, 148, Mm);
            Add(C1PaperSize.B4, 250, 353, Mm);
            Add(C1PaperSize.B5, 176, 250, Mm);
            Add(C1PaperSize.Number10Envelope, 4.125, 9.5, In);
            Add(C1PaperSize.DLEnvelope, 110, 220, Mm);
            Add(C1PaperSize.C5Envelope, 162, 229, Mm);
            Add(C1PaperSize.MonarchEnvelope, 3.875, 7.5, In);
        }

        /// <summary>The size of the PaperKind of the same name; false for Custom and a kind the catalogue lacks.</summary>
        public static bool TryToC1PaperSize(PaperKind kind, out C1PaperSize size)
        {
            return Enum.TryParse(kind.ToString(), out size) && size != C1PaperSize.Custom && s_papers.ContainsKey(size);
        }

        /// <summary>The PaperKind of the same name; false for Custom and a size with none.</summary>
        public static bool TryFromC1PaperSize(C1PaperSize size, out PaperKind kind)
        {
            return Enum.TryParse(size.ToString(), out kind) && kind != PaperKind.Custom;
        }

        /// <summary>The catalogue's paper, or null (Custom, unknown).</summary>
        public static Paper PaperByPaperSize(C1PaperSize size)
        {
            Paper p;
            return s_papers.TryGetValue(size, out p) ? p : null;
        }

        public static Paper PaperByPaperSize(PaperKind kind)
        {
            C1PaperSize size;
            return TryToC1PaperSize(kind, out size) ? PaperByPaperSize(size) : null;
        }
    }
}
