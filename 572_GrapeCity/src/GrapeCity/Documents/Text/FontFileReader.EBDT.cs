/*
 * Reads an embedded bitmap location table and its data table (EBLC/EBDT, or CBLC/CBDT for color)
 * from raw pointers into strikes, index subtables and per-glyph image records, and writes a subset
 * of them back. The constructor walks the size records; each record reads its index subtable
 * array, and each subtable decodes its index format and builds glyph objects from data-table
 * bytes. Serialize filters every subtable through AddFiltered against a glyph ID set. It then
 * writes the location table, patching offsets once positions are known, and the data table in the
 * same order, so offsets summed from GetDataLength match the bytes written. Serialize keeps only
 * IDs in the set, so composite bitmaps keep their parts only if AppendComponentGlyphIDs has first
 * added those IDs.
 */
using GrapeCity.Documents.Text.TU;
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.Text
{
    /// <summary>
    /// Holds the parsed strikes of one location and data table pair. _colorTable picks the output
    /// tags (CBLC/CBDT or EBLC/EBDT) and the version word written at the head of both tables.
    /// </summary>
    internal class EmbeddedBitmapDataTable : IFontTable
    {
        /// <summary>
        /// One entry per size record, in the order the location table lists them; Serialize writes
        /// the surviving strikes in this same order.
        /// </summary>
        private readonly BitmapSizeTable[]
            _strikes;
        private readonly bool _colorTable;

        /// <summary>
        /// pLC points at the start of the location table and pDT at the start of the data table.
        /// Subtable array offsets are resolved against pLC, and glyph image offsets against pDT.
        /// </summary>
        internal unsafe EmbeddedBitmapDataTable(byte* pDT, byte* pLC, bool colorTable)
        {
            // The size count sits after the 4-byte version, and the size records start at byte 8.
            int numSizes = BE.ReadLONG(pLC + 4);
            _strikes = new BitmapSizeTable[numSizes];
            _colorTable = colorTable;
            // p is passed by ref, so each BitmapSizeTable constructor moves it past one 48-byte
            // record and the next iteration starts on the next record.
            byte* p = pLC + 8;
            for (int i = 0; i < numSizes; i++)
                _strikes[i] = new BitmapSizeTable(ref p, pLC, pDT);
        }

        /// <summary>
        /// Returns false and writes nothing when no strike keeps any glyph. Otherwise it appends
        /// two TableRec entries, location first and then data, with offsets and lengths taken from
        /// fw positions. A null glyphIDs keeps every glyph, because AddFiltered treats null as
        /// matching all.
        /// </summary>
        internal bool Serialize(FontWriter fw, List<TableRec> tables, HashSet<ushort> glyphIDs)
        {
            int numSizes = _strikes.Length;
            List<BitmapSizeElement> sizeElements = new List<BitmapSizeElement>(numSizes);
            for (int i = 0; i < numSizes; i++)
            {
                BitmapSizeTable bst = _strikes[i];
                int sc = bst.Subtables.Length;
                List<IndexSubTable> subtables = new List<IndexSubTable>(sc);
                // Each subtable adds itself, a trimmed copy, several split copies or nothing.
                // Afterwards no glyph array in subtables holds a null entry, which the reads of
                // Glyphs[0] and of the last glyph below rely on.
                for (int j = 0; j < sc; j++)
                    bst.Subtables[j].AddFiltered(subtables, glyphIDs);
                sc = subtables.Count;
                // A strike with no kept glyphs is dropped, so the numSizes written below can be
                // smaller than the count read.
                if (sc > 0)
                {
                    BitmapSizeElement bse = new BitmapSizeElement()
                    {
                        Bst = bst,
                        Subtables = subtables
                    };
                    // The strike's range runs from the first glyph of the first kept subtable to
                    // the last glyph of the last one. This gives the full range when the subtables
                    // are in ascending glyph order, as read.
                    bse.StartGlyphIndex = subtables[0].Glyphs[0].GlyphIndex;
                    GlyphImageData[] gs = subtables[sc - 1].Glyphs;
                    bse.EndGlyphIndex = gs[gs.Length - 1].GlyphIndex;
                    sizeElements.Add(bse);
                }
            }
            numSizes = sizeElements.Count;
            if (numSizes == 0)
                return false;
            // pos marks the start of the location table; the subtable array offsets patched later
            // are measured from it.
            int pos = fw.NextPosition;
            var tr = new TableRec()
            {
                Tag = _colorTable ? TableTag.CBLC : TableTag.EBLC,
                Offset = pos,
            };
            //version
            fw.WriteLONG(_colorTable ? 0X00030000 : 0X00020000);
            // numSizes
            fw.WriteLONG(numSizes);
            // Writes each size record with its first 8 bytes left blank; BitmapSizeTable.Serialize
            // stores the record's position in bse.PosBST so those bytes can be patched later.
            for (int i = 0; i < numSizes; i++)
            {
                BitmapSizeElement bse = sizeElements[i];
                bse.Bst.Serialize(fw, bse);
            }
            // Data table offsets start at 4 because that table opens with the 4-byte version
            // written below. ebdtPos then keeps growing across all strikes and subtables in write
            // order.
            int ebdtPos = 4;
            for (int i = 0; i < numSizes; i++)
            {
                BitmapSizeElement bse = sizeElements[i];
                int subtableStartPos = fw.NextPosition;
                List<IndexSubTable> subtables = bse.Subtables;
                // Writes the index subtable array: 8 bytes per entry, holding the first and last
                // glyph IDs and a 4-byte offset slot that is filled in below.
                foreach (IndexSubTable ist in subtables)
                {
                    fw.WriteInt_USHORT(ist.FirstGlyphIndex);
                    fw.WriteInt_USHORT(ist.LastGlyphIndex);
                    fw.NextPosition += 4;
                }
                // For each subtable, jumps back to its offset slot, writes the distance from the
                // array start, then returns and writes the subtable. For example, with the array
                // at S, entry j = 1 has its slot at S + 8 + 4 = S + 12; if that subtable begins at
                // S + 40, the slot gets 40.
                for (int j = 0; j < subtables.Count; j++)
                {
                    int savePos = fw.NextPosition;
                    fw.NextPosition = j * 8 + subtableStartPos + 4;
                    fw.WriteLONG(savePos - subtableStartPos);
                    fw.NextPosition = savePos;
                    // Each subtable advances ebdtPos by the bytes its glyphs will take in the data
                    // table, so the next subtable's image data offset follows on from it.
                    subtables[j].Serialize(fw, ref ebdtPos);
                }
                // Patches the first two fields of the size record: the array offset relative to
                // pos, and the byte size of this strike's array plus subtables, including the
                // padding each subtable adds after itself.
                int endPos = fw.NextPosition;
                fw.NextPosition = bse.PosBST;
                fw.WriteLONG(subtableStartPos - pos);
                fw.WriteLONG(endPos - subtableStartPos);
                fw.NextPosition = endPos;
            }
            // The length includes the four-byte padding that the last index subtable wrote after
            // itself.
            tr.Length = fw.NextPosition - tr.Offset;
            tables.Add(tr);

            // The data table begins where the location table ended, already four-byte aligned.
            tr = new TableRec()
            {
                Tag = _colorTable ? TableTag.CBDT : TableTag.EBDT,
                Offset = fw.NextPosition,
            };
            fw.WriteLONG(_colorTable ? 0X00030000 : 0X00020000);
            // Glyph records are written in exactly the strike, subtable and glyph order the
            // WriteFormat methods walked while advancing ebdtPos. That is what makes the stored
            // offsets point at the right bytes; reordering either loop would break them.
            for (int i = 0; i < numSizes; i++)
            {
                List<IndexSubTable> subtables = sizeElements[i].Subtables;
                for (int j = 0; j < subtables.Count; j++)
                {
                    GlyphImageData[] gs = subtables[j].Glyphs;
                    foreach (GlyphImageData gi in gs)
                        gi?.Serialize(fw);
                }
            }
            // The length is recorded before padding, so it counts only the version and glyph data.
            tr.Length = fw.NextPosition - tr.Offset;
            tables.Add(tr);
            fw.PadToFourBytePosition();
            return true;
        }

        public BitmapSizeTable[] Strikes => _strikes;

        /// <summary>
        /// For each strike, adds the component glyph IDs of every composite bitmap whose own ID is
        /// already in glyphIDs. The pass over a strike repeats until it adds nothing, so components
        /// of components come in as well. For example, starting from {10} where 10 uses 20 and 20
        /// uses 30: if glyph 20 was visited before 10 in the first pass, only 20 is added; a second
        /// pass adds 30, and a third pass that adds nothing ends the loop.
        /// </summary>
        internal void AppendComponentGlyphIDs(HashSet<ushort> glyphIDs)
        {
            for (int i = 0; i < _strikes.Length; i++)
            {
                BitmapSizeTable bst = _strikes[i];
                int sc = bst.Subtables.Length;
                bool changed;
                do
                {
                    changed = false;
                    for (int j = 0; j < sc; j++)
                    {
                        foreach (GlyphImageData gi in bst.Subtables[j].Glyphs)
                        {
                            GlyphComponent[] gcs;
                            if (gi?.Components is null || !glyphIDs.Contains(gi.GlyphIndex))
                                continue;
                            gcs = gi.Components;
                            for (int k = 0; k < gcs.Length; k++)
                                changed |= glyphIDs.Add(gcs[k].GlyphCode);
                        }
                    }
                } while (changed);
            }
        }

        /// <summary>
        /// Per-strike state carried between the write steps of Serialize: the source strike, its
        /// kept subtables and the kept glyph range.
        /// </summary>
        internal class BitmapSizeElement
        {
            internal BitmapSizeTable Bst;
            internal List<IndexSubTable> Subtables;
            internal ushort StartGlyphIndex;
            internal ushort EndGlyphIndex;
            /// <summary>
            /// Writer position of this strike's size record; Serialize returns to it to fill in the
            /// array offset and size once the subtables are written.
            /// </summary>
            internal int PosBST;
        }

        /// <summary>
        /// One size record (strike) of the location table with its decoded index subtables. The
        /// line metrics, ppem, bit depth and flags are kept as read and written back unchanged.
        /// </summary>
        internal class BitmapSizeTable
        {
            private readonly IndexSubTable[]
                _subtables;

            private readonly SbitLineMetrics _hori;
            private readonly SbitLineMetrics _vert;
            private readonly ushort _startGlyphIndex;
            private readonly ushort _endGlyphIndex;
            private readonly byte _ppemX;
            private readonly byte _ppemY;
            private readonly byte _bitDepth;
            private readonly sbyte _flags;

            /// <summary>
            /// Reads one 48-byte record at p and leaves p on the next one. The record is a 16-byte
            /// header (subtable array offset, table size, subtable count and a field that is not
            /// read), then two 12-byte line metrics, then 8 bytes of glyph range, ppem, bit depth
            /// and flags. The array offset is relative to pBase, the location table start.
            /// </summary>
            internal unsafe BitmapSizeTable(ref byte* p, byte* pBase, byte* pDT)
            {
                int isa = BE.ReadLONG(p);
                int nsc = BE.ReadLONG(p + 8);
                _subtables = ReadSubtableArray(pBase + isa, pDT, nsc);
                p += 16;
                _hori = new SbitLineMetrics(p);
                p += 12;
                _vert = new SbitLineMetrics(p);
                p += 12;
                _startGlyphIndex = BE.ReadUSHORT(p);
                _endGlyphIndex = BE.ReadUSHORT(p + 2);
                _ppemX = p[4];
                _ppemY = p[5];
                _bitDepth = p[6];
                _flags = (sbyte)p[7];
                p += 8;
            }

            /// <summary>
            /// Writes a 48-byte record with the constructor's layout. The first 8 bytes are skipped
            /// and filled in later by the outer Serialize. The count written is the filtered
            /// subtable count, the next field is written as zero, and the glyph range comes from
            /// bse rather than from the values read.
            /// </summary>
            internal void Serialize(FontWriter fw, BitmapSizeElement bse)
            {
                bse.PosBST = fw.NextPosition;
                fw.NextPosition += 8;
                fw.WriteLONG(bse.Subtables.Count);
                fw.WriteLONG(0);
                _hori.Serialize(fw);
                _vert.Serialize(fw);
                fw.WriteUSHORT(bse.StartGlyphIndex);
                fw.WriteUSHORT(bse.EndGlyphIndex);
                fw.WriteBYTE(_ppemX);
                fw.WriteBYTE(_ppemY);
                fw.WriteBYTE(_bitDepth);
                fw.WriteSBYTE(_flags);
            }

            public int PpemX => _ppemX;

            public int PpemY => _ppemY;

            public int BitDepth => _bitDepth;

            public int Flags => _flags;

            public IndexSubTable[] Subtables => _subtables;

            public SbitLineMetrics Hori => _hori;

            public SbitLineMetrics Vert => _vert;

            /// <summary>
            /// Reads count 8-byte array entries. Each entry's subtable offset is added to pBase,
            /// the start of the array, not to the start of the location table.
            /// </summary>
            private static unsafe IndexSubTable[] ReadSubtableArray(byte* p, byte* pDT, int count)
            {
                byte* pBase = p;
                IndexSubTable[] ara = new IndexSubTable[count];
                for (int i = 0; i < count; i++)
                {
                    int fgi = BE.ReadUSHORT_Int(p);
                    int lgi = BE.ReadUSHORT_Int(p + 2);
                    ara[i] = new IndexSubTable(pBase + BE.ReadLONG(p + 4), pDT, fgi, lgi);
                    p += 8;
                }

                return ara;
            }
        }

        /// <summary>
        /// One index subtable: a glyph ID range, its index format (how data offsets are stored) and
        /// its image format (how each glyph's bytes are laid out), plus the decoded glyphs. For
        /// index formats 2 and 5 it also holds the shared image size and big metrics.
        /// </summary>
        internal class IndexSubTable
        {
            /// <summary>
            /// As read, this is indexed by glyph ID minus the first ID, with null marking a glyph
            /// that has no data. Copies made by AddFiltered hold only the kept glyphs, packed with
            /// no nulls.
            /// </summary>
            private GlyphImageData[]
                _glyphs;

            private BigGlyphMetrics _bgm;
            private readonly int _firstGlyphIndex;
            private readonly int _lastGlyphIndex;
            private ushort _indexFormat;
            private ushort _imageFormat;
            /// <summary>
            /// Only index formats 2 and 5 set this; they use it to step through the data and to
            /// advance ebdtPos.
            /// </summary>
            private int _imageSize = -1; // imagesize for constant sized bitmaps

            /// <summary>
            /// Used by AddFiltered to build trimmed copies, whose remaining fields are then set by
            /// object initializers.
            /// </summary>
            internal IndexSubTable(int fgi, int lgi)
            {
                _firstGlyphIndex = fgi;
                _lastGlyphIndex = lgi;
            }

            /// <summary>
            /// p is the subtable start, whose first ushort is the index format. glyphCount covers
            /// the whole inclusive range: first 5 and last 9 give 5 slots.
            /// </summary>
            internal unsafe IndexSubTable(byte* p, byte* pDT, int fgi, int lgi)
                : this(fgi, lgi)
            {
                _indexFormat = BE.ReadUSHORT(p);
                int glyphCount = lgi - fgi + 1;
                switch (_indexFormat)
                {
                    case 1:
                        ReadFormat1(p, pDT, fgi, glyphCount);
                        break;
                    case 2:
                        ReadFormat2(p, pDT, fgi, glyphCount);
                        break;
                    case 3:
                        ReadFormat3(p, pDT, fgi, glyphCount);
                        break;
                    case 4:
                        ReadFormat4(p, pDT, fgi, glyphCount);
                        break;
                    case 5:
                        ReadFormat5(p, pDT, fgi, glyphCount);
                        break;
                    default:
                        // If Err returns here, _glyphs stays null and AddFiltered skips this
                        // subtable.
                        Err.IncorrectLCIndexFormat(_indexFormat);
                        break;
                }
            }

            /// <summary>
            /// Writes the 8-byte header with the current ebdtPos as the image data offset, then the
            /// format body, which advances ebdtPos by the bytes these glyphs will take. The padding
            /// that follows keeps the next subtable four-byte aligned. An unknown format writes
            /// only the header.
            /// </summary>
            internal void Serialize(FontWriter fw, ref int ebdtPos)
            {
                fw.WriteUSHORT(_indexFormat);
                fw.WriteUSHORT(_imageFormat);
                fw.WriteLONG(ebdtPos);
                switch (_indexFormat)
                {
                    case 1: WriteFormat1(fw, ref ebdtPos); break;
                    case 2: WriteFormat2(fw, ref ebdtPos); break;
                    case 3: WriteFormat3(fw, ref ebdtPos); break;
                    case 4: WriteFormat4(fw, ref ebdtPos); break;
                    case 5: WriteFormat5(fw, ref ebdtPos); break;
                }
                fw.PadToFourBytePosition();
            }

            public int FirstGlyphIndex => _firstGlyphIndex;

            public int LastGlyphIndex => _lastGlyphIndex;

            public GlyphImageData[] Glyphs => _glyphs;

            public BigGlyphMetrics BigGlyphMetrics => _bgm;

            /// <summary>
            /// Adds to subtables the part of this subtable whose glyphs are in glyphIDs, or all
            /// glyphs when glyphIDs is null. noMoreHit turns on at the first miss after a hit; a
            /// later hit then sets holes, meaning the kept glyphs are not one unbroken run of the
            /// array.
            /// </summary>
            internal void AddFiltered(List<IndexSubTable> subtables, HashSet<ushort> glyphIDs)
            {
                if (_glyphs is null)
                    return;
                List<GlyphImageData> found = null;
                bool holes = false;
                bool noMoreHit = false;
                for (int i = 0; i < _glyphs.Length; i++)
                {
                    GlyphImageData gi = _glyphs[i];
                    if (gi is not null && (glyphIDs is null || glyphIDs.Contains(gi.GlyphIndex)))
                    {
                        if (found is null)
                            found = new List<GlyphImageData>();
                        else if (noMoreHit)
                            holes = true;
                        found.Add(gi);
                    }
                    else if (found is not null)
                        noMoreHit = true;
                }
                if (found is null)
                    return;
                int fc = found.Count;
                // When every entry is kept, the subtable itself is reused with no copy.
                if (fc == _glyphs.Length)
                {
                    subtables.Add(this);
                    return;
                }

                ushort indexFormat = _indexFormat;
                // Only index formats 1 and 3 reach this branch, since other values leave _glyphs
                // null. They are split at each break in glyph ID continuity, one subtable per run.
                // For example, kept IDs 5, 6 and 9 give break points 0, 2 and 3, so two subtables:
                // 5..6 and 9..9. The copies carry the index and image format but not the shared
                // metrics or image size, which these formats do not write.
                if (holes && indexFormat != 2 && indexFormat != 4 && indexFormat != 5)
                {
                    List<int> bp = new List<int>() { 0 };
                    for (int i =  1; i < fc; i++)
                    {
                        if (found[i].GlyphIndex - 1 != found[i - 1].GlyphIndex)
                            bp.Add(i);
                    }
                    bp.Add(fc);
                    int bpc = bp.Count - 1;
                    for (int i = 0; i < bpc; i++)
                    {
                        int length = bp[i+1] - bp[i];
                        GlyphImageData[] ara = new GlyphImageData[length];
                        found.CopyTo(bp[i], ara, 0, length);
                        ushort startingGlyph = ara[0].GlyphIndex;
                        int lastGlyph = ara[length - 1].GlyphIndex;
                        var ist = new IndexSubTable(startingGlyph, lastGlyph)
                        {
                            _glyphs = ara,
                            _indexFormat = indexFormat,
                            _imageFormat = _imageFormat
                        };
                        subtables.Add(ist);
                    }
                    return;
                }

                ushort ist_indexFormat;
                // Format 2 stores no per-glyph IDs, so a selection with gaps switches to format 5,
                // which lists the IDs and uses the same image size and metrics. Formats 4 and 5
                // already list IDs and keep their format.
                if (holes && indexFormat == 2)
                    ist_indexFormat = 5;
                else
                    ist_indexFormat = indexFormat;
                // The copy spans the first to the last kept ID and holds the kept glyphs packed
                // together, so for formats 4 and 5 its array is no longer indexed by ID minus the
                // first ID.
                var ist2 = new IndexSubTable(found[0].GlyphIndex,
                        found[fc - 1].GlyphIndex)
                {
                    _glyphs = found.ToArray(),
                    _bgm = _bgm,
                    _indexFormat = ist_indexFormat,
                    _imageFormat = _imageFormat,
                    _imageSize = _imageSize,
                };
                subtables.Add(ist2);
            }

            /// <summary>
            /// Format 1 stores glyphCount + 1 four-byte offsets, relative to imageDataOffset in the
            /// data table; glyph i's length is offset i + 1 minus offset i. For example, offsets 0,
            /// 12, 12, 30 give glyph 0 12 bytes, glyph 1 nothing (left null) and glyph 2 18 bytes.
            /// </summary>
            private unsafe void ReadFormat1(byte* p, byte* pDT,
                int firstGlyph, int glyphCount)
            {
                _imageFormat = BE.ReadUSHORT(p + 2);
                int imageDataOffset = BE.ReadLONG(p + 4);
                int offset0 = BE.ReadLONG(p + 8);
                _glyphs = new GlyphImageData[glyphCount];
                p += 12;
                pDT += imageDataOffset;
                for (int i = 0; i < glyphCount; i++)
                {
                    // offset0 carries the previous offset; the first one is read from header byte
                    // 8 before the loop.
                    int lastOffset = offset0;
                    int offset = BE.ReadLONG(p);
                    if (offset > lastOffset)
                        _glyphs[i] = ReadGlyphImage(pDT + lastOffset,
                            offset - lastOffset, firstGlyph + i);
                    p += 4;
                    offset0 = offset;
                }
            }

            /// <summary>
            /// Writes n + 1 offsets relative to this subtable's image data offset, each a running
            /// total of GetDataLength, mirroring ReadFormat1. For example, with ebdtPos at 4 and
            /// glyph lengths 10 and 20, it writes 0, 10, 30 and leaves ebdtPos at 34.
            /// </summary>
            private void WriteFormat1(FontWriter fw, ref int ebdtPos)
            {
                int n = _glyphs.Length;
                int pos0 = ebdtPos;
                for (int i = 0; i < n; i++)
                {
                    fw.WriteLONG(ebdtPos - pos0);
                    GlyphImageData gi = _glyphs[i];
                    if (gi is not null)
                        ebdtPos += gi.GetDataLength();
                }
                fw.WriteLONG(ebdtPos - pos0);
            }

            /// <summary>
            /// Format 2 gives every glyph _imageSize bytes and one shared set of big metrics, so
            /// glyph i starts at imageDataOffset + i × _imageSize and no offsets are stored.
            /// </summary>
            private unsafe void ReadFormat2(byte* p, byte* pDT,
                int firstGlyph, int glyphCount)
            {
                _imageFormat = BE.ReadUSHORT(p + 2);
                int imageDataOffset = BE.ReadLONG(p + 4);
                _imageSize = BE.ReadLONG(p + 8);
                _bgm = new BigGlyphMetrics(p + 12);
                p = pDT + imageDataOffset;
                _glyphs = new GlyphImageData[glyphCount];
                for (int i = 0; i < glyphCount; i++)
                {
                    _glyphs[i] = ReadGlyphImage(p, _imageSize, firstGlyph + i);
                    p += _imageSize;
                }
            }

            /// <summary>
            /// Writes only the image size and the shared metrics. The data offsets follow from the
            /// fixed size, so ebdtPos moves by _imageSize times the glyph count.
            /// </summary>
            private void WriteFormat2(FontWriter fw, ref int ebdtPos)
            {
                fw.WriteLONG(_imageSize);
                _bgm.Serialize(fw);
                ebdtPos += _imageSize * _glyphs.Length;
            }

            /// <summary>
            /// Same as format 1 but with two-byte offsets. The first offset sits at byte 8, and p
            /// is moved to the second before the loop.
            /// </summary>
            private unsafe void ReadFormat3(byte* p, byte* pDT,
                int firstGlyph, int glyphCount)
            {
                _imageFormat = BE.ReadUSHORT(p + 2);
                int imageDataOffset = BE.ReadLONG(p + 4);
                int offset0 = BE.ReadUSHORT_Int(p + 8);
                _glyphs = new GlyphImageData[glyphCount];
                p += 10;
                pDT += imageDataOffset;
                for (int i = 0; i < glyphCount; i++)
                {
                    int lastOffset = offset0;
                    int offset = BE.ReadUSHORT_Int(p);
                    if (offset > lastOffset)
                        _glyphs[i] = ReadGlyphImage(pDT + lastOffset,
                            offset - lastOffset, firstGlyph + i);
                    p += 2;
                    offset0 = offset;
                }
            }

            /// <summary>
            /// Mirrors WriteFormat1 but writes two-byte offsets, so a subtable's total glyph data
            /// is limited to what a ushort offset can reach.
            /// </summary>
            private void WriteFormat3(FontWriter fw, ref int ebdtPos)
            {
                int n = _glyphs.Length;
                int pos0 = ebdtPos;
                for (int i = 0; i < n; i++)
                {
                    fw.WriteInt_USHORT(ebdtPos - pos0);
                    GlyphImageData gi = _glyphs[i];
                    if (gi is not null)
                        ebdtPos += gi.GetDataLength();
                }
                fw.WriteInt_USHORT(ebdtPos - pos0);
            }

            /// <summary>
            /// Format 4 stores numGlyphs + 1 pairs of glyph ID and two-byte offset; the first pair
            /// is read from header bytes 12 and 14. Each loop step reads the next pair's offset to
            /// size the current glyph, then loads the next pair's ID. Glyphs land at glyphIdx -
            /// firstGlyph in an array sized for the full range, so IDs that are not listed stay
            /// null.
            /// </summary>
            private unsafe void ReadFormat4(byte* p, byte* pDT,
                int firstGlyph, int glyphCount)
            {
                _imageFormat = BE.ReadUSHORT(p + 2);
                int imageDataOffset = BE.ReadLONG(p + 4);
                int numGlyphs = BE.ReadLONG(p + 8);
                int offset0 = BE.ReadUSHORT_Int(p + 14);
                int glyphIdx = BE.ReadUSHORT_Int(p + 12);
                _glyphs = new GlyphImageData[glyphCount];
                p += 16;
                pDT += imageDataOffset;
                for (int i = 0; i < numGlyphs; i++)
                {
                    int lastOffset = offset0;
                    int offset = BE.ReadUSHORT_Int(p + 2);
                    if (offset > lastOffset)
                        _glyphs[glyphIdx - firstGlyph] =
                            ReadGlyphImage(pDT + lastOffset,
                            offset - lastOffset, glyphIdx);
                    glyphIdx = BE.ReadUSHORT_Int(p);
                    p += 4;
                    offset0 = offset;
                }
            }

            /// <summary>
            /// Writes the glyph count, one (ID, offset) pair per glyph, and a closing pair with ID
            /// 0 whose offset marks the end of the data: numGlyphs + 1 pairs, as ReadFormat4 reads
            /// them.
            /// </summary>
            private void WriteFormat4(FontWriter fw, ref int ebdtPos)
            {
                int n = _glyphs.Length;
                fw.WriteLONG(n);
                int pos0 = ebdtPos;
                for (int i = 0; i < n; i++)
                {
                    GlyphImageData gi = _glyphs[i];
                    fw.WriteInt_USHORT(gi is null ? 0 : gi.GlyphIndex);
                    fw.WriteInt_USHORT(ebdtPos - pos0);
                    if (gi is not null)
                        ebdtPos += gi.GetDataLength();
                }
                fw.WriteUSHORT(0);
                fw.WriteInt_USHORT(ebdtPos - pos0);
            }

            /// <summary>
            /// Format 5 combines format 2's fixed image size and shared metrics with an explicit
            /// list of numGlyphs two-byte glyph IDs. The images are stored back to back in list
            /// order, _imageSize bytes each.
            /// </summary>
            private unsafe void ReadFormat5(byte* p, byte* pDT,
                int firstGlyph, int glyphCount)
            {
                _imageFormat = BE.ReadUSHORT(p + 2);
                int imageDataOffset = BE.ReadLONG(p + 4);
                _imageSize = BE.ReadLONG(p + 8);
                p += 12;
                _bgm = new BigGlyphMetrics(p);
                p += 8;
                int numGlyphs = BE.ReadLONG(p);
                _glyphs = new GlyphImageData[glyphCount];
                p += 4;
                pDT += imageDataOffset;
                for (int i = 0; i < numGlyphs; i++)
                {
                    int glyphIdx = BE.ReadUSHORT_Int(p);
                    // pDT moves by one image per listed ID, while the glyph is stored at its ID's
                    // slot in the full-range array.
                    _glyphs[glyphIdx - firstGlyph] =
                        ReadGlyphImage(pDT, _imageSize, glyphIdx);
                    pDT += _imageSize;
                    p += 2;
                }
            }

            /// <summary>
            /// Writes the fixed size, the metrics and the packed ID list. ebdtPos advances by the
            /// fixed size once for each listed glyph.
            /// </summary>
            private void WriteFormat5(FontWriter fw, ref int ebdtPos)
            {
                fw.WriteLONG(_imageSize);
                _bgm.Serialize(fw);
                int subtableGlyphCount = _glyphs.Length;
                fw.WriteLONG(subtableGlyphCount);
                for (int i = 0; i < subtableGlyphCount; i++)
                    fw.WriteUSHORT(_glyphs[i].GlyphIndex);
                ebdtPos += _imageSize * subtableGlyphCount;
            }

            /// <summary>
            /// Builds the glyph object for this subtable's image format. Formats 1, 2, 5, 6 and 7
            /// take their byte length from the index data; formats 8, 9, 17, 18 and 19 read their
            /// own counts from the image bytes. An unknown format is reported through Err and, if
            /// that returns, yields a base record that writes no data.
            /// </summary>
            private unsafe GlyphImageData ReadGlyphImage(byte* p,
                int length, int glyphIndex)
            {
                GlyphImageData gid;
                switch (_imageFormat)
                {
                    case 1:
                        gid = new GlyphImageData1(glyphIndex, p, length);
                        break;
                    case 2:
                        gid = new GlyphImageData2(glyphIndex, p, length);
                        break;
                    case 5:
                        gid = new GlyphImageData5(glyphIndex, p, length);
                        break;
                    case 6:
                        gid = new GlyphImageData6(glyphIndex, p, length);
                        break;
                    case 7:
                        gid = new GlyphImageData7(glyphIndex, p, length);
                        break;
                    case 8:
                        gid = new GlyphImageData8(glyphIndex, p);
                        break;
                    case 9:
                        gid = new GlyphImageData9(glyphIndex, p);
                        break;
                    case 17:
                        gid = new GlyphImageData17(glyphIndex, p);
                        break;
                    case 18:
                        gid = new GlyphImageData18(glyphIndex, p);
                        break;
                    case 19:
                        gid = new GlyphImageData19(glyphIndex, p);
                        break;
                    default:
                        Err.IncorrectDTImageDataFormat(_imageFormat);
                        gid = new GlyphImageData(glyphIndex);
                        break;
                }

                return gid;
            }
        }

        /// <summary>
        /// Base glyph record that holds only the glyph ID. Its zero length and empty Serialize make
        /// it write nothing; derived types override the length, the output and the metric or
        /// component accessors for their format. In every type, GetDataLength must equal the bytes
        /// Serialize writes, because the location table offsets are summed from it.
        /// </summary>
        internal class GlyphImageData
        {
            private readonly ushort _glyphIndex;

            internal GlyphImageData(int glyphIndex) => _glyphIndex = (ushort)glyphIndex;
            internal virtual int GetDataLength() => 0;

            internal virtual void Serialize(FontWriter fw)
            {
            }

            public ushort GlyphIndex => _glyphIndex;

            public virtual int Format => 0;

            public virtual byte[] BinaryData => null;

            public virtual SmallGlyphMetrics SmallMetrics => null;

            public virtual BigGlyphMetrics BigMetrics => null;

            public virtual GlyphComponent[] Components => null;
        }

        internal class GlyphImageData1 : GlyphImageData
        {
            //Small metrics, byte-aligned data
            private readonly SmallGlyphMetrics
                _sgm;

            private readonly byte[] _imageData;

            /// <summary>
            /// The length passed in covers the whole record, so the 5 metric bytes are subtracted
            /// to get the image byte count.
            /// </summary>
            internal unsafe GlyphImageData1(int glyphIndex, byte* p, int length)
                : base(glyphIndex)
            {
                _sgm = new SmallGlyphMetrics(p);
                p += 5;
                length -= 5;
                _imageData = U.ReadBytes(p, length);
            }

            internal override int GetDataLength()
            {
                return 5 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _sgm.Serialize(fw);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 1;

            public override SmallGlyphMetrics SmallMetrics => _sgm;

            public override byte[] BinaryData => _imageData;
        }

        /// <summary>
        /// Same stored layout as format 1, 5 metric bytes then image bytes; only Format differs.
        /// </summary>
        internal class GlyphImageData2 : GlyphImageData
        {
            // Small metrics, bit-aligned data
            private readonly SmallGlyphMetrics
                _sgm;

            private readonly byte[] _imageData;

            internal unsafe GlyphImageData2(int glyphIndex, byte* p, int length)
                : base(glyphIndex)
            {
                _sgm = new SmallGlyphMetrics(p);
                p += 5;
                length -= 5;
                _imageData = U.ReadBytes(p, length);
            }

            internal override int GetDataLength()
            {
                return 5 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _sgm.Serialize(fw);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 2;

            public override SmallGlyphMetrics SmallMetrics => _sgm;

            public override byte[] BinaryData => _imageData;
        }

        /// <summary>
        /// Holds image bytes only; for this image format the metrics are stored in the index
        /// subtable (index formats 2 and 5).
        /// </summary>
        internal class GlyphImageData5 : GlyphImageData
        {
            private readonly byte[]
                _imageData;

            internal unsafe GlyphImageData5(int glyphIndex, byte* p, int length)
                : base(glyphIndex)
            {
                _imageData = U.ReadBytes(p, length);
            }

            internal override int GetDataLength()
            {
                return _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                fw.WriteDATA(_imageData);
            }

            public override int Format => 5;

            public override byte[] BinaryData => _imageData;
        }

        internal class GlyphImageData6 : GlyphImageData
        {
            // Big metrics, byte-aligned data
            private readonly BigGlyphMetrics
                _bgm;

            private readonly byte[] _imageData;

            /// <summary>
            /// The length passed in covers the whole record, so the 8 metric bytes are subtracted.
            /// </summary>
            internal unsafe GlyphImageData6(int glyphIndex, byte* p, int length)
                : base(glyphIndex)
            {
                _bgm = new BigGlyphMetrics(p);
                p += 8;
                length -= 8;
                _imageData = U.ReadBytes(p, length);
            }

            internal override int GetDataLength()
            {
                return 8 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _bgm.Serialize(fw);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 6;

            public override BigGlyphMetrics BigMetrics => _bgm;

            public override byte[] BinaryData => _imageData;
        }

        /// <summary>
        /// Same stored layout as format 6, 8 metric bytes then image bytes, with a different Format
        /// value.
        /// </summary>
        internal class GlyphImageData7 : GlyphImageData
        {
            // Big metrics, bit-aligned data
            private readonly BigGlyphMetrics
                _bgm;

            private readonly byte[]
                _imageData;

            internal unsafe GlyphImageData7(int glyphIndex, byte* p, int length)
                : base(glyphIndex)
            {
                _bgm = new BigGlyphMetrics(p);
                p += 8;
                length -= 8;
                _imageData = U.ReadBytes(p, length);
            }

            internal override int GetDataLength()
            {
                return 8 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _bgm.Serialize(fw);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 7;

            public override BigGlyphMetrics BigMetrics => _bgm;

            public override byte[] BinaryData => _imageData;
        }

        internal class GlyphImageData8 : GlyphImageData
        {
            // small metrics, components
            private readonly SmallGlyphMetrics
                _sgm;

            private readonly GlyphComponent[]
                _components;

            /// <summary>
            /// Layout is 5 metric bytes, one pad byte (hence p += 6), a two-byte component count,
            /// then 4-byte component records.
            /// </summary>
            internal unsafe GlyphImageData8(int glyphIndex, byte* p)
                : base(glyphIndex)
            {
                _sgm = new SmallGlyphMetrics(p);
                p += 6;
                int n = BE.ReadUSHORT_Int(p);
                _components = new GlyphComponent[n];
                p += 2;
                for (int i = 0; i < n; i++)
                    _components[i] = new GlyphComponent(ref p);
            }

            /// <summary>
            /// 5 metric bytes + 1 pad byte + 2 count bytes = 8, plus 4 per component; 3 components
            /// give 20 bytes.
            /// </summary>
            internal override int GetDataLength()
            {
                return (_components.Length * GlyphComponent.Size) + 5 + 3;
            }

            internal override void Serialize(FontWriter fw)
            {
                _sgm.Serialize(fw);
                // The pad byte is written as 0 so the output matches both the constructor's layout
                // and GetDataLength.
                fw.WriteBYTE(0);
                int n = _components.Length;
                fw.WriteInt_USHORT(n);
                for (int i = 0; i < n; i++)
                    _components[i].Serialize(fw);
            }

            public override int Format => 8;


            public override SmallGlyphMetrics SmallMetrics => _sgm;

            public override GlyphComponent[] Components => _components;
        }

        internal class GlyphImageData9 : GlyphImageData
        {
            // big metrics, components
            private readonly BigGlyphMetrics
                _bgm;

            private readonly GlyphComponent[] _components;

            /// <summary>
            /// Like format 8 but with 8-byte big metrics and no pad byte, so the count follows the
            /// metrics directly.
            /// </summary>
            internal unsafe GlyphImageData9(int glyphIndex, byte* p)
                : base(glyphIndex)
            {
                _bgm = new BigGlyphMetrics(p);
                p += 8;
                int n = BE.ReadUSHORT_Int(p);
                _components = new GlyphComponent[n];
                p += 2;
                for (int i = 0; i < n; i++)
                    _components[i] = new GlyphComponent(ref p);
            }

            /// <summary>
            /// 8 metric bytes + 2 count bytes, plus 4 per component.
            /// </summary>
            internal override int GetDataLength()
            {
                return (_components.Length * GlyphComponent.Size) + 8 + 2;
            }

            internal override void Serialize(FontWriter fw)
            {
                _bgm.Serialize(fw);
                int n = _components.Length;
                fw.WriteInt_USHORT(n);
                for (int i = 0; i < n; i++)
                    _components[i].Serialize(fw);
            }

            public override int Format => 9;


            public override BigGlyphMetrics BigMetrics => _bgm;

            public override GlyphComponent[] Components => _components;
        }

        /// <summary>
        /// A 4-byte component record: the glyph ID whose bitmap is placed, and signed x and y
        /// offsets. Size must match the bytes read and written, since GetDataLength of formats 8
        /// and 9 multiplies by it.
        /// </summary>
        internal struct GlyphComponent
        {
            internal const int Size = 4;
            private readonly ushort _glyphCode;
            private readonly sbyte _xOffset;
            private readonly sbyte _yOffset;

            internal unsafe GlyphComponent(ref byte* p)
            {
                _glyphCode = BE.ReadUSHORT(p);
                _xOffset = (sbyte)p[2];
                _yOffset = (sbyte)p[3];
                p += 4;
            }

            internal void Serialize(FontWriter fw)
            {
                fw.WriteUSHORT(_glyphCode);
                fw.WriteSBYTE(_xOffset);
                fw.WriteSBYTE(_yOffset);
            }

            public ushort GlyphCode => _glyphCode;

            public sbyte XOffset => _xOffset;

            public sbyte YOffset => _yOffset;
        }

        internal class GlyphImageData17 : GlyphImageData
        {
            // small metrics, PNG image data
            private readonly SmallGlyphMetrics
                _sgm;

            private readonly byte[] _imageData;

            /// <summary>
            /// Layout is 5 small metric bytes, a 4-byte data length, then that many bytes.
            /// Serialize writes the length from the array, so GetDataLength is 5 + 4 + data.
            /// </summary>
            internal unsafe GlyphImageData17(int glyphIndex, byte* p)
                : base(glyphIndex)
            {
                _sgm = new SmallGlyphMetrics(p);
                p += 5;
                int n = BE.ReadLONG(p);
                _imageData = U.ReadBytes(p + 4, n);
            }

            internal override int GetDataLength()
            {
                return 9 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _sgm.Serialize(fw);
                fw.WriteLONG(_imageData.Length);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 17;

            public override SmallGlyphMetrics SmallMetrics => _sgm;

            public override byte[] BinaryData => _imageData;
        }

        internal class GlyphImageData18 : GlyphImageData
        {
            // big metrics, PNG image data
            private readonly BigGlyphMetrics
                _bgm;

            private readonly byte[] _imageData;

            /// <summary>
            /// Layout is 8 big metric bytes, a 4-byte length, then the data, hence 12 bytes of
            /// overhead in GetDataLength.
            /// </summary>
            internal unsafe GlyphImageData18(int glyphIndex, byte* p)
                : base(glyphIndex)
            {
                _bgm = new BigGlyphMetrics(p);
                p += 8;
                int n = BE.ReadLONG(p);
                _imageData = U.ReadBytes(p + 4, n);
            }

            internal override int GetDataLength()
            {
                return 12 + _imageData.Length;
            }

            internal override void Serialize(FontWriter fw)
            {
                _bgm.Serialize(fw);
                fw.WriteLONG(_imageData.Length);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 18;

            public override BigGlyphMetrics BigMetrics => _bgm;

            public override byte[] BinaryData => _imageData;
        }

        internal class GlyphImageData19 : GlyphImageData
        {
            // metric data comes from corresponding glyph in 'glyf' table
            private readonly byte[] _imageData;

            /// <summary>
            /// Layout is a 4-byte length followed by that many data bytes, with no metrics.
            /// </summary>
            internal unsafe GlyphImageData19(int glyphIndex, byte* p)
                : base(glyphIndex)
            {
                int n = BE.ReadLONG(p);
                _imageData = U.ReadBytes(p + 4, n);
            }

            internal override int GetDataLength()
            {
                return _imageData.Length + 4;
            }

            internal override void Serialize(FontWriter fw)
            {
                fw.WriteLONG(_imageData.Length);
                fw.WriteDATA(_imageData);
            }

            public override int Format => 19;

            public override byte[] BinaryData => _imageData;
        }
    }
}
