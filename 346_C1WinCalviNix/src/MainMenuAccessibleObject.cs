using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Accessibility object for the <see cref="C1MainMenu"/>.
	/// </summary>
	internal class MainMenuAccessibleObject : MainBarAccessibleObject
	{
        //========================================================================
		// ** Constructor
		//========================================================================

        /// <summary>
        /// Creates a new instance of <see cref="MainMenuAccessibleObject"/>.
        /// </summary>
        /// <param name="mainMenu"><see cref="C1MainMenu"/> to make accessible.</param>
        public MainMenuAccessibleObject(C1MainMenu mainMenu) : base(mainMenu, "Menu Bar")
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
                return "Menu Bar";
            }
        }

        /// <summary>
        /// Gets a description of what the object does or how the object is used.
        /// </summary>
        public override string Help
        {
            get
            {
                return "Menu Bar";
            }
        }

        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
		{
			get
			{
				// Same role as the base class reports, stated explicitly here.
				return AccessibleRole.MenuBar;
			}
        }
	}
}
