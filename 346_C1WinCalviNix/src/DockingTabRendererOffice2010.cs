using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides custom rendering for <see cref="C1DockingTab"/>. 
    /// </summary>
    internal class DockingTabRendererOffice2010 : DockingTabRendererOffice2007
    {
        /// <summary>
        /// Gets the look and feel.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            // Only this reported value differs from the base renderer; all drawing is inherited,
            // so the Office2010 look renders identically to Office2007.
            get { return LookAndFeelEnum.Office2010; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DockingTabRendererOffice2010"/> class.
        /// </summary>
        public DockingTabRendererOffice2010() : base()
        {
        }
    }
}
