/*
 * Lets the standard ContentAlignment editor edit InputImageAlignment values. A value is mapped to
 * the ContentAlignment member of the same name, the base editor runs on it, and a ContentAlignment
 * result is mapped back by name.
 */
using System;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.GaldaZoPanel
{
    internal class ImageAlignmentEditor : ContentAlignmentEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any value that is not an InputImageAlignment goes to the base editor as it is.
            if (value is InputImageAlignment)
            {
                switch ((InputImageAlignment)value)
                {
                    case InputImageAlignment.TopLeft: value = ContentAlignment.TopLeft; break;
                    case InputImageAlignment.TopCenter: value = ContentAlignment.TopCenter; break;
                    case InputImageAlignment.TopRight: value = ContentAlignment.TopRight; break;
                    case InputImageAlignment.MiddleLeft: value = ContentAlignment.MiddleLeft; break;
                    case InputImageAlignment.MiddleCenter: value = ContentAlignment.MiddleCenter; break;
                    case InputImageAlignment.MiddleRight: value = ContentAlignment.MiddleRight; break;
                    case InputImageAlignment.BottomLeft: value = ContentAlignment.BottomLeft; break;
                    case InputImageAlignment.BottomCenter: value = ContentAlignment.BottomCenter; break;
                    case InputImageAlignment.BottomRight: value = ContentAlignment.BottomRight; break;
                }
            }
            // The base editor only ever sees a ContentAlignment here, so the values offered and
            // picked are the nine shared names.
            value = base.EditValue(context, provider, value);
            // A result that is not a ContentAlignment is returned as is. For example,
            // ContentAlignment.BottomRight comes back as InputImageAlignment.BottomRight.
            if (value is ContentAlignment)
            {
                switch ((ContentAlignment)value)
                {
                    case ContentAlignment.TopLeft: value = InputImageAlignment.TopLeft; break;
                    case ContentAlignment.TopCenter: value = InputImageAlignment.TopCenter; break;
                    case ContentAlignment.TopRight: value = InputImageAlignment.TopRight; break;
                    case ContentAlignment.MiddleLeft: value = InputImageAlignment.MiddleLeft; break;
                    case ContentAlignment.MiddleCenter: value = InputImageAlignment.MiddleCenter; break;
                    case ContentAlignment.MiddleRight: value = InputImageAlignment.MiddleRight; break;
                    case ContentAlignment.BottomLeft: value = InputImageAlignment.BottomLeft; break;
                    case ContentAlignment.BottomCenter: value = InputImageAlignment.BottomCenter; break;
                    case ContentAlignment.BottomRight: value = InputImageAlignment.BottomRight; break;
                }
            }
            return value;
        }
    }
}
