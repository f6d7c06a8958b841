/*
 * Per-character records for text lines: each one holds the start and length of its slice in the
 * line's text. Rectangular records add a Size value, and custom records add six points named for
 * their positions.
 */
using System.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap
{
    internal abstract class TextCharBase : ITextChar
    {
        public bool Empty;
        public int Index;
        public int Length;

        /// <summary>
        /// One past the last text index this record covers, which is where the next record starts
        /// when slices are contiguous.
        /// </summary>
        public int NextIndex { get { return Index + Length; } }

        int ITextChar.Index => Index;
        int ITextChar.Length => Length;
    }

    internal class RectChar : TextCharBase
    {
        public float Size;

        public override string ToString()
        {
            return string.Format("{0}; {1}; {2}; {3}",
                                             Index,
                                             Length,
                                             Size,
                                             Empty
            );
        }
    }

    internal class CustomChar : TextCharBase
    {
        public PointF TL, TM, TR, BR, BM, BL;
    }
}
