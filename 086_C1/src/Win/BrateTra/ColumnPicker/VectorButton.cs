// Written from its callers (no part holds it): the column picker search box's buttons (296's ColumnPickerSearch),
// a button element that shows a vector icon (a path of C1IconTemplate) drawn by the framework's PathIconElement.
using System.Drawing;
using C1.Framework;

namespace C1.Win.BrateTra.ColumnPicker
{
    internal class VectorButton : ButtonElement
    {
        /// <summary>
        /// Makes a button showing the path <paramref name="data"/>; an empty size takes 16 by 16 pixels.
        /// </summary>
        internal VectorButton(string data, Size size)
            : base(new PathIconElement(new C1PathIcon
            {
                AllowSmoothing = true,
                Data = data,
                Size = size.IsEmpty ? new Size(16, 16) : size
            }))
        {
        }
    }
}
