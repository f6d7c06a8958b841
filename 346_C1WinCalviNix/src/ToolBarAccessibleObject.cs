using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Accessibility object for the <see cref="C1ToolBar"/>.
	/// </summary>
	internal class ToolBarAccessibleObject : MainBarAccessibleObject
	{
		//========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="ToolBarAccessibleObject"/>.
        /// </summary>
        /// <param name="toolBar"><see cref="C1ToolBar"/> to make accessible.</param>
        public ToolBarAccessibleObject(C1ToolBar toolBar) : base(toolBar, "Tool Bar")
		{
		}

        /// <summary>
        /// Gets a string that describes the visual appearance of the specified
        /// object.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Tool Bar";
            }
        }

        /// <summary>
        /// Gets a description of what the object does or how the object is used.
        /// </summary>
        public override string Help
        {
            get
            {
                return "Tool Bar";
            }
        }

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
		{
			get
			{
				// Overrides the MenuBar role the base class reports for all bars.
				return AccessibleRole.ToolBar;
			}
        }
	}
}
