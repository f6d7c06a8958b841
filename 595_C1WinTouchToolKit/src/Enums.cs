// Written for 595_C1WinTouchToolKit: the enumerations the toolkit's classes use and no part declares,
// each with the members its callers name.
using System;

namespace C1.Win.TouchToolKit
{
	/// <summary>The kind of device a pointer comes from.</summary>
	public enum PointerDeviceType
	{
		Touch = 0,
		Pen = 1,
		Mouse = 2,
	}

	/// <summary>The manipulations a control takes part in; combined as flags.</summary>
	[Flags]
	public enum ManipulationModes
	{
		None = 0,
		TranslateX = 1,
		TranslateY = 2,
		TranslateRailsX = 4,
		TranslateRailsY = 8,
		Rotate = 16,
		Scale = 32,
		TranslateInertia = 64,
		RotateInertia = 128,
		ScaleInertia = 256,
		All = 0xFFFF,
	}

	/// <summary>The parts of a manipulation delta.</summary>
	[Flags]
	internal enum DeltaMode
	{
		TranslateX = 1,
		TranslateY = 2,
		Expansion = 4,
		Rotation = 8,
	}

	/// <summary>The manipulations a zoom allows: panning, zooming.</summary>
	[Flags]
	public enum ZoomManipulationModes
	{
		None = 0,
		Pan = 1,
		Zoom = 2,
	}

	/// <summary>The scrolling the mouse wheel does.</summary>
	[Flags]
	public enum MouseWheelScrollMode
	{
		None = 0,
		VerticalScrollByWheel = 1,
		HorizontalScrollByShiftWheel = 2,
	}

	/// <summary>Where the inner panel of a zoom panel is laid out.</summary>
	public enum InnerPanelLayoutMode
	{
		None,
		MiddleCenter,
	}

	/// <summary>How a zoomed form fills the screen.</summary>
	public enum FullScreenMode
	{
		None,
		Normal,
		FullScreen,
		FullScreenWithTaskBar,
	}

	/// <summary>What shows the scroll position of a zoomed form.</summary>
	public enum ScrollIndicatorMode
	{
		ScrollIndicator,
		ScrollBar,
	}

	/// <summary>How a form moves when a pan reaches its boundary.</summary>
	public enum BoundaryFeedbackMode
	{
		Standard,
		Split,
	}

	/// <summary>What is shown while a zoom gesture is going on.</summary>
	public enum ZoomPreviewMode
	{
		NoPreview,
		Bitmap,
		AlternativeContent,
	}

	/// <summary>The commands of a zoom.</summary>
	public enum ZoomCommands
	{
		None,
		ZoomIn,
		ZoomOut,
		ResetZoom,
		ScrollLeft,
		ScrollRight,
		ScrollUp,
		ScrollDown,
		SwitchFullScreen,
		ShowOrHidePreviewWindow,
		SelectNextControl,
		SelectPreviousControl,
	}

	/// <summary>The state of a press-and-hold.</summary>
	public enum HoldingState
	{
		Started = 0,
		Completed = 1,
		Canceled = 2,
	}

	/// <summary>The shape of a magnifier.</summary>
	public enum MagnifierShape
	{
		Circle,
	}

	/// <summary>The background of a magnifier's border: the light one or a custom image.</summary>
	public enum BorderBackground
	{
		Light,
		Custom,
	}

	/// <summary>Whether a magnifier sends a message to the form under it when it closes.</summary>
	public enum MessageWhenClose
	{
		None,
		Send,
	}

	/// <summary>Whether a magnifier sends a move message when it moves.</summary>
	public enum MessageWhenMove
	{
		None,
		Move,
	}

	/// <summary>Where a control bar stands: docked to its form or floating.</summary>
	public enum PositionMode
	{
		Dock,
		Floating,
	}

	/// <summary>The animation a zoom runs back to its bounds.</summary>
	internal enum BoundBackMode
	{
		None,
		ScrollBoundBack,
		ZoomBoundBack,
	}

	/// <summary>Who handles the touch messages: the system, or none.</summary>
	internal enum EventMode
	{
		None,
		System,
	}

	/// <summary>The manipulation events.</summary>
	internal enum ManipulationEventType
	{
		ManipulationStarting,
		ManipulationStarted,
		ManipulationDelta,
		ManipulationInertiaStarting,
		ManipulationCompleted,
	}

	/// <summary>The pointer events.</summary>
	internal enum PointerEventType
	{
		PointerPressed,
		PointerMoved,
		PointerReleased,
		PointerEntered,
		PointerExited,
		PointerCanceled,
		PointerCaptureLost,
		Holding,
	}

	/// <summary>The tap events.</summary>
	internal enum TappedEventType
	{
		Tapped,
		DoubleTapped,
		RightTapped,
	}

	/// <summary>The state of a manipulation in progress.</summary>
	internal enum Process
	{
		NotStart,
		Starting,
		Started,
		InertiaStarted,
	}

	/// <summary>The condition a value breaks in an argument-out-of-range message.</summary>
	internal enum NumberCondition
	{
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
	}
}
