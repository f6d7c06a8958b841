// The tooltip's enumerations and event delegate stand in no part; written here from their callers (C1ToolTip).
namespace C1.Web.UI.Controls.C1ToolTip
{
	/// <summary>When the tooltip closes.</summary>
	public enum CloseBehavior
	{
		/// <summary>When the mouse leaves the target.</summary>
		Auto,
		/// <summary>Only through its close button.</summary>
		Sticky,
		/// <summary>Never by itself.</summary>
		None
	}

	/// <summary>Where the tooltip stands beside its target.</summary>
	public enum Position
	{
		Auto,
		TopLeft,
		TopCenter,
		TopRight,
		RightTop,
		RightCenter,
		RightBottom,
		BottomLeft,
		BottomCenter,
		BottomRight,
		LeftTop,
		LeftCenter,
		LeftBottom
	}

	/// <summary>What the tooltip's position is measured from.</summary>
	public enum RelativeTo
	{
		Element,
		Mouse,
		BrowserWindow
	}

	/// <summary>What shows the tooltip.</summary>
	public enum ShowEvent
	{
		OnMouseOver,
		OnClick,
		OnFocus,
		None
	}

	/// <summary>Handles the tooltip's update through a callback.</summary>
	public delegate void C1ToolTipEventHandler(object sender, C1ToolTipEventArgs e);
}
