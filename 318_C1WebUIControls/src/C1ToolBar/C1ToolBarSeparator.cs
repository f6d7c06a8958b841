// C1ToolBarSeparator stands in no part; written here from its callers (the toolbar creates it for a client item
// of type "C1ToolBarSeparator", pads the groups beside it, and names its type and class in C1ToolBarConstant),
// after the other items of Extenders.cs.
using System.Web.UI;

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// A separator between the items of a C1ToolBar.
	/// </summary>
	public class C1ToolBarSeparator : C1ToolBarItem
	{
		/// <summary>
		/// Initializes a new instance of C1ToolBarSeparator.
		/// </summary>
		public C1ToolBarSeparator()
		{
		}

		/// <summary>
		/// Gets the type name of the Widget.
		/// </summary>
		public override string ClientType
		{
			get { return C1ToolBarConstant.ClientType.CONST_C1TOOLBARSEPARATOR; }
		}

		/// <summary>
		/// Adds the separator's class before the user's classes.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			string cssClass = this.CssClass;
			this.CssClass = string.Format("{0} {1}", C1ToolBarConstant.CSS.CONST_C1SEPARATOR, this.CssClass);
			base.AddAttributesToRender(writer);
			this.CssClass = cssClass;
		}
	}
}
