using System;

namespace C1.Web.UI
{
	#region animations
	/// <summary>
	/// An enumeration identifying all the animation effects. See jQuery UI site for effect descriptions
	/// </summary>
	public enum AnimationEffect
	{
		/// <summary>
		/// No animation. Instead there is an immediate show or hide of the item.
		/// </summary>
		None,
		/// <summary>
		/// Fade item in.
		/// </summary>
		FadeIn,
		/// <summary>
		/// Fade item out.
		/// </summary>
		FadeOut,
		/// <summary>
		/// Slide down from top.
		/// </summary>
		ScrollInFromTop,
		/// <summary>
		/// Slide in from right.
		/// </summary>
		ScrollInFromRight,
		/// <summary>
		/// Slide up from bottom.
		/// </summary>
		ScrollInFromBottom,
		/// <summary>
		/// Slide in from left.
		/// </summary>
		ScrollInFromLeft,
		/// <summary>
		/// Slide out top.
		/// </summary>
		ScrollOutToTop,
		/// <summary>
		/// Slide out right.
		/// </summary>
		ScrollOutToRight,
		/// <summary>
		/// Slide out bottom.
		/// </summary>
		ScrollOutToBottom,
		/// <summary>
		/// Slide out left.
		/// </summary>
		ScrollOutToLeft,
		/// <summary>
		/// Fold.
		/// </summary>
		Fold,
		/// <summary>
		/// Unfold.
		/// </summary>
		UnFold,
		/// <summary>
		/// Open item in vertically.
		/// </summary>
		OpenVertically,
		/// <summary>
		/// Close item vertically.
		/// </summary>
		CloseVertically,
		/// <summary>
		/// Open item horizontally.
		/// </summary>
		OpenHorizontally,
		/// <summary>
		/// Close item horizontally.
		/// </summary>
		CloseHorizontally,
		/// <summary>
		/// Shake item.
		/// </summary>
		Shake,
		/// <summary>
		/// Bounce.
		/// </summary>
		Bounce,
		/// <summary>
		/// Drop item from top.
		/// </summary>
		DropInFromTop,
		/// <summary>
		/// Drop item from right.
		/// </summary>
		DropInFromRight,
		/// <summary>
		/// Drop item from bottom.
		/// </summary>
		DropInFromBottom,
		/// <summary>
		/// Drop item from left.
		/// </summary>
		DropInFromLeft,
		/// <summary>
		/// Drop item to top.
		/// </summary>
		DropOutToTop,
		/// <summary>
		/// Drop item to right.
		/// </summary>
		DropOutToRight,
		/// <summary>
		/// Drop item to bottom.
		/// </summary>
		DropOutToBottom,
		/// <summary>
		/// Drop item to left.
		/// </summary>
		DropOutToLeft,
		/// <summary>
		/// The client's default effect (the tooltip's show and hide animation).
		/// </summary>
		Apply
	}

	/// <summary>
	/// An enumeration identifying all the easing effects. 
	/// </summary>
	/// <remarks>
	/// An easing function specifies the speed at which the animation progresses at different points within the animation.
	/// </remarks>
	public enum Easing
	{
		/// <summary>
		/// Ease out elastic - canceling past value and then oscillate to the end value.
		/// </summary>
		EaseOutElastic = 1,
		/// <summary>
		/// Ease in elastic - oscillate before and then rapidly change to the end value.
		/// </summary>
		EaseInElastic,
		/// <summary>
		/// Ease in out elastic - combination of elase in elastic and ease out elastic.
		/// </summary>
		EaseInOutElastic,
		/// <summary>
		/// Ease out bounce.
		/// </summary>
		EaseOutBounce,
		/// <summary>
		/// Ease in bounce.
		/// </summary>
		EaseInBounce,
		/// <summary>
		/// Ease in out bounce.
		/// </summary>
		EaseInOutBounce,
		/// <summary>
		/// Ease out exponential - decelerates.
		/// </summary>
		EaseOutExpo,
		/// <summary>
		/// Ease in exponential - accelerates.
		/// </summary>
		EaseInExpo,
		/// <summary>
		/// Ease in out exponential - identical to ease in and then ease out.
		/// </summary>
		EaseInOutExpo,
		/// <summary>
		/// Ease out quad - decelerate quadratically.
		/// </summary>
		EaseOutQuad,
		/// <summary>
		/// Ease in quad - accelerate quadratically.
		/// </summary>
		EaseInQuad,
		/// <summary>
		/// Ease in out quad - identical to ease in and then ease out.
		/// </summary>
		EaseInOutQuad,
		/// <summary>
		/// Ease out sine - quickly increases but then slow down the rate of increase.
		/// </summary>
		EaseOutSine,
		/// <summary>
		/// Ease in sine - start slowly but then quickly increase the rate of increase.
		/// </summary>
		EaseInSine,
		/// <summary>
		/// Ease in out slow - identical to ease in and then ease out.
		/// </summary>
		EaseInOutSine,
		/// <summary>
		/// Ease out circle - quick start but then slow finish.
		/// </summary>
		EaseOutCirc,
		/// <summary>
		/// Ease in circle - slow start but then quick finish.
		/// </summary>
		EaseInCirc,
		/// <summary>
		/// Ease in out circle - combination of ease in circle and ease out circle.
		/// </summary>
		EaseInOutCirc,
		/// <summary>
		/// Ease out cube - decelerate cubically.
		/// </summary>
		EaseOutCubic,
		/// <summary>
		/// Ease in cube - accelerate cubically.
		/// </summary>
		EaseInCubic,
		/// <summary>
		/// Ease in out cube - identical to ease in cube and then ease out cube.
		/// </summary>
		EaseInOutCubic,
		/// <summary>
		/// Ease out quint - decelerate quintically.
		/// </summary>
		EaseOutQuint,
		/// <summary>
		/// Ease in quint - accelerate quintically.
		/// </summary>
		EaseInQuint,
		/// <summary>
		/// Ease in out quint - identical to ease in quint then ease out quint.
		/// </summary>
		EaseInOutQuint,
		/// <summary>
		/// Ease out back - cancel off the start value to take off and then head towards the end value.
		/// </summary>
		EaseOutBack,
		/// <summary>
		/// Ease in back start at start value and then cancel back off to take off.
		/// </summary>
		EaseInBack,
		/// <summary>
		///  Ease in out back - ease in back and then ease out back.
		/// </summary>
		EaseInOutBack,
		/// <summary>
		/// Ease out quart - decelerate quartically.
		/// </summary>
		EaseOutQuart,
		/// <summary>
		/// Ease in quart - accelerate quartically.
		/// </summary>
		EaseInQuart,
		/// <summary>
		/// Ease in out quart - identical to ease in quart then ease out quart.
		/// </summary>
		EaseInOutQuart,
		/// <summary>
		/// Ease linear - constant speed.
		/// </summary>
		EaseLinear,
		/// <summary>
		/// Linear (the client's "linear").
		/// </summary>
		Linear,
		/// <summary>
		/// Swing (the client's default, "swing").
		/// </summary>
		Swing,
		/// <summary>
		/// Ease in and out, quadratic (the client's "easeInOutQuad").
		/// </summary>
		InOutQuad
	}

	#endregion

	#region text and images
	/// <summary>
	/// An enumeration for relation between image and text.
	/// </summary>
	public enum TextImageRelation
	{
		/// <summary>
		/// Image before text.
		/// </summary>
		ImageBeforeText,
		/// <summary>
		/// Text before image.
		/// </summary>
		TextBeforeImage,
		/// <summary>
		/// Image above text.
		/// </summary>
		ImageAboveText,
		/// <summary>
		/// Text above image.
		/// </summary>
		TextAboveImage,
		/// <summary>
		/// As the control lays its items out by default (the tab strip's).
		/// </summary>
		Default,
	}
	#endregion

	#region scrolling
	/// <summary>
	/// Specifies the position of scroll buttons within the scrollable element. Applies when scroll mode is <b>Buttons</b> or <b>ButtonsOnHover</b>. 
	/// </summary>
	public enum ScrollButtonAlign
	{
		/// <summary>
		/// The buttons are located at the start side of the scrollable element.
		/// </summary>
		StartSide,
		/// <summary>
		/// One buttons is located at the start side and another is located at the end side.
		/// </summary>
		TwoSides,
		/// <summary>
		/// The buttons are located at the end side of the scrollable element.
		/// </summary>
		EndSide
	}

	/// <summary>
	/// Specifies the position of scroll buttons within the scrollable element. Applies when DOMScrollMode is <b>Buttons</b> or <b>ButtonsOnHover</b>. 
	/// </summary>
	public enum DOMScrollButtonAlign
	{
		/// <summary>
		/// The buttons are located at the start side of the scrollable element.
		/// </summary>
		StartSide = ScrollButtonAlign.StartSide + 1,
		/// <summary>
		/// One buttons is located at the start side and another is located at the end side.
		/// </summary>
		TwoSides = ScrollButtonAlign.TwoSides + 1,
		/// <summary>
		/// The buttons are located at the end side of the scrollable element.
		/// </summary>
		EndSide = ScrollButtonAlign.EndSide +1 
	}

	/// <summary>
	/// Specifies the scrolling mode of a control. Controls how scrolling arrows or the scrollbar should be rendered.
	/// </summary>
	public enum ScrollMode
	{
		/// <summary>
		/// Indicates that the scroll buttons are not rendered. You can still scroll the content if it has height or width greater than the scrollable area - using calls to the <b>scrollTo</b> method.
		/// </summary>
		None = 1,
		/// <summary>
		/// Indicate that the scroll buttons are always visible.
		/// </summary>
		Buttons,
		/// <summary>
		/// Indicates that the scroll buttons are visible only when the mouse is over the control.
		/// </summary>
		ButtonsHover,
		/// <summary>
		/// Tells widget to use the mouse position over the element to automatically scroll it.
		/// </summary>
		Hover
	}

	/// <summary>
	/// Specifies the scrolling mode of a control. Controls how scrolling arrows or the scrollbar should be rendered.
	/// </summary>
	public enum DOMScrollMode
	{
		/// <summary>
		/// Indicates that the scroll buttons are not rendered. You can still scroll the content if it has height or width greater than the scrollable area - using calls to the <b>scrollTo</b> method.
		/// </summary>
		None = ScrollMode.None,
		/// <summary>
		/// Indicates that the scroll buttons are always visible.
		/// </summary>
		Buttons = ScrollMode.Buttons,
		/// <summary>
		/// Indicates that the scroll buttons are visible only when the mouse is over the control.
		/// </summary>
		ButtonsHover = ScrollMode.ButtonsHover,
		/// <summary>
		/// Tells widget to use the mouse position over the element to automatically scroll it.
		/// </summary>
		Hover = ScrollMode.Hover,
		/// <summary>
		/// Tells widget to render scroll bars instead of scrollbuttons.
		/// </summary>
		ScrollBar = Hover + 1,
		/// <summary>
		/// The content is clipped to the control's size and scrolled as the widget decides.
		/// </summary>
		Auto = ScrollBar + 1,
		/// <summary>
		/// The content scrolls inside the browser's window, clipped to the control's size.
		/// </summary>
		InsideBrowser = Auto + 1
	}

	/// <summary>
	/// Controls the orientation of scrolling.
	/// </summary>
	public enum DOMScrollOrientation
	{
		/// <summary>
		/// Horizontal scroll.
		/// </summary>
		Horizontal = 1,
		/// <summary>
		/// Vertical scroll.
		/// </summary>
		Vertical,
		/// <summary>
		/// Vertical and horizontal scroll.
		/// </summary>
		Both
	}
	#endregion

	#region layout
	/// <summary>
	/// Specifies the parts of a layout to be loaded.
	/// </summary>
	[Flags]
	public enum LayoutType
	{
		/// <summary>
		/// No part.
		/// </summary>
		None = 0,
		/// <summary>
		/// Appearance settings.
		/// </summary>
		Appearance = 1,
		/// <summary>
		/// Behavior settings.
		/// </summary>
		Behavior = 2,
		/// <summary>
		/// Miscellaneous settings.
		/// </summary>
		Misc = 4,
		/// <summary>
		/// Style settings.
		/// </summary>
		Styles = 8,
		/// <summary>
		/// Size settings.
		/// </summary>
		Sizes = 16,
		/// <summary>
		/// Accessibility settings.
		/// </summary>
		Accessibility = 18,
		/// <summary>
		/// Appearance and style settings.
		/// </summary>
		AppearanceStyles = Appearance | Styles,
		/// <summary>
		/// Size settings (as the controls name them).
		/// </summary>
		Sizing = Sizes,
		/// <summary>
		/// Data settings.
		/// </summary>
		Data = 32,
		/// <summary>
		/// Data binding settings.
		/// </summary>
		DataBinding = 64,
		/// <summary>
		/// Client event handlers.
		/// </summary>
		Events = 128,
		/// <summary>
		/// Inline settings.
		/// </summary>
		Inline = 256,
		/// <summary>
		/// Expando settings.
		/// </summary>
		Expando = 512,
		/// <summary>
		/// Layout settings.
		/// </summary>
		Layout = 1024,
		/// <summary>
		/// Paging settings.
		/// </summary>
		Paging = 2048,
		/// <summary>
		/// Bindings.
		/// </summary>
		Bindings = 4096,
		/// <summary>
		/// All parts.
		/// </summary>
		All = 8191,
		/// <summary>
		/// A tree node's own settings, as the tree view's editor copies and pastes a node.
		/// </summary>
		Nodes = 8192,
		/// <summary>
		/// Every part, nested items and nodes included, as the toolbar's editor pastes a copied item with its own items.
		/// </summary>
		IncludeNested = All | Nodes,
		/// <summary>
		/// Every part but the behavior, appearance and data settings.
		/// </summary>
		MiscAll = All & ~(Behavior | Appearance | Data)
	}
	#endregion
}
