/*
 * Maps a fragment's flat character range onto the content objects of a RenderParagraph, where each
 * object takes up TextContentLength characters in turn. The range is FirstCharIndex plus Length,
 * and a Length of -1 means up to the end of the paragraph. GetParagraphObjectByCharIndex turns a
 * flat index into an object index and an offset inside that object. Building the text layout and
 * GetText both use it to find the start and end objects, then join the substrings between them.
 * Hit testing uses it to find the object under a text position and read its hyperlink and tooltip.
 */
using System;
using System.ComponentModel;
using System.Text;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderParagraphFragment : RenderTextFragment
    {
        public RenderParagraphFragment(RenderParagraph renderObject) : base(renderObject)
        {
        }

        public new RenderParagraph RenderObject
        {
            get { return (RenderParagraph)base.RenderObject; }
        }

        /// <summary>
        /// Adds up object lengths until charIndex falls inside one. With lengths 3, 0, 4 and
        /// charIndex 5, object 0 covers 0–2 and object 1 is skipped because it is empty. Object 2
        /// starts at 3, so the result is object 2, offset 2.
        /// </summary>
        void GetParagraphObjectByCharIndex(int charIndex, out int objectIndex, out int charIndexInObject)
        {
            int index = 0;
            for (objectIndex = 0; objectIndex < RenderObject.Content.Count; objectIndex++)
            {
                int len = RenderObject.Content[objectIndex].TextContentLength;
                if (charIndex < index + len)
                    break;
                index += len;
            }
            // The loop ran past every object, so charIndex is at or beyond the total text length;
            // both outputs are set to -1.
            if (objectIndex >= RenderObject.Content.Count)
            {
                objectIndex = -1;
                charIndexInObject = -1;
                return;
            }
            charIndexInObject = charIndex - index;
        }

        protected override void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
        {
            int objectIndex, charIndexInObject;
            GetParagraphObjectByCharIndex(tlht.TextPosition, out objectIndex, out charIndexInObject);

            // If the position is outside all objects, hti keeps whatever values it already had.
            if (objectIndex >= 0)
            {
                var ro = RenderObject.Content[objectIndex];
                hti.Hyperlink = ro.Hyperlink;
                // A hyperlink on the object takes priority over the paragraph's. The tooltip falls
                // back in the same way when it is null or empty.
                if (hti.Hyperlink == null)
                    hti.Hyperlink = RenderObject.Hyperlink;
                hti.ToolTip = ro.ToolTip;
                if (string.IsNullOrEmpty(hti.ToolTip))
                    hti.ToolTip = RenderObject.ToolTip;
            }
        }

        protected override void InternalBuildTextLayout(C1TextLayout tl)
        {
            if (Length == 0)
                return;
            if (!RenderObject.HasContent)
                return;

            int startObj, startChar;
            GetParagraphObjectByCharIndex(FirstCharIndex, out startObj, out startChar);
            if (startObj == -1 || startChar == -1)
                return;

            int endObj, endChar;
            // For an open-ended range, the scan steps back over trailing empty objects, but stops
            // at startObj. The last character of the last non-empty object becomes the end.
            if (Length == -1)
            {
                endObj = RenderObject.Content.Count - 1;
                for(; endObj > startObj; endObj--)
                {
                    if (RenderObject.Content[endObj].TextContentLength > 0)
                        break;
                }
                endChar = RenderObject.Content[endObj].TextContentLength - 1;
            }
            else
                GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out endObj, out endChar);
            if (endObj == -1 || endChar == -1)
                return;

            if (startObj > endObj)
                return;

            RenderParagraphObject paraObj;
            // Start and end share one object, so a single inclusive substring is enough. For
            // example, startChar 1 and endChar 3 gives Substring(1, 3).
            if (startObj == endObj)
            {
                if (startChar > endChar)
                    return;
                paraObj = RenderObject.Content[startObj];
                tl.AddText(paraObj.TextContent.Substring(startChar, endChar - startChar + 1), paraObj.Style);
                return;
            }

            // When the range spans several objects, it takes the tail of the start object, then
            // each middle object whole, then the head of the end object. Each piece keeps its own
            // style.
            paraObj = RenderObject.Content[startObj];
            tl.AddText(paraObj.TextContent.Substring(startChar), paraObj.Style);
            for (int i = startObj + 1; i < endObj; i++)
            {
                paraObj = RenderObject.Content[i];
                if (!string.IsNullOrEmpty(paraObj.TextContent))
                    tl.AddText(paraObj.TextContent, paraObj.Style);
            }
            paraObj = RenderObject.Content[endObj];
            tl.AddText(paraObj.TextContent.Substring(0, endChar + 1), paraObj.Style);
        }

        /// <summary>
        /// Return true if the fragment contains any text
        /// </summary>
        public override bool HasText()
        {
            // This only checks that the first character maps to an object; it does not check where
            // the range ends.
            if (!RenderObject.HasContent || Length == 0)
                return false;

            GetParagraphObjectByCharIndex(FirstCharIndex, out var startObj, out var startChar);
            return startObj != -1 && startChar != -1;
        }

        public override RenderFragment CreateSame()
        {
            return new RenderParagraphFragment(RenderObject);
        }

        public override string GetText()
        {
            if (Length == 0)
                return string.Empty;
            if (!RenderObject.HasContent)
                return string.Empty;

            // Finds the range bounds the same way as InternalBuildTextLayout, but joins plain
            // strings and drops the styles.
            GetParagraphObjectByCharIndex(FirstCharIndex, out var startObj, out var startChar);
            if (startObj == -1 || startChar == -1)
                return string.Empty;

            int endObj, endChar;
            if (Length == -1)
            {
                endObj = RenderObject.Content.Count - 1;
                for (; endObj > startObj; endObj--)
                {
                    if (RenderObject.Content[endObj].TextContentLength > 0)
                        break;
                }
                endChar = RenderObject.Content[endObj].TextContentLength - 1;
            }
            else
                GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out endObj, out endChar);
            if (endObj == -1 || endChar == -1)
                return string.Empty;

            if (startObj > endObj)
                return string.Empty;

            if (startObj == endObj && startChar > endChar)
                return string.Empty;

            string text;
            if (startObj == endObj)
            {
                text = RenderObject.Content[startObj].TextContent.Substring(startChar, endChar - startChar + 1);
            }
            else
            {
                StringBuilder sb = new StringBuilder(RenderObject.Content[startObj].TextContent.Substring(startChar));
                // Unlike the layout path, middle objects are appended even when their text is
                // empty or null.
                for (int i=startObj+1; i<endObj; i++)
                    sb.Append(RenderObject.Content[i].TextContent);
                sb.Append(RenderObject.Content[endObj].TextContent.Substring(0, endChar + 1));
                text = sb.ToString();
            }
            return text;
        }
    }
}
