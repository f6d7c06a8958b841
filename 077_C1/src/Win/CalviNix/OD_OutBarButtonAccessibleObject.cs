/*
 * Gives toolbars and the main menu bar fixed names, descriptions, help text and roles. Both use
 * the base constructor that treats the control itself as the command host.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class ToolBarAccessibleObject : CommandBarAccessibleObject
	{
        public ToolBarAccessibleObject(C1ToolBar menu) : base(menu, "Tool Bar") { }

		public override string Description
		{
			get
			{
				return "Tool Bar";
			}
		}
		public override string Help
		{
			get
			{
				return "Tool Bar";
			}
		}
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ToolBar;
            }
        }
    }

    internal class MainMenuAccessibleObject : CommandBarAccessibleObject
	{
        public MainMenuAccessibleObject(C1MainMenu menu) : base(menu, "Menu Bar") { }

		public override string Description
		{
			get
			{
				return "Menu Bar";
			}
		}
		public override string Help
		{
			get
			{
				return "Menu Bar";
			}
		}
		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.MenuBar;
			}
		}
	}
}
