using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1ScrollBar
{
    /// <summary>
    /// Represents a Vertical ScrollBar control that allows user to select value in vertical orientation.
    /// </summary>
    [ToolboxItem(true)]
    public class C1VScrollBar : C1ScrollBar
    {        
        /// <summary>
        /// Initializes a new instance of the <see cref="C1VScrollBar"/> class.
        /// </summary>
        public C1VScrollBar()
            : base(true)
        {
   
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override Size DefaultSize
        {
            // The width follows the system scroll bar width, so it tracks the user's metrics and
            // DPI. The height of 80 is only the initial length.
            get { return new Size(SystemInformation.VerticalScrollBarWidth, 80); }
        }
    }
}
