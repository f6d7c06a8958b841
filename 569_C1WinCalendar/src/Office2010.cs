/*
 * Defines three more style descriptors, chosen by VsrOffice.SetVisualStyle, that override only the
 * background, border, line and arrow colors after the shared reset; fonts, selection and title
 * settings stay at the base defaults.
 */
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.Calendar
{
    internal class VsdOffice2010Blue : VisualStyleDescriptor
    {
        protected override void ResetProperties()
        {
            base.ResetProperties();
            // SolidColor forces alpha to 255, since the hex literal carries only red, green and
            // blue.
            BackColor = SolidColor(0xE3EFFF);
            BorderColor = SolidColor(0xE3EFFF);
            LineColor = SolidColor(0x9AC6FF);
            ArrowColor = SolidColor(0x6F9DD9);
        }
    }

    internal class VsdOffice2010Silver : VisualStyleDescriptor
    {
        protected override void ResetProperties()
        {
            base.ResetProperties();
            BackColor = SolidColor(0xF0F1F2);
            BorderColor = SolidColor(0xF0F1F2);
            LineColor = SolidColor(0x6E6D8F);
            ArrowColor = SolidColor(0xA5A4BD);
        }
    }

    internal class VsdOffice2010Black : VisualStyleDescriptor
    {
        protected override void ResetProperties()
        {
            base.ResetProperties();
            BackColor = SolidColor(0xF1F1F2);
            BorderColor = SolidColor(0xF1F1F2);
            LineColor = SolidColor(0x9299A4);
            ArrowColor = SolidColor(0x9299A4);
        }
    }
}
