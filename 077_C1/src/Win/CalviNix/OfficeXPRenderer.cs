/*
 * Nav bar renderer that keeps every Office2003Renderer2 drawing routine as inherited and overrides
 * just LookAndFeel, returning OfficeXP.
 */
using System.Windows.Forms;
namespace C1.Win.CalviNix {
    internal class OfficeXPRenderer : Office2003Renderer2 {
        public OfficeXPRenderer(VisualStyle visualStyle)
            : base(visualStyle) {
            this.a(visualStyle);
        }
        public override LookAndFeelEnum LookAndFeel {
            get {
                return LookAndFeelEnum.OfficeXP;
            }
        }
    }
}
