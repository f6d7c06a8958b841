/*
 * Gathers what a command bar host exposes on top of ICommandTextStyle. It covers its visible,
 * hidden and full link collections and its holder, repainting, owner and top forms, hit testing
 * and a parent and child bar chain. It also covers selection, the keyboard-navigation, customizing
 * and mirroring state, and callbacks for measuring, drawing and laying out links.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal interface ICommandBarHost : ICommandTextStyle
	{
		// Properties
		bool HideFirstDelimiter { get; set; }
        [SpecialName]
        VisibleLinkCollection GetVisibleLinks();
        [SpecialName]
        VisibleLinkCollection GetHiddenLinks();
		CalviNixLinks CommandLinks { get; }
        [SpecialName]
        CalviNixHolder GetCommandHolder();
        ISite Site { get; }

		// Methods 
		void Refresh();
		void Invalidate();
        void Invalidate(Rectangle r);
		void CloseMenus();
		void ActivateFrom(ICommandBarHost sourceBar, CalviNixLink link);
		void Dismiss(bool restoreFocus);
        [SpecialName]
        Form GetOwnerForm();
		[SpecialName]
		void SetOwnerForm(Form form);
		[SpecialName]
		Control GetControl();
		void Attach(CalviNixHolder holder, Form form);
		[SpecialName]
		Form GetTopForm();
		[SpecialName]
		IContainerControl GetContainerControl();
		bool ContainsPoint(Point point);
		/// <summary>
		/// This overload returns the control through an out parameter, so every implementation must
		/// assign it on each return path, including when the point is not contained.
		/// </summary>
		bool ContainsPoint(Point point, out Control control);
		[SpecialName]
		CommandBarBase GetBar();
		/// <summary>
		/// The parent and child accessors both return ICommandBarHost, so callers can walk a chain
		/// of nested bars in either direction.
		/// </summary>
		[SpecialName]
		ICommandBarHost GetParentBar();
		[SpecialName]
		ICommandBarHost GetChildBar();
		[SpecialName]
		CalviNixLink GetSelectedLink();
		void ClearSelection();
		[SpecialName]
		bool IsActive();
		[SpecialName]
		bool IsPopup();
		[SpecialName]
		void SetKeyboardNavigation(bool value);
		[SpecialName]
		bool IsKeyboardNavigation();
		[SpecialName]
        global::C1.Win.CalviNix.Design.IBarDesigner GetDesigner();
		/// <summary>
		/// These four handlers match MeasureLinkEventHandler, DrawLinkEventHandler,
		/// DrawBarEventHandler and LayoutLinkEventHandler exactly, so each can be attached directly
		/// as such a handler.
		/// </summary>
		void OnMeasureLink(object sender, MeasureLinkEventArgs e);
		void OnDrawLink(object sender, DrawLinkEventArgs e);
		void OnDrawBar(object sender, DrawBarEventArgs e);
		void OnLayoutLink(object sender, LayoutLinkEventArgs e);
		[SpecialName]
		bool IsCustomizing();
		[SpecialName]
		void SetCustomizing(bool value);
		bool ShowToolTips { get; set; }
		void RaiseCommandLinkEvent(CommandLinkEventArgs e);
		global::System.Windows.Forms.RightToLeft RightToLeft { get; }
		[SpecialName]
		bool IsMirrored();
	}
}
