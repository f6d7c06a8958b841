// Written for 595_C1WinTouchToolKit: the interfaces through which the touch events processor
// (TouchEventsProcessor) routes pointer, tap and manipulation events to the providers registered on
// a control (C1TouchEventProvider, ControlBar), the hooks of a control's window procedure
// (ControlNativeWindow) and a zoom's customization events (C1ZoomPanel); members as their callers
// and implementers name them.
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>A receiver of touch events registered on a control.</summary>
	public interface ITouchEvents
	{
	}

	/// <summary>Receives the pointer events of a control.</summary>
	public interface IPointerEvents : ITouchEvents
	{
		void OnPointerCanceled(PointerEventArgs e);
		void OnPointerCaptureLost(PointerEventArgs e);
		void OnPointerEntered(PointerEventArgs e);
		void OnPointerExited(PointerEventArgs e);
		void OnPointerMoved(PointerEventArgs e);
		void OnPointerPressed(PointerEventArgs e);
		void OnPointerReleased(PointerEventArgs e);
		void OnHolding(HoldingEventArgs e);
		/// <summary>Whether the system's press-and-hold is left on over the control.</summary>
		bool EnablePressAndHold { get; }
		/// <summary>Whether the system's pen flicks are left on over the control.</summary>
		bool EnablePenFlicks { get; }
	}

	/// <summary>Receives the manipulation events of a control.</summary>
	public interface IManipulationEvents : ITouchEvents
	{
		/// <summary>The manipulations the control takes part in when one starts on originalSource.</summary>
		ManipulationModes GetManipulationMode(Control originalSource);
		void OnManipulationStarting(ManipulationStartingEventArgs e);
		void OnManipulationStarted(ManipulationStartedEventArgs e);
		void OnManipulationDelta(ManipulationDeltaEventArgs e);
		void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e);
		void OnManipulationCompleted(ManipulationCompletedEventArgs e);
	}

	/// <summary>Receives the tap events of a control.</summary>
	public interface ITapEvents : ITouchEvents
	{
		void OnTapped(TappedEventArgs e);
		void OnDoubleTapped(DoubleTappedEventArgs e);
		void OnRightTapped(RightTappedEventArgs e);
	}

	/// <summary>A manipulation receiver whose modes may change while a manipulation goes on.</summary>
	internal interface IManipulationModeVolatile
	{
		/// <summary>The modes now, given those set when the manipulation started (null when none was set).</summary>
		ManipulationModes GetManipulationModeWhileManipulatting(Control originalSource, ManipulationModes? mode);
	}

	/// <summary>Raises the manipulation events a manipulation processor finds.</summary>
	internal interface IRoutedEventsProvider
	{
		void FireRoutedEvent(ManipulationEventType eventType, TouchRoutedEventArgs args);
	}

	/// <summary>Sees a window's messages before and after its window procedure.</summary>
	internal interface IWndProcHooker
	{
		/// <summary>True when the message is handled and the window procedure is not to run.</summary>
		bool PreProcessWndProc(ref Message m);
		void PostProcessWndProc(Message m, bool handled);
	}

	/// <summary>Lets a zoom's owner change the font and bounds each control is zoomed to.</summary>
	public interface IZoomCustimzeEvents
	{
		void OnControlFontZooming(ControlFontZoomingEventArgs e);
		void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e);
	}
}
