/*
 * Exposes five expander settings (Expanded, ExpandDirection, HeaderSize, Width, Height) as
 * smart-tag entries for the expander's designer. Getters read the live values from the control
 * captured in the constructor, while setters hand the property name and new value to the base
 * class's SetProperty. The entry list is built once, and each entry names one of this class's
 * properties.
 */
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.C1Expander;
using C1.Web.UI.Design;
using System.ComponentModel.Design;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	public class C1ExpanderActionList : BaseDesignerActionList
	{
		#region Constructors

		private C1.Web.UI.Controls.C1Expander.C1Expander _panel;
		public C1ExpanderActionList(C1ExpanderDesigner owner)
			: base(owner)
		{
			// The as cast leaves _panel null if the designed component is not a C1Expander, and
			// every getter reads through _panel.
			_panel = Component as C1.Web.UI.Controls.C1Expander.C1Expander;
		}

		#endregion

		#region Properties

		public C1ExpandDirection ExpandDirection
		{
			get { return _panel.ExpandDirection; }
			set
			{ SetProperty("ExpandDirection", value); }
		}

		public bool Expanded
		{
			get { return _panel.Expanded; }
			set
			{ SetProperty("Expanded", value); }
		}

		public Unit HeaderSize
		{
			get { return _panel.HeaderSize; }
			set
			{ SetProperty("HeaderSize", value); }
		}

		public Unit Width
		{
			get { return _panel.Width; }
			set
			{ SetProperty("Width", value); }
		}

		public Unit Height
		{
			get { return _panel.Height; }
			set
			{ SetProperty("Height", value); }
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The collection is built on the first call and cached in _actions, so later calls
			// return the same instance.
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				// Each first argument must match a property name of this class, because the
				// smart-tag panel binds the entry to that member by name.
				_actions.Add(new DesignerActionPropertyItem("Expanded", C1Localizer.GetString("C1Expander.Expanded"), "Appearance"));
				_actions.Add(new DesignerActionPropertyItem("ExpandDirection", C1Localizer.GetString("C1Expander.ExpandDirection"), "Appearance"));
				_actions.Add(new DesignerActionPropertyItem("HeaderSize", C1Localizer.GetString("C1Expander.HeaderSize"), "Layout"));
				_actions.Add(new DesignerActionPropertyItem("Width", C1Localizer.GetString("C1Expander.Width"), "Layout"));
				_actions.Add(new DesignerActionPropertyItem("Height", C1Localizer.GetString("C1Expander.Height"), "Layout"));

				// The base class's entries are appended after the five expander entries.
				AddBaseSortedActionItems(_actions);
			}
			return _actions;
		}
		#endregion

		#region PrivateMembers

		private DesignerActionItemCollection _actions;

		#endregion
	}
}
