/*
 * Nav bar renderer that inherits all Office2003Renderer2 drawing unchanged and overrides just
 * LookAndFeel, returning Classic.
 */
namespace C1.Win.CalviNix {
    internal class ClassicRenderer3 : Office2003Renderer2 {
        public ClassicRenderer3(VisualStyle visualStyle)
            : base(visualStyle) {
            this.a(visualStyle);
        }
        public override LookAndFeelEnum LookAndFeel {
            get {
                return LookAndFeelEnum.Classic;
            }
        }
    }
}
