/*
 * Implements IBarDesignerHelper by passing each call straight on to a static design-time helper
 * and returning its result unchanged. Most calls go to BarDesignerHelper. Command-link visibility
 * goes to CalviNixDesigner, and the out-bar and docking-tab designers come from their own designer
 * classes. No state is kept between calls.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Has no fields, so every instance behaves the same.
	/// </summary>
	class BarDesignerHelperI : IBarDesignerHelper
	{
		public IC1TopicBarDesigner GetTopicBarDesigner(C1TopicBar bar)
		{
			return BarDesignerHelper.GetTopicBarDesigner(bar);
		}
		public IRootBarDesigner GetRootBarDesigner(IBarInternal bar)
		{ 
			// The static counterpart is named RootBarDesigner, without the Get prefix, as is
			// BarDesigner further down.
			return BarDesignerHelper.RootBarDesigner(bar); 
		}
		public CalviNixHolder FindHolder(object cc, bool createIfNone)
		{
			// createIfNone is passed through untouched, so BarDesignerHelper alone decides what
			// happens when no holder is found.
			return BarDesignerHelper.FindHolder(cc, createIfNone);
		}
		public void RearrangeCommandLinks(CalviNixLinks links)
		{
			BarDesignerHelper.RearrangeCommandLinks(links);
		}
		public void OnMouseDown(IBarInternal bar, System.Windows.Forms.MouseEventArgs e)
		{
			BarDesignerHelper.OnMouseDown(bar, e);
		}
		public MenuPopup GetMenuPopupDesign(BarAddIn barAddIn, CalviNixLink cl, System.Drawing.Point pscreen)
		{
			return BarDesignerHelper.GetMenuPopupDesign(barAddIn, cl, pscreen);
		}
		public IBarDesigner GetBarDesigner(IBarInternal bar)
		{
			return BarDesignerHelper.BarDesigner(bar);
		}
		public CalviNixLink Insert(IBarInternal bar, CalviNixLink cl, bool newCommandLink, Type commandType, string commandName, string commandText, string verbText, Image image)
		{
			// All eight arguments are forwarded in the same order, so a change to either signature
			// must be matched in the other.
			return BarDesignerHelper.Insert(bar, cl, newCommandLink, commandType, commandName, commandText, verbText, image);
		}
		/// <summary>
		/// Visibility is read through CalviNixDesigner rather than BarDesignerHelper, unlike most
		/// members here.
		/// </summary>
		public bool GetCommandLinkVisibility(CalviNixLink cl)
		{
			return CalviNixDesigner.GetVisibility(cl);
		}
		public IC1OutBarDesigner GetOutBarDesigner(C1OutBar bar)
		{
			return C1OutBarDesigner.GetOutBarDesigner(bar);
		}

        public IC1DockingTabDesigner GetDockingTabDesigner(C1DockingTab bar)
        {
            // Docking-tab designers are looked up by C1DockingTabDesigner rather than
            // BarDesignerHelper.
            return C1DockingTabDesigner.GetDockingTabDesigner(bar);
        }
	}
}
