/*
 * Declares thirty-six public delegate types for the library's events. Each returns void and takes
 * an object sender plus an event-args type whose name begins with the delegate's own prefix, which
 * is the pattern Windows Forms events follow.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Because these are public types, they belong to the library's surface; changing any parameter
	/// type breaks code already compiled against it.
	/// </summary>
	public delegate void AllowDropTargetEventHandler(object sender, AllowDropEventArgs e);
	public delegate void AutoCreatedDockingTabHandler(object sender, AutoCreatedDockingTabEventArgs e);
	public delegate void BeforeSelectWindowEventHandler(object sender, BeforeSelectWindowEventArgs e);
	/// <summary>
	/// The two C1TopicBar delegates differ only in their args types, one for clicks and one for
	/// pages.
	/// </summary>
	public delegate void C1TopicBarClickEventHandler(object sender, C1TopicBarClickEventArgs e);
	public delegate void C1TopicBarPageEventHandler(object sender, C1TopicBarPageEventArgs e);
	public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);
	public delegate void ClickEventHandler(object sender, ClickEventArgs e);
	public delegate void CommandClickEventHandler(object sender, CommandClickEventArgs e);
	/// <summary>
	/// ICommandBarHost.RaiseCommandLinkEvent takes the same CommandLinkEventArgs type that this
	/// handler receives.
	/// </summary>
	public delegate void CommandLinkEventHandler(object sender, CommandLinkEventArgs e);
	public delegate void CommandStateQueryEventHandler(object sender, CommandStateQueryEventArgs e);
	public delegate void CustomizeLinkEventHandler(object sender, CustomizeLinkEventArgs e);
	public delegate void CustomizeToolBarEventHandler(object sender, CustomizeToolBarEventArgs e);
	public delegate void DockingAnchorsEventHandler(object sender, DockingAnchorsEventArgs e);
	public delegate void DrawArrowEventHandler(object sender, DrawArrowEventArgs e);
	/// <summary>
	/// Draw and Measure delegates come in pairs for floating captions, links, pages and tabs;
	/// DrawArrow and DrawBar have no Measure counterpart here.
	/// </summary>
	public delegate void DrawBarEventHandler(object sender, DrawBarEventArgs e);
	public delegate void DrawFloatingCaptionEventHandler(object sender, DrawFloatingCaptionEventArgs e);
	public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);
	public delegate void DrawPageEventHandler(object sender, DrawPageEventArgs e);
	public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);
	public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);
	public delegate void FloatingEventHandler(object sender, FloatingEventArgs e);
	public delegate void FloatingWindowCreatedEventHandler(object sender, FloatingWindowCreatedEventArgs e);
	/// <summary>
	/// Layout has no Draw or Measure twin here, and ICommandBarHost.OnLayoutLink has exactly this
	/// delegate's signature.
	/// </summary>
	public delegate void LayoutLinkEventHandler(object sender, LayoutLinkEventArgs e);
	public delegate void MeasureFloatingCaptionEventHandler(object sender, MeasureFloatingCaptionEventArgs e);
	public delegate void MeasureLinkEventHandler(object sender, MeasureLinkEventArgs e);
	public delegate void MeasurePageEventHandler(object sender, MeasurePageEventArgs e);
	public delegate void MeasureTabEventHandler(object sender, MeasureTabEventArgs e);
	public delegate void NavBarCancelEventHandler(object sender, NavBarCancelEventArgs e);
	public delegate void PageClickEventHandler(object sender, PageClickEventArgs e);
	public delegate void PanelCancelEventHandler(object sender, PanelCancelEventArgs e);
	public delegate void PanelEventHandler(object sender, PanelEventArgs e);
	public delegate void RadialMenuItemClickEventHandler(object sender, RadialMenuItemClickEventArgs e);
	public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);
	public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);
	public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);
	public delegate void UIStringsItemEventHandler(object sender, UIStringsItemEventArgs e);
}
