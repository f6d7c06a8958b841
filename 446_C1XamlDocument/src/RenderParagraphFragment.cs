/*
 * Maps this fragment's window of characters (FirstCharIndex, then Length characters, or to the end
 * of the paragraph when Length is -1) onto the paragraph's Content pieces, each of which adds
 * TextContentLength characters to one flat index space. GetParagraphObjectByCharIndex turns a flat
 * index into a piece index plus an offset inside that piece. CreateTextLayout and GetText both
 * find the first and last pieces this way and join the text between them. CreateTextLayout then
 * walks the same pieces again, calling SetStyle on consecutive ranges through a shared textPos
 * cursor. CalcHitTest maps a layout hit back to a piece to choose its hyperlink and tooltip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Xaml.Document.Util;
using Windows.Foundation;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The fragment retrieved from a <see cref="RenderParagraph"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderParagraphFragment : RenderTextFragment
    {
        /// <summary>
        /// Creates a new instance of <see cref="RenderParagraphFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderParagraph"/> that produced this fragment.</param>
        public RenderParagraphFragment(RenderParagraph renderObject) : base(renderObject)
        {
        }

        /// <summary>
        /// Sums piece lengths until charIndex falls inside a piece. For example, with lengths 3, 0,
        /// 5 and charIndex 4, piece 0 fails (4 &lt; 3 is false, so sum becomes 3), the empty piece
        /// 1 fails, and piece 2 matches (4 &lt; 8), giving objectIndex 2 and charIndexInObject 1.
        /// An index at or past the total length yields -1 for both outputs.
        /// </summary>
        private void GetParagraphObjectByCharIndex(int charIndex, out int objectIndex, out int charIndexInObject)
        {
            int sum = 0;
            objectIndex = 0;
            for (; objectIndex < RenderObject.Content.Count; objectIndex++)
            {
                int count = RenderObject.Content[objectIndex].TextContentLength;
                if (charIndex < sum + count)
                    break;
                sum += count;
            }
            if (objectIndex >= RenderObject.Content.Count)
            {
                objectIndex = -1;
                charIndexInObject = -1;
                return;
            }
            charIndexInObject = charIndex - sum;
        }

        /// <summary>
        /// Applies one piece's formatting to the layout range starting at textPos with the given
        /// length, then advances textPos so the next call continues right after it. Text pieces get
        /// their own style, and inline containers become inline objects. Any other piece type
        /// throws ArgumentException, so every piece in the range must be one of these two.
        /// </summary>
        private void SetStyle(C1TextLayout tl, int objectIndex, ref int textPos, int length, IList<C1FragmentHighlight> highlight)
        {
            var txt = RenderObject.Content[objectIndex] as RenderParagraphText;
            if (txt != null)
            {
                tl.SetFormat(textPos, length, txt.Style, highlight);
                textPos += length;
                return;
            }
            var cont = RenderObject.Content[objectIndex] as RenderParagraphInlineContainer;
            if (cont != null)
            {
                tl.SetInlineObject(textPos, length, cont, highlight);
                textPos += length;
                return;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Creates a text layout.
        /// </summary>
        /// <param name="context">The <see cref="IC1TextMeasurementContext"/> providing text measuring.</param>
        /// <param name="widthPx">The desirable width for <see cref="C1TextLayout"/> in pixels.</param>
        /// <param name="heightPx">The desirable height for <see cref="C1TextLayout"/> in pixels.</param>
        /// <param name="hm">The <see cref="IC1HighlightingManager"/> that provides text highlighting.</param>
        /// <param name="measureOnly">Determines whether the result is used for drawing or for measuring only.</param>
        /// <param name="gdiCompatible">Use compatible-with-GDI+ text layout.</param>
        /// <returns>New <see cref="C1TextLayout"/>.</returns>
        protected internal override C1TextLayout CreateTextLayout(IC1TextMeasurementContext context, double widthPx, double heightPx, IC1HighlightingManager hm, bool measureOnly, bool gdiCompatible)
        {
            // A zero Length means the fragment covers no characters, so no layout is built.
            if (Length == 0)
                return null;
            if (!RenderObject.HasContent)
                return null;
            int objectIndex, charIndex;
            // A start index past the end of the content gives -1, and there is nothing to lay out.
            GetParagraphObjectByCharIndex(FirstCharIndex, out objectIndex, out charIndex);
            if (objectIndex == -1 || charIndex == -1)
                return null;
            int lastObjectIndex, lastCharIndex;
            // A Length of -1 means "to the end of the paragraph". Trailing empty pieces are
            // skipped by scanning back, but never past the first piece. If they are all empty, the
            // first piece is also the last one.
            if (Length == -1)
            {
                // Определяем последний непустой объект
                var index = RenderObject.Content.Count - 1;
                for (; index > objectIndex; index--)
                {
                    if (RenderObject.Content[index].TextContentLength > 0)
                        break;
                }
                lastObjectIndex = index;
                // If the chosen last piece is empty, this becomes -1, and the check below returns
                // null.
                lastCharIndex = RenderObject.Content[lastObjectIndex].TextContentLength - 1;
            }
            else
            {
                // The end is inclusive. For example, FirstCharIndex 2 with Length 4 ends at flat
                // index 5.
                GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out lastObjectIndex, out lastCharIndex);
            }
            if (lastObjectIndex == -1 || lastCharIndex == -1)
                return null;
            // These guards reject a range whose end lies before its start.
            if (objectIndex > lastObjectIndex)
                return null;
            if (objectIndex == lastObjectIndex && charIndex > lastCharIndex)
                return null;
            string text;
            if (objectIndex == lastObjectIndex)
            {
                // When the whole range lies in one piece, only the inclusive span from charIndex
                // to lastCharIndex is taken.
                text = RenderObject.Content[objectIndex].TextContent.Substring(charIndex,
                                                                               (lastCharIndex - charIndex) + 1);
            }
            else
            {
                // Across several pieces, the text is the tail of the first piece, all middle
                // pieces whole, and the head of the last piece. For example, with lengths 3, 0, 5,
                // a start at (0, 1) and an end at (2, 2) give 2 + 0 + 3 = 5 characters.
                var sb = new StringBuilder(RenderObject.Content[objectIndex].TextContent.Substring(charIndex));
                var index = objectIndex + 1;
                for (; index < lastObjectIndex; index++)
                {
                    sb.Append(RenderObject.Content[index].TextContent);
                }
                sb.Append(RenderObject.Content[lastObjectIndex].TextContent.Substring(0, lastCharIndex + 1));
                text = sb.ToString();
            }
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            // The layout starts with the paragraph's own style, and each piece's format is then
            // applied over its range.
            var tl = context.CreateTextLayout(text, RenderObject.Style, widthPx, heightPx, gdiCompatible);
            IList<C1FragmentHighlight> highlight = null;
            // Highlighting is fetched only for drawing, and only when a manager is given.
            if (!measureOnly && hm != null)
                highlight = hm.GetFragmentHighlight(this);
            int textPos = 0;
            // The lengths passed here match the substring lengths above, so textPos ends at the
            // text length and every character is formatted exactly once.
            if (objectIndex == lastObjectIndex)
            {
                SetStyle(tl, objectIndex, ref textPos, lastCharIndex - charIndex + 1, highlight);
            }
            else
            {
                SetStyle(tl, objectIndex, ref textPos, RenderObject.Content[objectIndex].TextContentLength - charIndex, highlight);
                var index = objectIndex + 1;
                for (; index < lastObjectIndex; index++)
                {
                    SetStyle(tl, index, ref textPos, RenderObject.Content[index].TextContentLength, highlight);
                }
                SetStyle(tl, lastObjectIndex, ref textPos, lastCharIndex + 1, highlight);
            }
            return tl;
        }

        /// <summary>
        /// Determines whether the fragment contains text.
        /// </summary>
        /// <returns>The value.</returns>
        public override bool HasText()
        {
            // This only checks that the first character lies inside the content. It does not check
            // where the range ends.
            if (!RenderObject.HasContent || Length == 0)
                return false;
            int objectIndex, charIndex;
            GetParagraphObjectByCharIndex(FirstCharIndex, out objectIndex, out charIndex);
            if (objectIndex == -1)
                return false;
            return charIndex != -1;
        }

        /// <summary>
        /// Creates new empty instance of <see cref="RenderParagraphFragment"/>.
        /// </summary>
        /// <returns>The new fragment.</returns>
        public override RenderFragment CreateSame()
        {
            return new RenderParagraphFragment(RenderObject);
        }

        /// <summary>
        /// Gets the text contained by this fragment.
        /// </summary>
        /// <returns>The text.</returns>
        public override string GetText()
        {
            // The range logic matches CreateTextLayout, but every failure here returns an empty
            // string instead of null.
            if (Length == 0)
                return string.Empty;
            if (!RenderObject.HasContent)
                return string.Empty;
            int objectIndex, charIndex;
            GetParagraphObjectByCharIndex(FirstCharIndex, out objectIndex, out charIndex);
            if (objectIndex == -1 || charIndex == -1)
                return string.Empty;
            int lastObjectIndex, lastCharIndex;
            if (Length == -1)
            {
                // Определяем последний непустой объект
                var index = RenderObject.Content.Count - 1;
                for (; index > objectIndex; index--)
                {
                    if (RenderObject.Content[index].TextContentLength > 0)
                        break;
                }
                lastObjectIndex = index;
                lastCharIndex = RenderObject.Content[lastObjectIndex].TextContentLength - 1;
            }
            else
            {
                GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out lastObjectIndex, out lastCharIndex);
            }
            if (lastObjectIndex == -1 || lastCharIndex == -1)
                return string.Empty;
            if (objectIndex > lastObjectIndex)
                return string.Empty;
            if (objectIndex == lastObjectIndex && charIndex > lastCharIndex)
                return string.Empty;
            string text;
            if (objectIndex == lastObjectIndex)
            {
                text = RenderObject.Content[objectIndex].TextContent.Substring(charIndex,
                                                                               (lastCharIndex - charIndex) + 1);
            }
            else
            {
                var sb = new StringBuilder(RenderObject.Content[objectIndex].TextContent.Substring(charIndex));
                var index = objectIndex + 1;
                for (; index < lastObjectIndex; index++)
                {
                    sb.Append(RenderObject.Content[index].TextContent);
                }
                sb.Append(RenderObject.Content[lastObjectIndex].TextContent.Substring(0, lastCharIndex + 1));
                text = sb.ToString();
            }
            return text;
        }

        /// <summary>
        /// Determines corresponding "object and char indices" through text interface methods of the fragment.
        /// </summary>
        /// <param name="hti">Hit test info.</param>
        /// <param name="tlht">Text layout hit test info.</param>
        protected override void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
        {
            int objectIndex, charIndex;
            // The layout position counts from the start of the fragment text, so FirstCharIndex
            // is added before it is mapped to a piece.
            GetParagraphObjectByCharIndex(FirstCharIndex + tlht.StartPosition, out objectIndex, out charIndex);
            // A position past the content gives -1, and hti is then left as the base test set it.
            if (objectIndex >= 0)
            {
                var par = RenderObject.Content[objectIndex];
                // A piece's own hyperlink and tooltip take precedence over the paragraph's. A null
                // hyperlink or an empty tooltip falls back to the paragraph's value.
                hti.Hyperlink = par.Hyperlink;
                if (hti.Hyperlink == null)
                    hti.Hyperlink = RenderObject.Hyperlink;
                hti.ToolTip = par.ToolTip;
                if (string.IsNullOrEmpty(hti.ToolTip))
                    hti.ToolTip = RenderObject.ToolTip;
            }
        }

        /// <summary>
        /// Gets the <see cref="RenderParagraph"/> that produced this fragment.
        /// </summary>
        public new RenderParagraph RenderObject
        {
            get { return (RenderParagraph)base.RenderObject; }
        }
    }
}
