using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1ScrollBar
{
	///  <summary>
    ///  <para>A horizontal C1ScrollBar control that provides the User Interface (UI) 
    ///  and some of the behavior that .NET provides for a horizontal HScrollBar control.</para>
    ///  </summary>
    [ToolboxItem(true)]
    public class C1HScrollBar : C1.Win.C1ScrollBar.C1ScrollBar
    {
		///  <summary>
        ///  <para>Initializes a new instance of the <see cref="C1HScrollBar"/> class.</para>
        ///  </summary>
		public C1HScrollBar() : base(false) {}
 
		
		///  <summary>
        ///  <para>Gets the default size of the control.</para>
        ///  </summary>
		protected override Size DefaultSize 
		{ 
			get 
			{ 
				// Only the thickness follows the system scroll bar metric; the 80-pixel length is
				// fixed. The metric is read each time the property is queried, so a new control
				// picks up the current system setting.
				return new Size(80, SystemInformation.HorizontalScrollBarHeight); 
			} 
		}
    }

	///  <summary>
	///  <para>A vertical C1ScrollBar control that provides the User Interface (UI) 
	///  and some of the behavior that .NET provides for a vertical VScrollBar control.</para>
	///  </summary>
    [ToolboxItem(true)]
    public class C1VScrollBar : C1.Win.C1ScrollBar.C1ScrollBar
    {
		///  <summary>
        ///  <para>Initializes a new instance of the <see cref="C1VScrollBar"/> class.</para>
        ///  </summary>
		public C1VScrollBar() : base(true) {}


		///  <summary>
        ///  <para>Gets the default size of the control.</para>
        ///  </summary>
		protected override Size DefaultSize 
		{ 
			get 
			{ 
				// Width is the system vertical scroll bar width and height a fixed 80 pixels,
				// mirroring the horizontal bar with the axes swapped.
				return new Size(SystemInformation.VerticalScrollBarWidth, 80); 
			} 
		}

    }
}
