/*
 * Describes the system visual style through one shared instance, System. Its month-calendar
 * settings come from SystemColors and Control.DefaultFont, so they follow the current system
 * colors and default font when the method runs, instead of fixed values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal class VsdSystem : VisualStyleDescriptor
    {
        public static readonly VsdSystem System = new VsdSystem();

        public VsdSystem()
        {
        }

        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.System; }
        }

        protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
        {
            mcp.Background = SystemColors.Control;
            mcp.Foreground = SystemColors.ControlText;
            mcp.TitleBackColor = SystemColors.ActiveCaption;
            mcp.TitleForeColor = SystemColors.ActiveCaptionText;
            mcp.DayNamesFont = Control.DefaultFont;
            mcp.DaysFont = Control.DefaultFont;
            // Builds a new bold Font from the default font on each call. The other two font
            // settings reuse Control.DefaultFont itself.
            mcp.TitleFont = new Font(Control.DefaultFont, FontStyle.Bold);
            mcp.LineColor = SystemColors.WindowText;
            mcp.OtherMonthForeground = SystemColors.GrayText;
            mcp.SelectedBackground = SystemColors.ActiveCaption;
            mcp.SelectedForeground = SystemColors.ActiveCaptionText;
            mcp.TodayBorder = Color.Red;
            mcp.ArrowColor = Color.Empty;
            mcp.DayNamesColor = SystemColors.ActiveCaption;
            mcp.DayNameLength = 2;
            mcp.TitleHeight = 1000;
            mcp.ArrowsOnCaption = true;
            mcp.PageByOneMonth = false;
        }
    }
}
