using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides data for the <see cref="C1DockingTab.AllowDrop"/> event. 
    /// </summary>
    public class AllowDropEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Describes a proposed drop: the target dock, tab, bounds and dock style, plus the tab and
        /// page being dragged. Setting Cancel is how the drop is refused.
        /// </summary>
        private readonly CalviNixDock _commandDock;
        private readonly C1DockingTab _dockingTab;
        private readonly Rectangle _bounds;
        private readonly C1DockingTab _dragDockingTab;
        private readonly C1DockingTabPage _dragDockingTabPage;
        /// <summary>
        /// Not readonly, unlike the other fields, but it is only ever assigned in the constructor.
        /// </summary>
        private DockStyle _dockStyle;

        internal AllowDropEventArgs(CalviNixDock commandDock, C1DockingTab dockingTab, Rectangle bounds, DockStyle dockStyle, C1DockingTab dragDockingTab, C1DockingTabPage dragDockingTabPage)
        {
            _commandDock = commandDock;
            _dockingTab = dockingTab;
            _bounds = bounds;
            _dockStyle = dockStyle;
            _dragDockingTab = dragDockingTab;
            _dragDockingTabPage = dragDockingTabPage;
        }
        /// <summary>
        /// Gets the source <see cref="C1.Win.CalviNix.C1DockingTab"/> object.
        /// </summary>
        public C1DockingTab SourceDockingTab
        {
            get
            {
                return _dragDockingTab;
            }
        }
        /// <summary>
        /// Gets the source <see cref="C1.Win.CalviNix.C1DockingTabPage"/> object.
        /// </summary>
        public C1DockingTabPage SourceDockingTabPage
        {
            get
            {
                return _dragDockingTabPage;
            }
        }
        /// <summary>
        /// Gets the target <see cref="C1.Win.CalviNix.CalviNixDock"/> object.
        /// </summary>
        public CalviNixDock TagretCommandDock
        {
            get 
            { 
                return _commandDock; 
            }
        }
        /// <summary>
        /// Gets the <see cref="C1.Win.CalviNix.C1DockingTab"/> object.
        /// </summary>
        public C1DockingTab TagretDockingTab
        {
            get 
            { 
                return _dockingTab; 
            }
        }
        /// <summary>
        /// Gets the <see cref="System.Drawing.Rectangle"/> object.
        /// </summary>
        public Rectangle TagretBounds
        {
            get 
            { 
                return _bounds; 
            }
        }
        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.DockStyle"/> enumeration value.
        /// </summary>
        public DockStyle TargetDockStyle
        {
            get
            { 
                return _dockStyle; 
            }
        }
    }
}
