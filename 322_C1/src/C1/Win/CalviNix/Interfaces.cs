// Written from their callers: the contracts that the bars, menus, styled controls and docking tabs implement
// (their explicit implementations give each member), which stand in no part.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// What the holder, the links and the popups ask of a bar (main menu, toolbar, menu popup).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBarInternal : ICalviNixBar, C1.Win.C1SuperTooltip.ISupportSuperTooltip
	{
		CalviNixLinks CommandLinks { get; }
		bool HideFirstDelimiter { get; }
		RightToLeft RightToLeft { get; }
		bool ShowToolTips { get; }
		C1VisibleLinks VisibleLinks { get; }
		C1VisibleLinks MoreLinks { get; }
		void ClearExtension();
		CalviNixHolder CommandHolder { get; }
		ISite Site { get; }
		void Refresh();
		void Invalidate();
		void Invalidate(Rectangle rect);
		void PopUp(IBarInternal parBar, CalviNixLink parCL);
		void PopDown(bool opening);
		Form MasterForm { get; set; }
		Control MasterParent { get; }
		void SetHolderAndMasterForm(CalviNixHolder holder, Form masterForm);
		Form MenuForm { get; }
		IContainerControl ActivationMaster { get; }
		bool FilterAccessKeys { get; }
		bool ContainsScreenPoint(Point p);
		bool ContainsScreenPoint(Point p, out Control control);
		BarAddIn BarAddIn { get; }
		IBarInternal ParentBar { get; }
		CalviNixLink ParentLink { get; }
		IBarInternal TopBar { get; }
		void QueryCommandsStatus();
		bool DesignMode { get; }
		bool CustomizeMode { get; set; }
		bool AllowDragDrop { get; }
		IBarDesigner BarDesigner { get; }
		void OnMeasureLink(object sender, MeasureLinkEventArgs e);
		void OnDrawLink(object sender, DrawLinkEventArgs e);
		void OnDrawBar(object sender, DrawBarEventArgs e);
		void OnLayoutLink(object sender, LayoutLinkEventArgs e);
		void OnCurrentLinkChanged(CommandLinkEventArgs e);
		bool HideNonRecentLinks { get; set; }
	}

	/// <summary>
	/// The layout values of a bar that the link renderers read.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ICalviNixBar : IC1StyledControl
	{
		bool BarLikeMenu { get; }
		bool Horizontal { get; }
		bool BarIsParked { get; }
		int DefaultItemSize { get; }
		StringFormat TextFormat { get; }
		StringFormat ShortcutFormat { get; }
		int PaddingH { get; }
		int PaddingV { get; }
		CommandBarRenderer Renderer { get; }
	}

	/// <summary>
	/// A control painted through a visual style descriptor.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1StyledControl
	{
		VisualStyle VisualStyle { get; set; }
		VisualStyle VisualStyleBase { get; }
		void RecreateStyleDescriptor();
		Font Font { get; }
		Color ForeColor { get; }
		Color BackColor { get; }
		Color ForeHiColor { get; }
		Color BackHiColor { get; }
		VisualStyleDescriptor StyleDescriptor { get; }
		void AmbientVisualStyleMonitorUpdateRoot();
		void StyleDescriptorChanged();
		System.Windows.Forms.Control Control { get; }
		bool VisualStyleOwn { get; }
	}
}

namespace C1.Win.CalviNix.Docking.Drawing
{
	/// <summary>
	/// The docking tab as its renderers see it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDockingTab
	{
		TabAlignment Alignment { get; }
		BorderStyle BorderStyle { get; }
		TabTextDirectionEnum TextDirection { get; }
		bool HasBackgroundImage { get; }
		bool RightToLeft { get; }
		ITabScrollButtons ScrollButtons { get; }
		IDockingTabStyle Style { get; }
		IDockingTabPage HotPage { get; }
		bool ElementPressed { get; }
		bool Enabled { get; }
	}

	/// <summary>
	/// A docking tab page as its renderers see it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDockingTabPage
	{
		bool Enabled { get; }
		bool Selected { get; }
		bool HotTab { get; }
		bool PressedTab { get; }
		Rectangle PinRect { get; }
		Rectangle CaptionRect { get; }
		Rectangle CaptionTextRect { get; }
		Rectangle TabRect { get; }
		string CaptionText { get; }
	}

	/// <summary>
	/// The state of the docking tab's scroll buttons.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ITabScrollButtons
	{
		bool PrevEnabled { get; }
		bool NextEnabled { get; }
	}

	/// <summary>
	/// Draws the parts of a docking tab page.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDockingTabPageRenderer
	{
		bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r);
		void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active);
		void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active);
		void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active);
		void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active);
	}
}
