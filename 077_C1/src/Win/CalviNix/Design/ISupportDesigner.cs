/*
 * Central lookup through which designers reach each other: its getters map a topic bar, docking
 * tab, out bar or command bar host to the designer interfaces of this namespace, while the other
 * members find, add and select command links, return the holder for a component, create a popup
 * menu at a point and pass mouse events to a host designer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Exposes private elements needed by other designers.
	/// </summary>
	internal interface ISupportDesigner
	{
		/// <summary>
		/// Is link in one of CommandHolders ?
		/// </summary>
		bool FindLink(CalviNixLink commandLink);
		/// <summary>
		/// Creates a CalviNixLink of linkType under parentLink for the given host designer, built
		/// from linkCommand, linkText and linkImage, and returns it.
		/// </summary>
		CalviNixLink AddCommandLink(ICommandBarHost designer, CalviNixLink parentLink,
			bool autoName, Type linkType, string pStr, string linkCommand, string linkText, Image linkImage);
		CalviNixHolder GetCommandHolder(object comp, bool findParent);
		void SelectLinkAndComponent(CalviNixLinks commandLinks);
		void HotSync(ICommandBarHost designer, MouseEventArgs e);
		IC1TopicBarDesigner GetTopicBarDesigner(C1TopicBar tb);
		IRootBarDesigner GetRootBarDesigner(ICommandBarHost designer);
		MenuPopup CreateMenuPopup(CommandBarBase parentBarDesigner, CalviNixLink commandLink, Point p);
		IBarDesigner GetBarDesigner(ICommandBarHost designer);
		IC1DockingTabDesigner GetDockingTabDesigner(C1DockingTab dt);
		IC1OutBarDesigner GetOutBarDesigner(C1OutBar bar);
	}
}
