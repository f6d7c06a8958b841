using System;
using System.Collections.Generic;
using System.Text;


#if WPF
using System.Windows;

#else
using Windows.Foundation;
#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfPageTextMap : List<IPdfTextBlock>
    {
        public const string c_UnknownChar = "?";

        private IPdfTextBlock _lastTextBlock;

        #region Constructor

        public PdfPageTextMap()
        {
        }

        #endregion Constructor

        #region Utils

        private static bool IsLetterOrDigit(string s)
        {
            for (var i = 0; i < s.Length; i++)
            {
                if (!char.IsLetterOrDigit(s, i))
                    return false;
            }

            return true;
        }

        #endregion Utils

        public void AddTextBlock(IPdfTextBlock tb)
        {
            if (_lastTextBlock != null && _lastTextBlock.Type == tb.Type)
            {
                if (_lastTextBlock.Combine(tb))
                {
                    return;
                }
                else if (tb.Combine(_lastTextBlock))
                {
                    _lastTextBlock = tb;
                    this[this.Count - 1] = tb;
                    return;
                }
            }

            _lastTextBlock = tb;

            base.Add(tb);
        }

        public C1TextBlockCoords GetCoords(PdfTextBlockRange br)
        {
            return this[br.BlockIndex].GetCoords(br.StartIndex, br.Length);
        }

        public string GetText(PdfTextBlockRange br)
        {
            return this[br.BlockIndex].GetText(br.StartIndex, br.Length);
        }

        public struct MapPos
        {
            public int BlockIndex;
            public int CharIndex;
            public bool IsTrailing;

            public int PosInBlock
            {
                get
                {
                    if (!IsTrailing)
                        return CharIndex;
                    else
                        return CharIndex + 1;
                }
            }
        }

        public struct HitTestInfo
        {
            public MapPos Pos;
            public C1CaretCoords CaretCoords
            {
                get
                {
                    if (!Pos.IsTrailing)
                        return CaretCoordsBefore;
                    else
                        return CaretCoordsAfter;
                }
            }
            public C1CaretCoords CaretCoordsBefore;
            public C1CaretCoords CaretCoordsAfter;
            public bool IsInside;
        }

        internal struct FindNearestTextBlockInfo
        {
            public int RightBI;
            public double RightDist;
            public int LeftBI;
            public double LeftDist;
            public int TopBI;
            public double TopVDist;
            public double TopHDist;
            public int BottomBI;
            public double BottomVDist;
            public double BottomHDist;
            public static FindNearestTextBlockInfo Empty = new FindNearestTextBlockInfo()
            {
                RightBI = -1,
                LeftBI = -1,
                TopBI = -1,
                BottomBI = -1,
            };
        }

        public HitTestInfo HitTest(double x, double y)
        {
            Point pt;
            pt = new Point(x, y);

            HitTestInfo result;
            result = new HitTestInfo();

            var fntbi = FindNearestTextBlockInfo.Empty;

            for (var i = 0; i < Count; i++)
            {
                var tb = this[i];

                if (tb.HitTest(i, pt, ref fntbi))
                {
                    result.Pos.BlockIndex = i;
                    result.IsInside = true;
                    tb.GetCharAt(pt, out result.Pos.CharIndex, out result.Pos.IsTrailing, out result.CaretCoordsBefore, out result.CaretCoordsAfter);
                    return result;
                }
            }

            var blockIndex = -1;
            if (fntbi.RightBI >= 0 && fntbi.LeftBI >= 0)
            {
                blockIndex = fntbi.LeftDist < fntbi.RightDist ? fntbi.LeftBI : fntbi.RightBI;
            }
            else if (fntbi.RightBI >= 0)
            {
                blockIndex = fntbi.RightBI;
            }
            else
            {
                blockIndex = fntbi.LeftBI;
            }

            if (blockIndex < 0) blockIndex = fntbi.TopBI;
            if (blockIndex < 0) blockIndex = fntbi.BottomBI;

            if (blockIndex >= 0)
            {
                result.Pos.BlockIndex = blockIndex;
                result.IsInside = false;

                this[blockIndex].GetCharAt(pt, out result.Pos.CharIndex, out result.Pos.IsTrailing, out result.CaretCoordsBefore, out result.CaretCoordsAfter);
            }
            else
            {
                result.Pos.BlockIndex = -1;
                result.Pos.CharIndex = -1;
            }

            return result;
        }

        public void GetWord(MapPos pos, out int start, out int length, out C1CaretCoords scc, out C1CaretCoords ecc)
        {
            var block = this[pos.BlockIndex];

            var iIsLetterOrDigit = IsLetterOrDigit(block.GetText(pos.CharIndex, 1));

            for (start = pos.CharIndex - 1; start >= 0 && IsLetterOrDigit(block.GetText(start, 1)) == iIsLetterOrDigit; --start)
            {
            }
            ++start;

            int end;
            for (end = pos.CharIndex + 1; end < block.Count && IsLetterOrDigit(block.GetText(end, 1)) == iIsLetterOrDigit; ++end)
            {
            }

            var coords = block.GetCoords(start, end - start);
            length = end - start;
            scc = coords.GetCaretBefore();
            ecc = coords.GetCaretAfter();
        }

        public void FindText(C1FindTextParams tp,
            PdfFindTextCallback callback)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].FindText(i, tp, callback);
            }
        }

        public bool IsEmpty()
        {
            return Count <= 0;
        }

        private void AddBlock(int bi, int ci, int length, PdfTextPageRange range, StringBuilder sb)
        {
            range.Add(new PdfTextBlockRange()
            {
                BlockIndex = bi,
                StartIndex = ci,
                Length = length
            });
            sb.Append(this[bi].GetText(ci, length));
            sb.Append("\r\n");
        }

        private void AddBlock(int bi, PdfTextPageRange range, StringBuilder sb)
        {
            var tb = this[bi];

            range.Add(new PdfTextBlockRange()
            {
                BlockIndex = bi,
                StartIndex = 0,
                Length = tb.Count
            });
            sb.Append(tb.Text);
            sb.Append("\r\n");
        }

        private void GetSelection(int sbi, int sci, int ebi, int eci, out PdfTextPageRange range, out string text)
        {
            var sb = new StringBuilder();
            range = new PdfTextPageRange();

            // Same range?
            if (sbi == ebi)
            {
                AddBlock(sbi, sci, eci - sci, range, sb);
            }
            else
            {
                if (sci < this[sbi].Count)
                {
                    AddBlock(sbi, sci, this[sbi].Count - sci, range, sb);
                }

                for (int bi = sbi + 1; bi < ebi; bi++)
                {
                    AddBlock(bi, range, sb);
                }

                // last block range
                if (eci > 0)
                {
                    AddBlock(ebi, 0, eci, range, sb);
                }
            }

            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 2, 2);
            }

            text = sb.ToString();
        }

        public void GetSelection(MapPos startPos, MapPos endPos, out PdfTextPageRange range, out string text)
        {
            // Make sure that pos1 is before pos2
            if (startPos.BlockIndex > endPos.BlockIndex ||
                (startPos.BlockIndex == endPos.BlockIndex &&
                 startPos.PosInBlock > endPos.PosInBlock))
            {

                Utils.Swap<MapPos>(ref startPos, ref endPos);
            }

            GetSelection(startPos.BlockIndex, startPos.PosInBlock, endPos.BlockIndex, endPos.PosInBlock, out range, out text);
        }

        public void GetSelectionToPos(MapPos pos, out PdfTextPageRange range, out string text)
        {
            GetSelection(0, 0, pos.BlockIndex, pos.PosInBlock, out range, out text);
        }

        public void GetSelectionFromPos(MapPos pos, out PdfTextPageRange range, out string text)
        {
            GetSelection(pos.BlockIndex, pos.PosInBlock, Count - 1, this[Count - 1].Count, out range, out text);
        }

        public void GetSelection(out PdfTextPageRange range, out string text)
        {
            if (Count <= 0)
            {
                text = string.Empty;
                range = null;
                return;
            }

            GetSelection(0, 0, Count - 1, this[Count - 1].Count, out range, out text);
        }
    }
}
