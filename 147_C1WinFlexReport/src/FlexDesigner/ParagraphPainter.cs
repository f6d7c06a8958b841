/*
 * Builds one text layout from a sequence of text runs that may each carry their own format.
 * Callers append runs with Add, then call CreateTextLayout. It joins all run texts, lays them out
 * with the default format, and applies each run's format over that run's character range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.BeldaTor.Util;

namespace C1.Win.FlexReport.FlexDesigner
{



    #region ** ParagraphPainterItem

    /// <summary>
    /// One run of text; a null Format leaves the run in the layout's default format.
    /// </summary>
    internal class ParagraphPainterItem
    {
        public string Text;
        public IC1TextFormat Format;
    }
    #endregion

    #region ** ParagraphPainter

    internal class ParagraphPainter
    {
        #region ** fields

        /// <summary>
        /// Run order sets each run's character offset in the joined layout text.
        /// </summary>
        public readonly List<ParagraphPainterItem> Items = new List<ParagraphPainterItem>();

        #endregion

        #region ** methods
        public ParagraphPainterItem Add(string text)
        {
            ParagraphPainterItem item = new ParagraphPainterItem() { Text = text };
            Items.Add(item);
            return item;
        }
        public ParagraphPainterItem Add(string text, IC1TextFormat format)
        {
            ParagraphPainterItem item = new ParagraphPainterItem() { Text = text, Format = format };
            Items.Add(item);
            return item;
        }



        public C1TextLayout CreateTextLayout(C1Graphics graphics, IC1TextFormat defFormat, double width, double height)
        {
            // Returns null when there are no runs or the size is not positive.
            if (Items.Count <= 0) return null;
            if (width <= 0 || height <= 0) return null;
            StringBuilder sb = new StringBuilder();
            int i;
            for (i = 0; i < Items.Count; i++)
            {
                sb.Append(Items[i].Text);
            }
            C1TextLayout result = graphics.CreateTextLayout(sb.ToString(), defFormat, width, height);
            if (result == null) return null;
            int start = 0;
            // start tracks each run's offset: runs "ab" then "cde" format the second at offset 2,
            // length 3.
            for (i = 0; i < Items.Count; i++)
            {
                // Null or empty runs add no characters, so they are skipped without moving start.
                if (!string.IsNullOrEmpty(Items[i].Text))
                {
                    if (Items[i].Format != null)
                        result.SetFormat(start, Items[i].Text.Length, Items[i].Format);
                    start += Items[i].Text.Length;
                }
            }
            return result;
        }


        #endregion
    }
    #endregion

}
