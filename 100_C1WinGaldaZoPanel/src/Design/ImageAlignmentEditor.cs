/*
 * Lets InputImageAlignment properties be edited with the standard ContentAlignment grid editor.
 * EditValue converts the incoming value to the ContentAlignment member with the same position,
 * shows the base editor, and converts the chosen ContentAlignment back to InputImageAlignment.
 * This way the property keeps its own enum type, and only the editing UI is borrowed from the base
 * editor.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel.Design
{
    /// <summary>
    /// Adds no UI of its own; only the value conversion around the inherited editor.
    /// </summary>
    internal class ImageAlignmentEditor : ContentAlignmentEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value is InputImageAlignment)
            {
                // A value matching none of the nine cases is passed to the base editor unchanged.
                switch ((InputImageAlignment)value)
                {
                    case InputImageAlignment.TopLeft:
                        value = ContentAlignment.TopLeft;
                        break;
                    case InputImageAlignment.TopCenter:
                        value = ContentAlignment.TopCenter;
                        break;
                    case InputImageAlignment.TopRight:
                        value = ContentAlignment.TopRight;
                        break;
                    case InputImageAlignment.MiddleLeft:
                        value = ContentAlignment.MiddleLeft;
                        break;
                    case InputImageAlignment.MiddleCenter:
                        value = ContentAlignment.MiddleCenter;
                        break;
                    case InputImageAlignment.MiddleRight:
                        value = ContentAlignment.MiddleRight;
                        break;
                    case InputImageAlignment.BottomLeft:
                        value = ContentAlignment.BottomLeft;
                        break;
                    case InputImageAlignment.BottomCenter:
                        value = ContentAlignment.BottomCenter;
                        break;
                    case InputImageAlignment.BottomRight:
                        value = ContentAlignment.BottomRight;
                        break;
                }
            }

            // For example, if the user clicks the bottom-right cell, the base editor returns
            // ContentAlignment.BottomRight, which the switch below turns into
            // InputImageAlignment.BottomRight.
            value = base.EditValue(context, provider, value);

            // A result that is not a ContentAlignment, or is not one of the nine listed members,
            // is returned as it came back from the base editor.
            if (value is ContentAlignment)
            {
                switch ((ContentAlignment)value)
                {
                    case ContentAlignment.TopLeft:
                        value = InputImageAlignment.TopLeft;
                        break;
                    case ContentAlignment.TopCenter:
                        value = InputImageAlignment.TopCenter;
                        break;
                    case ContentAlignment.TopRight:
                        value = InputImageAlignment.TopRight;
                        break;
                    case ContentAlignment.MiddleLeft:
                        value = InputImageAlignment.MiddleLeft;
                        break;
                    case ContentAlignment.MiddleCenter:
                        value = InputImageAlignment.MiddleCenter;
                        break;
                    case ContentAlignment.MiddleRight:
                        value = InputImageAlignment.MiddleRight;
                        break;
                    case ContentAlignment.BottomLeft:
                        value = InputImageAlignment.BottomLeft;
                        break;
                    case ContentAlignment.BottomCenter:
                        value = InputImageAlignment.BottomCenter;
                        break;
                    case ContentAlignment.BottomRight:
                        value = InputImageAlignment.BottomRight;
                        break;
                }
            }

            return value;
        }
    }
}
