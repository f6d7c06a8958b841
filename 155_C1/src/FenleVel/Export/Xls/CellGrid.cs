// The engine's XLS exporter (519's XlsExporter, paginated export) builds its workbook through a CellGrid: each page's
// metafile is played into it, its text and ruling lines laid out into a sheet's cells, and the book saved as BIFF8.
// That builder is 016's BookRenderer (the classic print document's XLS export: FieldPainter plays the page's records
// into it, BookRenderer lays them into cells, 016's own workbook writer saves them), so CellGrid is BookRenderer under
// the names the engine calls, and adds only what those names mean beyond it: the page's size in points (the page
// played into it, and the step down the one sheet when pages are not a sheet each), the page's bookmark (the name of
// the page's first cell, which "#c1pageN" links find when the book is saved) and the record handler the exporter
// hooks (its GDI comments carry the hyperlinks). 519's ExcelCell/CellComparer are 016's Field/FieldComparer under other
// names and stay out (PrintCore.props). 016 is referenced under the alias C016 (its C1.C1PrintDocument namespace
// would hide the engine's C1PrintDocument class) and shows its internals to C1.TalleRen.4.
extern alias C016;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BookRenderer = C016::C1.ZenraFen.BookRenderer;
using BookContentEnum = C016::C1.ZenraFen.BookContentEnum;
using Field = C016::C1.ZenraFen.Field;
using FieldPainter = C016::C1.ZenraFen.FieldPainter;

namespace C1.FenleVel.Export.Xls
{
    /// <summary>The workbook built from the pages' metafiles (016's BookRenderer under the engine's names).</summary>
    internal sealed class CellGrid : BookRenderer
    {
        /// <summary>Called for each record of a page played into the grid, before the grid handles it.</summary>
        internal delegate bool RecordHandler(CellGrid grid, EmfPlusRecordInfo info, EmfPlusRecordType recordType, int flags, BinaryReader br);

        private static readonly Lazy<CellGrid> s_measurer = new Lazy<CellGrid>(() => new CellGrid());

        /// <summary>The exporter's hook for the records played (the hyperlinks' GDI comments); null for none.</summary>
        internal RecordHandler emfHandler;

        private EmfPlusRecordInfo _info;

        internal CellGrid()
        {
            recordCallback = OnRecord;
        }

        /// <summary>Each page on a sheet of its own; else the pages follow each other down one sheet.</summary>
        internal bool PagePerSheet
        {
            get { return IsLayoutEnabled; }
            set { IsLayoutEnabled = value; }
        }

        /// <summary>Whether the book holds the pages as a table or as text (Auto: decided by the ruling lines).</summary>
        internal XlsBookContentEnum BookContent
        {
            // the two enums name the same three choices in the same order
            get { return (XlsBookContentEnum)(int)ContentType; }
            set { ContentType = (BookContentEnum)(int)value; }
        }

        /// <summary>Numbers and dates in the text become typed cell values.</summary>
        internal bool DetectDataType
        {
            get { return DetectValueTypes; }
            set { DetectValueTypes = value; }
        }

        /// <summary>Points added to each font's size; kept to the range the book takes (-3.5 to 2.5).</summary>
        internal float FontScaling
        {
            get { return FontSizeOffset; }
            set { FontSizeOffset = Math.Max(-3.5f, Math.Min(2.5f, value)); }
        }

        /// <summary>Where the text played from now on links to (null: no link).</summary>
        internal string Hyperlink
        {
            get { return Title.Length > 0 ? Title : null; }
            set { Title = value; }
        }

        /// <summary>The size in points of the page played next.</summary>
        internal SizeF PageSize { get; set; }

        /// <summary>The page's area in points, into which its metafile is played.</summary>
        internal RectangleF PageBounds
        {
            get { return new RectangleF(PointF.Empty, PageSize); }
        }

        /// <summary>The bookmark of the page played next: its first cell takes it as its name.</summary>
        internal string BookmarkPage { get; set; }

        /// <summary>Plays a page's metafile into <paramref name="bounds"/> (points) and names the page's first cell
        /// (the topmost, then leftmost) by <see cref="BookmarkPage"/>. The records are always parsed (016's book has
        /// no choice of leaving vector images whole), so <paramref name="parseEmfPlus"/> changes nothing.</summary>
        internal void ProcessEmfPlus(Metafile page, RectangleF bounds, bool parseEmfPlus)
        {
            int first = Cells.Count;
            DrawMetafile(page, bounds);
            if (string.IsNullOrEmpty(BookmarkPage))
                return;
            Field top = null;
            for (int i = first; i < Cells.Count; i++)
            {
                Field f = Cells[i];
                if (top == null || f.Top < top.Top || (f.Top == top.Top && f.Left < top.Left))
                    top = f;
            }
            if (top != null && string.IsNullOrEmpty(top.Name))
                top.Name = BookmarkPage;
        }

        /// <summary>Moves on to the next page: a new sheet when each page has its own, else below the page just
        /// played (by its own height) on the same sheet.</summary>
        internal void NextPage()
        {
            if (PagePerSheet)
                CommitPage();
            else
                YOffset += PageSize.Height;
        }

        /// <summary>Lays the pages played since the last break out into the current sheet's cells.</summary>
        internal void BreakPage()
        {
            BuildSheet();
        }

        /// <summary>Saves the book (BIFF8) to a file.</summary>
        internal void Export(string fileName)
        {
            SaveWorkbook(fileName);
        }

        /// <summary>The size in points of <paramref name="text"/> on one line in <paramref name="font"/>.</summary>
        internal static SizeF MeasureString(string text, Font font)
        {
            return s_measurer.Value.MeasureSingleLineText(text, font);
        }

        private bool OnRecord(BookRenderer book, FieldPainter painter, EmfPlusRecordType recordType, int flags, BinaryReader br)
        {
            if (emfHandler == null)
                return false;
            if (_info == null || _info.Painter != painter)
                _info = new EmfPlusRecordInfo(painter);
            return emfHandler(this, _info, recordType, flags, br);
        }
    }

    /// <summary>The record player of a page played into a <see cref="CellGrid"/>, as its record handler sees it.</summary>
    internal sealed class EmfPlusRecordInfo
    {
        internal EmfPlusRecordInfo(FieldPainter painter)
        {
            Painter = painter;
        }

        internal FieldPainter Painter { get; private set; }

        /// <summary>Reads a record's device rectangle, in the page's points.</summary>
        internal RectangleF ReadDeviceRect(BinaryReader br)
        {
            return Painter.ReadScaledRectangle(br);
        }
    }
}
