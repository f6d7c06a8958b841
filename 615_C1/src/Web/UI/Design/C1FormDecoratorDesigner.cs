/*
 * Gives the form decorator a fixed-size design-surface placeholder and a smart-tag panel. The
 * placeholder is a one-cell table with a gradient background that shows the control's ClientID.
 * The panel holds only the items supplied by the base action list.
 */
#region UsingDeclarations

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;

using System.Windows.Forms;

using C1.Web.UI.Controls.C1FormDecorator;

using System.ComponentModel.Design;

#endregion

namespace C1.Web.UI.Design
{
	#region C1FormDecoratorDesigner class

	public class C1FormDecoratorDesigner : ControlDesigner
	{
		/// <summary>
		/// Returns null when the designed component is not a C1FormDecorator.
		/// </summary>
		public C1.Web.UI.Controls.C1FormDecorator.C1FormDecorator C1FormDecorator
		{
			get { return Component as C1.Web.UI.Controls.C1FormDecorator.C1FormDecorator; }
		}

		/// <summary>
		/// Resizing on the design surface is turned off.
		/// </summary>
		public override bool AllowResize
		{
			get { return false; }
		}

		// Get design-time HTML
		public override string GetDesignTimeHtml()
		{
			string s;

			// The table's inline style sets a gradient through a DXImageTransform filter, along
			// with font and cursor settings.
			s = "<table style=\"filter:progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='#FFFFFF', EndColorStr='#E2EBF0');cursor:default;font-family:  Verdana,Tahoma; font-size: 12px;border-collapse:collapse;\"   border=\"1\"  cellpadding=\"3\" cellspacing=\"1\"     >";

			// left-top
			s += "<tr><td align=\"center\"  valign=\"middle\"  >";
			// Without a C1FormDecorator component the cell stays empty.
			if (this.C1FormDecorator != null)
			{
				s += C1FormDecorator.ClientID;
			}
			s += "</td></tr>";

			s += "</table>";

			return s;
		}

		// Colection of Action List
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1FormDecoratorActionList(this));
				return actionLists;
			}
		}

		// Smart Tag panel class
		class C1FormDecoratorActionList : BaseDesignerActionList
		{
			C1FormDecoratorDesigner _parent;
			DesignerActionItemCollection items;

			/// <summary>
			/// The parent designer is handed to the base action list as well as kept in _parent.
			/// </summary>
			public C1FormDecoratorActionList(C1FormDecoratorDesigner parent) : base (parent)
			{
				_parent = parent;
			}
			/// <summary>
			/// The item collection is built on the first call, filled only by
			/// AddBaseSortedActionItems, and reused on later calls.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				if (items == null)
				{
					items = new DesignerActionItemCollection();
					AddBaseSortedActionItems(items);
				}
				return items;
			}
		}
	}
	#endregion
}
