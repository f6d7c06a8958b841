/*
 * Defines a list-box form field whose Multiselect option is a bit in the inherited _options flags,
 * and works out how far its drawn list must scroll. GetFirstIndex counts one line as half the
 * border width (at least 1) plus the document's line spacing for Font, finds the item equal to
 * Text, and returns how many lines to skip so that item fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form list box.
    /// </summary>
    public class PdfListBox : PdfComboListBase
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="PdfListBox"/> class.
        /// </summary>
        public PdfListBox()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets whether multiple items can be selected.
        /// </summary>
        public bool IsMultiselect
        {
            get { return ((_options & PdfAcrofieldFlags.Multiselect) != 0); }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.Multiselect;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.Multiselect));
                }
            }
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.List; }
        }

        internal int GetFirstIndex(TorveRexDocument doc, double height)
        {
            int dummyIndex;
            float dummyLineSpacing;
            // Callers that need only the first index use this overload; the selection and spacing
            // outputs are dropped.
            return GetFirstIndex(doc, height, out dummyIndex, out dummyLineSpacing);
        }

        internal int GetFirstIndex(TorveRexDocument doc, double height, out int selectedIndex, out float lineSpacing)
        {
            selectedIndex = -1;

            var borderW = Math.Max((float)1, (float)BorderWidth) / 2f;
            lineSpacing = borderW + doc.GetLineSpacing(Font);

            // Each side also loses one unit of padding, taken from the height along with the half
            // border.
            borderW++;
            height -= 2f * borderW;

            for (var i = 0; i < _list.Count; i++)
            {
                var str = _list[i];

                if (str == null)
                    str = string.Empty;

                var selected = false;
                if (!string.IsNullOrEmpty(Text) && Text.Equals(str))
                {
                    selected = true;
                }

                if (selected)
                {
                    var y = (i + 1) * lineSpacing;
                    selectedIndex = i;
                    if (height < y)
                        return (int)Math.Round((y - height) / lineSpacing + 0.5);
                }
            }
            // Zero means no scrolling: either no item matched Text, or the match already fits.
            return 0;
        }
    }
}
