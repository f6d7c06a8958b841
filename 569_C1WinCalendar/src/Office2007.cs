/*
 * Defines three style descriptors that each restore the shared calendar defaults and then replace
 * only the background, border, line and arrow colors. The base descriptor's constructor and
 * LoadTheme both call this reset first, so these colors are what remain whenever a theme supplies
 * no value.
 */
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.Calendar
{
    internal class VsdOffice2007Blue : VisualStyleDescriptor
    {
        protected override void ResetProperties()
        {
            // Must run first so every property not set below keeps its base default.
            base.ResetProperties();
            BackColor = SolidColor(0xE3EFFF);
            BorderColor = SolidColor(0xE3EFFF);
            LineColor = SolidColor(0x9AC6FF);
            ArrowColor = SolidColor(0x6F9DD9);
        }
    }

    internal class VsdOffice2007Silver : VisualStyleDescriptor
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

    internal class VsdOffice2007Black : VisualStyleDescriptor
    {
        protected override void ResetProperties()
        {
            base.ResetProperties();
            BackColor = SolidColor(0xF0F1F2);
            BorderColor = SolidColor(0xF0F1F2);
            LineColor = SolidColor(0x9199A4);
            ArrowColor = SolidColor(0x9199A4);
        }
    }
}
