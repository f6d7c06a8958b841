/*
 * List-box form field whose multiselect option is one bit in the shared option flags.
 * GetFirstIndex finds the first item to show so the item equal to Text fits in the given height;
 * the short overload discards the selected index and line spacing.
 */
using System;

namespace C1.TorveRex
{
    /// <summary>
    /// Represents a PDF AcroFrom list box.
    /// </summary>
    public class PdfListBox : PdfComboListBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListBox"/> class.
        /// </summary>
        public PdfListBox()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets value that determines if multiple items can be selected.
        /// </summary>
        public bool IsMultiselect
        {
            get { return (_options & PdfAcrofieldFlags.Multiselect) != 0; }
            set
            {
                if (value)
                {
                    _options |= PdfAcrofieldFlags.Multiselect;
                }
                else
                {
                    // Clearing with the complement removes only the multiselect bit and keeps the
                    // other flags.
                    _options &= ~PdfAcrofieldFlags.Multiselect;
                }
            }
        }

        internal override PdfFieldType FieldType
        {
            get
            {
                return PdfFieldType.List;
            }
        }

        internal int GetFirstIndex(float height)
        {
            int index;
            float lineSpacing;
            return GetFirstIndex(height, out index, out lineSpacing);
        }

        internal int GetFirstIndex(float height, out int selectedIndex, out float lineSpacing)
        {
            selectedIndex = -1;
            // Half the border width, at least one unit, pads each line; one more unit per side
            // comes off the usable height.
            float border = Math.Max(1, (int)BorderWidth) / 2f;
            lineSpacing = border + TorveRexDocument.GetLineSpacing(base.Font);
            border = border + 1;
            height = height - 2 * border;

            for (int i = 0; i < _list.Count; i++)
            {
                var item = _list[i];
                // Null entries count as empty, so they never match a non-empty Text.
                if (item == null)
                    item = string.Empty;

                var selected = false;
                if (!string.IsNullOrEmpty(this.Text))
                {
                    if (this.Text.Equals(item))
                        selected = true;
                }

                if (selected)
                {
                    float offset = (i + 1) * lineSpacing;
                    selectedIndex = i;
                    if (height < offset)
                    {
                        // With spacing 10 and usable height 25, index 3 ends at 40; (40-25)/10+0.5
                        // rounds to 2 items scrolled.
                        return (int)System.Math.Round((double)(((offset - height) / lineSpacing) + 0.5f));
                    }
                }
            }
            // Zero when nothing matches Text or the match already fits.
            return 0;
        }
    }
}
