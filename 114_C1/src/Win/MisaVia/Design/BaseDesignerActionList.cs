/*
 * Supplies the smart-tag entries common to the derived action lists: an EnableUI toggle and an
 * About command, both forwarding to the BaseDesigner given to the constructor. The About caption
 * is built once from the control's runtime type name.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Util.Licensing;
using C1.Win.MisaVia.Localization.Strings;

namespace C1.Win.MisaVia.Design
{
	internal class BaseDesignerActionList : DesignerActionList
	{
		private string _aboutTitle = "";
		private string _componentFullName = "";
		protected BaseDesigner designer;

		internal BaseDesignerActionList(BaseDesigner bd) : base(bd.Component)
		{
			designer = bd;
			// Without a Control, the caption and full name keep their initial empty values.
			if (designer.Control != null)
			{
				_aboutTitle = string.Format(About.AboutFmt, designer.Control.GetType().Name);
				_componentFullName = designer.Control.GetType().FullName;
			}
		}

		/// <summary>
		/// Derived lists insert into this two-item list by index, so About stays last when they
		/// insert at Count - 1.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return new DesignerActionItemCollection
			{
				new DesignerActionPropertyItem("EnableUI", DesignActions.EnableUI, "OtherCategory"),
				new DesignerActionMethodItem(this, "ShowAboutBox", _aboutTitle, "About", true)
			};
		}

		public bool EnableUI
		{
			get { return designer.EnableUI; }
			set { designer.EnableUI = value; }
		}

		public void ShowAboutBox()
		{
			designer.ShowAboutBox(designer.Component);
		}
	}
}
