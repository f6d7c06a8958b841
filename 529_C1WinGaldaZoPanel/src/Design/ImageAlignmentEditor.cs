/*
 * Reuses the ContentAlignment drop-down editor for InputImageAlignment values. EditValue converts
 * an incoming InputImageAlignment to the ContentAlignment of the same name and lets the base
 * editor run. It then converts the ContentAlignment that the base editor returns back to the
 * InputImageAlignment of the same name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
    [DoNotObfuscateTypeAttribute()]
#pragma warning disable 618
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#pragma warning restore 618
    internal class ImageAlignmentEditor : ContentAlignmentEditor
    {
        /// <summary>
        /// Example: BottomRight goes in as ContentAlignment.BottomRight; if the user picks
        /// TopCenter, the base returns ContentAlignment.TopCenter and this method returns
        /// InputImageAlignment.TopCenter.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other value, null included, reaches the base editor unchanged.
            if (value is InputImageAlignment)
            {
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
                    // An InputImageAlignment with no named case here is passed on as it is.
                    default:
                        break;
                }
            }

            // Runs the standard alignment picker on the converted value.
            value = base.EditValue(context, provider, value);

            // Whatever ContentAlignment the base returns, including the one that was passed in, is
            // mapped back, so callers get an InputImageAlignment for each of the nine named
            // alignments.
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
                    // A ContentAlignment outside the nine cases is returned unchanged, and so is
                    // any result that is not a ContentAlignment.
                    default:
                        break;
                }
            }

            return value;
        }
    }
}
