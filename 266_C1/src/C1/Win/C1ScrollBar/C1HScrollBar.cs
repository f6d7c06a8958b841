using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1ScrollBar
{
    /// <summary>
    /// Represents a Horizontal ScrollBar control that allows user to select value in horizontal orientation.
    /// </summary>    
    [ToolboxItem(true)]
    public class C1HScrollBar : C1ScrollBar
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1HScrollBar"/> class.
        /// </summary>
        public C1HScrollBar()
            : base(false)
        {
  
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override Size DefaultSize
        {
            // The height follows the system scroll bar height, so it tracks the user's metrics and
            // DPI. The width of 80 is only the initial length.
            get { return new Size(80, SystemInformation.HorizontalScrollBarHeight); }
        }
    }
}
