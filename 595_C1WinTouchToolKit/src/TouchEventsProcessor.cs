/*
 * Turns raw Windows pointer messages into routed pointer, holding, tap and manipulation events for
 * registered controls, and swallows the mouse messages Windows promotes from touch while a
 * manipulation runs. Controls register ITouchEvents providers through the static
 * AttachEventsProcessor, which keeps one instance per thread and hooks the control's window.
 * PreProcessWndProc examines each message. The first pointer down of a sequence resolves, through
 * EventProviderManager, the nearest registered ancestors that have pointer, tap and manipulation
 * providers, and later pointers reuse that result until every tracked pointer is released. Pointer
 * handling drives the ManipulationProcessor and TapEventProcesser built around this instance. The
 * public FireRoutedEvent overloads deliver each event to the nearest matching providers and, while
 * no handler marks it handled, recurse to bubble it to the next registered ancestor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// TouchEventProcessor:
	/// recapitulate the touch messages occured from windows system to contol pointer events.
	/// </summary>
	internal class TouchEventsProcessor : IWndProcHooker, IRoutedEventsProvider
	{
		/// <summary>
		/// Win32 message identifiers read in PreProcessWndProc and FilterMouseMessage; the
		/// FIRST/LAST pairs bound the client and non-client mouse ranges that FilterMouseMessage
		/// may swallow.
		/// </summary>
		private const int WM_NCLBUTTONDOWN = 161;
		private const int WM_NCLBUTTONUP = 162;
		private const int WM_NCLBUTTONDBLCLK = 163;
		private const int WM_NCRBUTTONDOWN = 164;
		private const int WM_NCRBUTTONUP = 165;
		private const int WM_NCMOUSEFIRST = 160;
		private const int WM_NCMOUSELAST = 173;
		private const int WM_MOUSEFIRST = 512;
		private const int WM_MOUSELAST = 526;
		private const int WM_LBUTTONDOWN = 513;
		private const int WM_LBUTTONUP = 514;
		private const int WM_LBUTTONDBLCLK = 515;
		private const int WM_RBUTTONDOWN = 516;
		private const int WM_RBUTTONUP = 517;
		private const int WM_CAPTURECHANGED = 533;
		private const int WM_POINTERDEVICECHANGE = 568;
		private const int WM_NCPOINTERUPDATE = 577;
		private const int WM_NCPOINTERDOWN = 578;
		private const int WM_NCPOINTERUP = 579;
		private const int WM_POINTERUPDATE = 581;
		private const int WM_POINTERDOWN = 582;
		private const int WM_POINTERUP = 583;
		private const int WM_POINTERENTER = 585;
		private const int WM_POINTERLEAVE = 586;
		private const int WM_POINTERCAPTURECHANGED = 588;
		private const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 716;
		private const int WM_POINTERCANCELED = 1274;

		/// <summary>
		/// Milliseconds, compared with Environment.TickCount differences: mouse input arriving at
		/// least this long after a manipulation completed counts as real mouse input again. For
		/// example, with completion at tick 1000, a button down at 1030 is still inside the window
		/// and one at 1060 is not.
		/// </summary>
		private const long MouseMessageDelay = 50L;
		/// <summary>
		/// DateTime ticks of 100 ns, so 10,000,000 ticks is one second that a single pointer must
		/// stay near its down position before Holding starts.
		/// </summary>
		private const long HoldingDelayTicks = 10000000L;

		/// <summary>
		/// Press-and-hold progress for the current sequence; only a sequence whose first pointer
		/// stays alone can reach Started.
		/// </summary>
		private HoldingStateInternal holdingState;
		/// <summary>
		/// TimeStamp, in UTC DateTime ticks, taken when the single pointer went down;
		/// HoldingDelayTicks is measured from it.
		/// </summary>
		private long holdingStartTime;
		/// <summary>
		/// Position of that first pointer as returned by GetPointerPosition; movement is measured
		/// against it and Holding events report it.
		/// </summary>
		private Point holdingPosition;
		private GlobeTouchEventsHooker globeHooker;
		/// <summary>
		/// Set while promoted mouse messages are being swallowed; cleared by a button up,
		/// WM_CAPTURECHANGED or an elapsed delay.
		/// </summary>
		private bool isMouseSuppressed;
		/// <summary>
		/// Set by ManipulationStarted or when FilterMouseMessage swallows a button down; cleared by
		/// a button up, a capture change, an elapsed delay, or the start of a new sequence.
		/// </summary>
		private bool isManipulatting;
		/// <summary>
		/// Environment.TickCount of the first ManipulationCompleted in the current sequence. It
		/// stays null until then and is reset when a sequence starts, so IsMouseMessageDelayElapsed
		/// is false before any completion.
		/// </summary>
		private long? manipulationCompletedTime;
		private ManipulationProcessor manipulationProcessor;
		private TapEventProcesser tapProcesser;
		private bool isPanningFeedbackStarted;
		private EventProviderManager provider = new EventProviderManager();
		/// <summary>
		/// Pointers that went down in the current sequence, keyed by pointer ID. A count of zero
		/// means the next pointer down starts a new sequence and resolves the target controls
		/// again.
		/// </summary>
		private ActivePointerCollection toBeExecutedPointerMessages = new ActivePointerCollection();

		/// <summary>
		/// Instances are created only through EnsureSingletonOfCurrentThread; the hooker is built
		/// around this instance.
		/// </summary>
		private TouchEventsProcessor()
		{
			this.globeHooker = new GlobeTouchEventsHooker(this);
		}

		/// <summary>
		/// Registry of providers per control, plus the cached routing result for the current touch
		/// sequence. Setting OriginalSourceHandle recomputes that cache. The Get*Provider methods
		/// use the cache for the first delivery of an event and walk the parent chain for bubbling.
		/// </summary>
		class EventProviderManager
		{
			/// <summary>
			/// Each registered control maps to its providers in registration order; a control stays
			/// in the map only while it has at least one provider.
			/// </summary>
			private Dictionary<Control, List<ITouchEvents>> providers = new Dictionary<Control, List<ITouchEvents>>();
			/// <summary>
			/// Manipulation modes chosen in ManipulationStarting, kept per provider until the next
			/// sequence clears them.
			/// </summary>
			private Dictionary<IManipulationEvents, ManipulationModes> providersMode = new Dictionary<IManipulationEvents, ManipulationModes>();
			private IntPtr originalSourceHandle;
			public IntPtr OriginalSourceHandle
			{
				get { return this.originalSourceHandle; }
				// Every assignment, even of the same value, clears the cached targets and
				// recomputes them. DettachProcessor relies on this to refresh the cache.
				set
				{
					this.originalSourceHandle = value;

					this.ManipulationEvents = null;
					this.ManipulationTargetControl = null;
					this.TapEvents = null;
					this.TapTargetControl = null;
					this.PointerEvents = null;
					this.PointerTargetControl = null;

					this.TargetControl = null;
					this.OriginalSource = null;
					this.EnablePressAndHold = true;
					this.EnablePenFlicks = true;
					this.providersMode.Clear();

					// A zero handle leaves the sequence with no targets, and with press-and-hold
					// and pen flicks enabled.
					if (this.originalSourceHandle == IntPtr.Zero)
						return;

					this.OriginalSource = Control.FromChildHandle(this.originalSourceHandle);

					// Walk up from the control that owns the window until a registered control is
					// found; that control becomes TargetControl.
					this.TargetControl = this.OriginalSource;
					while (this.TargetControl != null && !this.providers.ContainsKey(this.TargetControl))
					{
						this.TargetControl = this.TargetControl.Parent;
					}
					// With no registered ancestor, the handle is stored as zero so the sequence
					// has no target, and GetOriginalsource reports false.
					if (this.TargetControl == null)
					{
						this.OriginalSource = null;
						this.originalSourceHandle = IntPtr.Zero;
						return;
					}

					// Enumerate the providers
					Control c = this.TargetControl;
					// Keep climbing while any kind of provider is still unresolved or
					// press-and-hold is still enabled, so a provider higher up can still switch
					// press-and-hold off. Each list takes the providers of the nearest control
					// that has that kind. Example: a panel with a tap provider inside a form with
					// pointer and manipulation providers gives the panel as TapTargetControl and
					// the form as the other two targets.
					while (c != null &&
						(this.ManipulationEvents == null ||
						this.TapEvents == null ||
						this.PointerEvents == null ||
						this.EnablePressAndHold == true))
					{

						List<ITouchEvents> lst;
						if (this.providers.TryGetValue(c, out lst))
						{
							// These record whether each list was still empty before this control.
							// All providers of that kind on the same control are added, but none
							// from controls further up.
							bool t1 = this.ManipulationEvents == null;
							bool t2 = this.TapEvents == null;
							bool t3 = this.PointerEvents == null;
							foreach (ITouchEvents evt in lst)
							{
								if (t1 && evt is IManipulationEvents)
								{
									if (this.ManipulationEvents == null)
									{
										this.ManipulationEvents = new List<IManipulationEvents>();
										this.ManipulationTargetControl = c;
									}
									this.ManipulationEvents.Add(evt as IManipulationEvents);
								}

								// Any pointer provider met on the walk that disables
								// press-and-hold or pen flicks disables it for the whole sequence.
								// The walk can stop before the root once all three lists are found
								// and press-and-hold is off.
								if (this.EnablePressAndHold && evt is IPointerEvents && !(evt as IPointerEvents).EnablePressAndHold)
									this.EnablePressAndHold = false;

								if (this.EnablePenFlicks && evt is IPointerEvents && !(evt as IPointerEvents).EnablePenFlicks)
									this.EnablePenFlicks = false;

								if (t2 && evt is ITapEvents)
								{
									if (this.TapEvents == null)
									{
										this.TapEvents = new List<ITapEvents>();
										this.TapTargetControl = c;
									}
									this.TapEvents.Add(evt as ITapEvents);
								}

								if (t3 && evt is IPointerEvents)
								{
									if (this.PointerEvents == null)
									{
										this.PointerEvents = new List<IPointerEvents>();
										this.PointerTargetControl = c;
									}
									this.PointerEvents.Add(evt as IPointerEvents);
								}
							}
						}

						c = c.Parent;
					}
				}
			}

			public Control OriginalSource { get; private set; }
			public Control TargetControl { get; private set; }
			public Control ManipulationTargetControl { get; private set; }
			public Control TapTargetControl { get; private set; }
			public Control PointerTargetControl { get; private set; }

			public bool EnablePressAndHold { get; private set; }
			public bool EnablePenFlicks { get; private set; }

			public List<IManipulationEvents> ManipulationEvents { get; private set; }
			public List<ITapEvents> TapEvents { get; private set; }
			public List<IPointerEvents> PointerEvents { get; private set; }

			/// <summary>
			/// Adds one provider to the control's list; adding the same provider twice stores it
			/// twice.
			/// </summary>
			public void AttachEventsProcessor(Control control, ITouchEvents pointerEvents)
			{
				List<ITouchEvents> lst;
				if (!this.providers.TryGetValue(control, out lst))
				{
					lst = new List<ITouchEvents>();
					this.providers[control] = lst;
				}
				lst.Add(pointerEvents);
			}

			/// <summary>
			/// Removes one provider of the control and drops the control once it has none left; an
			/// unregistered control throws. Returns true only when the control is the sequence's
			/// OriginalSource, in which case the cache is cleared. If the control was one of the
			/// cached targets, the cache is rebuilt from the same handle.
			/// </summary>
			public bool DettachProcessor(Control control, ITouchEvents pointerEvents)
			{
				List<ITouchEvents> lst;
				if (this.providers.TryGetValue(control, out lst))
				{
					lst.Remove(pointerEvents);
					if (lst.Count == 0)
						this.providers.Remove(control);
				}
				else
					throw ExceptionHelper.CreateExceptionForArgumentIsInvalid("control");

				if (control == this.OriginalSource)
				{
					this.OriginalSourceHandle = IntPtr.Zero;
					return true;
				}

				if (control == this.ManipulationTargetControl ||
					control == this.TapTargetControl ||
					control == this.PointerTargetControl)
				{
					// Reassigning the same handle reruns the setter, which rebuilds the cached
					// lists without the removed provider.
					this.OriginalSourceHandle = this.OriginalSourceHandle;
				}

				return false;
			}

			public bool Contains(Control control)
			{
				return this.providers.ContainsKey(control);
			}

			/// <summary>
			/// Walks up from startControl, itself included, and stops at the first registered
			/// control that has providers of eventsType, returning that control and those
			/// providers. If none is found, resultControl is null and events is an empty list. A
			/// null start yields null for both.
			/// </summary>
			private void FindParentEventProvider(Control startControl, out Control resultControl, out List<ITouchEvents> events, Type eventsType)
			{
				if (startControl == null)
				{
					resultControl = null;
					events = null;
					return;
				}

				events = new List<ITouchEvents>();
				Control curControl = startControl;
				resultControl = null;
				while (curControl != null)
				{
					List<ITouchEvents> eventSinkers;
					if (this.providers.TryGetValue(curControl, out eventSinkers))
					{
						foreach (ITouchEvents evt in eventSinkers)
						{
							if (eventsType.IsAssignableFrom(evt.GetType()))
							{
								events.Add(evt);
							}
						}
						if (events.Count > 0)
						{
							resultControl = curControl;
							break;
						}
					}
					curControl = curControl.Parent;
				}
			}

			/// <summary>
			/// A null targetControl means first delivery and returns the cached sequence result.
			/// Otherwise the search starts at targetControl's parent, which is how bubbling climbs
			/// one level per call. Events is null when no ancestor qualifies.
			/// </summary>
			public void GetParentManipulationProvider(Control targetControl, out Control parentControl, out List<IManipulationEvents> events)
			{
				if (targetControl == null)
				{
					parentControl = this.ManipulationTargetControl;
					events = this.ManipulationEvents;
					return;
				}
				List<ITouchEvents> result;
				FindParentEventProvider(targetControl.Parent, out parentControl, out result, typeof(IManipulationEvents));
				if (result == null || result.Count == 0)
				{
					events = null;
					return;
				}
				events = new List<IManipulationEvents>();
				foreach (ITouchEvents evt in result)
				{
					events.Add(evt as IManipulationEvents);
				}
			}

			/// <summary>
			/// Works like GetParentManipulationProvider, but for tap providers and the cached tap
			/// target.
			/// </summary>
			public void GetParentTapProvider(Control targetControl, out Control parentControl, out List<ITapEvents> events)
			{
				if (targetControl == null)
				{
					parentControl = this.TapTargetControl;
					events = this.TapEvents;
					return;
				}

				List<ITouchEvents> result;
				FindParentEventProvider(targetControl.Parent, out parentControl, out result, typeof(ITapEvents));
				if (result == null || result.Count == 0)
				{
					events = null;
					return;
				}
				events = new List<ITapEvents>();
				foreach (ITouchEvents evt in result)
				{
					events.Add(evt as ITapEvents);
				}
			}

			/// <summary>
			/// Without a targetControl, the search starts at the control owning targetHandle when a
			/// handle is given (used for enter and leave), else at the cached PointerTargetControl.
			/// With a targetControl, the search starts at that control's parent to continue
			/// bubbling.
			/// </summary>
			public void GetParentPointerProvider(IntPtr targetHandle, Control targetControl, out Control parentControl, out List<IPointerEvents> events)
			{
				Control tmpTargetControl = null;
				if (targetControl == null)
				{
					if (targetHandle == IntPtr.Zero)
					{
						tmpTargetControl = this.PointerTargetControl;
					}
					else
					{
						tmpTargetControl = Control.FromChildHandle(targetHandle);
					}
				}
				else
				{
					tmpTargetControl = targetControl.Parent;
				}
				List<ITouchEvents> result;
				FindParentEventProvider(tmpTargetControl, out parentControl, out result, typeof(IPointerEvents));
				if (result == null || result.Count == 0)
				{
					events = null;
					return;
				}
				events = new List<IPointerEvents>();
				foreach (ITouchEvents evt in result)
				{
					events.Add(evt as IPointerEvents);
				}
			}

			/// <summary>
			/// A mode stored by SetManipulationMode during ManipulationStarting wins, and an
			/// IManipulationModeVolatile provider may still adjust it. A volatile provider with no
			/// stored mode receives null. Any other provider is asked for its mode for the original
			/// source.
			/// </summary>
			public ManipulationModes GetManipulationMode(IManipulationEvents events, Control originalSource)
			{
				ManipulationModes mode;
				if (this.providersMode.TryGetValue(events, out mode))
				{
					if (events is IManipulationModeVolatile)
					{
						return (events as IManipulationModeVolatile).GetManipulationModeWhileManipulatting(originalSource, mode);
					}
					return mode;
				}

				if (events is IManipulationModeVolatile)
				{
					return (events as IManipulationModeVolatile).GetManipulationModeWhileManipulatting(originalSource, null);
				}
				return events.GetManipulationMode(originalSource);
			}

			/// <summary>
			/// Overwrites any earlier mode for the provider; entries last until
			/// OriginalSourceHandle is next set.
			/// </summary>
			public void SetManipulationMode(IManipulationEvents events, ManipulationModes mode)
			{
				this.providersMode[events] = mode;
			}
		}

		/// <summary>
		/// None means no hold is possible, SinglePointerDown means one pointer is down and being
		/// timed, and Started means the Started event has been raised.
		/// </summary>
		private enum HoldingStateInternal
		{
			None,
			SinglePointerDown,
			Started,
		}

		#region WndProc
		/// <summary>
		/// One instance per thread, so each UI thread keeps its own registry, pointer tracking and
		/// hook state.
		/// </summary>
		[ThreadStatic]
		private static TouchEventsProcessor thisStaticInstance;

		/// <summary>
		/// AttachEventsProcessor method
		/// </summary>
		/// <param name="control"></param>
		/// <param name="pointerEvents"></param>
		public static void AttachEventsProcessor(Control control, ITouchEvents pointerEvents)
		{
			// Creates the thread's instance on first use, before registering.
			EnsureSingletonOfCurrentThread(control);
			thisStaticInstance.AttachEventsProcessorInternal(control, pointerEvents);
		}

		/// <summary>
		/// DettachEventsProcessor method
		/// </summary>
		/// <param name="control"></param>
		/// <param name="pointerEvents"></param>
		public static void DettachEventsProcessor(Control control, ITouchEvents pointerEvents)
		{
			// Detaching on a thread that never attached does nothing.
			if (thisStaticInstance != null)
			{
				thisStaticInstance.DettachEventsProcessorInternal(control, pointerEvents);
			}
		}
		#endregion

		/// <summary>
		/// Dettach the Events Processor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="pointerEvents"></param>
		private void DettachEventsProcessorInternal(Control control, ITouchEvents pointerEvents)
		{
			// When the removed control was the sequence's original source, the tracked pointers
			// are dropped so the next pointer down starts a fresh sequence.
			if (this.provider.DettachProcessor(control, pointerEvents))
			{
				this.toBeExecutedPointerMessages.Clear();
			}

			// The control is unhooked only after its last provider is gone.
			if (!this.provider.Contains(control))
			{
				this.globeHooker.DetachControl(control);
			}
		}

		/// <summary>
		/// Attach the event processor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="pointerEvents"></param>
		private void AttachEventsProcessorInternal(Control control, ITouchEvents pointerEvents)
		{
			// Hook first, then register. The manipulation and tap processors are created once per
			// instance, on the first attach.
			this.globeHooker.AttachControl(control, true);
			this.provider.AttachEventsProcessor(control, pointerEvents);

			if (this.manipulationProcessor == null)
				this.manipulationProcessor = new ManipulationProcessor(this);

			if (this.tapProcesser == null)
				this.tapProcesser = new TapEventProcesser(this);
		}

		/// <summary>
		/// Make sure that for each thread, the static instance is only initialized once
		/// </summary>
		/// <param name="control"></param>
		private static void EnsureSingletonOfCurrentThread(Control control)
		{
			if (thisStaticInstance == null)
			{
				thisStaticInstance = new TouchEventsProcessor();
			}
		}

		/// <summary>
		/// The manipulation processor's event mode, or System before any control has been attached.
		/// None makes PreProcessWndProc swallow pointer updates and FilterMouseMessage swallow
		/// mouse input.
		/// </summary>
		private EventMode EventModeInternal
		{
			get
			{
				if (this.manipulationProcessor != null)
					return this.manipulationProcessor.EventMode;
				return EventMode.System;
			}
		}

		/// <summary>
		/// Cancel the manipulation and tap event
		/// </summary>
		/// <param name="pointerId"></param>
		private void CancelManipulationEventWhenPointerDismissByOldMessage(uint pointerId)
		{
			// Only pointers tracked since their pointer down are cancelled; unknown IDs are
			// ignored.
			PointerEventArgs p = toBeExecutedPointerMessages[pointerId];
			if (p == null)
				return;

			// If the OriginalSource is disposed, the control may seem to be removed.
			// We do the cancelling in the old way.
			if (!this.provider.OriginalSource.IsDisposed && (this.provider.PointerTargetControl == null || !this.provider.PointerTargetControl.IsDisposed))
			{
				// With the targets cleared, FireRoutedEvent starts routing from the cached
				// PointerTargetControl, as it does for a fresh event.
				p.TargetControl = null;
				p.OriginalSource = null;
				this.FireRoutedEvent(PointerEventType.PointerCanceled, p);
				if (this.manipulationProcessor != null)
				{
					// The manipulation processor is told the pointer went up as a touch pointer,
					// and the tap processor is told to cancel.
					this.manipulationProcessor.PreviewPointerUp(p.ID, PointerDeviceType.Touch);
					this.manipulationProcessor.PointerUp(p.ID, PointerDeviceType.Touch);
				}
				if (this.tapProcesser != null)
				{
					this.tapProcesser.PointerCancel();
				}
			}
			// The pointer is forgotten even when its controls are disposed and no event fires.
			toBeExecutedPointerMessages.Remove(p.ID);
		}

		/// <summary>
		/// Set the original source handle when a touch sequence begins.
		/// </summary>
		/// <param name="handle"></param>
		/// <returns>Whether a target control has been found.</returns>
		private bool GetOriginalsource(IntPtr handle)
		{
			// Only the first pointer of a sequence chooses the target; additional pointers reuse
			// it even if they land on another window.
			if (toBeExecutedPointerMessages.Count == 0)
			{
				// One touch sequence
				this.provider.OriginalSourceHandle = handle;
			}

			// False when no registered ancestor exists. The pointer down is then neither processed
			// nor tracked.
			return this.provider.TargetControl != null;

		}

		public bool PreProcessWndProc(ref Message m)
		{
			// Before Windows 8, no message is examined and none is reported handled.
			if (!SystemVersionHelper.UpToWindows8)
				return false;

			switch (m.Msg)
			{
				case WM_NCPOINTERDOWN:
				case WM_POINTERDOWN:
					// A new pointer down stops any running inertia before the new contact is
					// processed.
					if (this.manipulationProcessor != null && this.manipulationProcessor.IsInertia)
						this.manipulationProcessor.Complete(true);
					// With no pointer tracked, this is a new sequence, so the completion time and
					// the manipulating flag start over.
					if (this.toBeExecutedPointerMessages.Count == 0)
					{
						this.manipulationCompletedTime = null;
						this.isManipulatting = false;
					}
					if (this.GetOriginalsource(m.HWnd))
						this.OnPointerDown(new PointerEventArgs(m));
					break;

				case WM_NCPOINTERUP:
				case WM_POINTERUP:
					// Up messages do no target lookup; they use whatever the sequence resolved at
					// its first pointer down.
					this.OnPointerUp(new PointerEventArgs(m));
					break;

				case WM_NCPOINTERUPDATE:
				case WM_POINTERUPDATE:
					PointerEventArgs updateArgs = new PointerEventArgs(m);
					this.OnPointerUpdate(updateArgs);
					// Returning true skips FilterMouseMessage and reports the update handled when
					// events are disabled or a handler set HandledForDefWproc.
					if (this.EventModeInternal == EventMode.None || updateArgs.HandledForDefWproc)
						return true;
					break;

				case WM_POINTERCANCELED:
					this.CancelManipulationEventWhenPointerDismissByOldMessage((uint)MessageHelper.GetPointerIdByPointerCanceled(m));
					break;

				case WM_TABLET_QUERYSYSTEMGESTURESTATUS:
					// Answers the system gesture query from the providers resolved for the current
					// sequence. The bit values set when press-and-hold or pen flicks are disabled
					// are returned in m.Result.
					uint status = 0u;
					if (!this.provider.EnablePressAndHold)
						status = 0x00010001u;
					if (!this.provider.EnablePenFlicks)
						status = status | 0x00000010u | 0x00000008u | 0x00010000u;
					if (status != 0u)
					{
						m.Result = new IntPtr((long)status);
						return true;
					}
					// Otherwise the query is reported handled, with no result set, when the
					// current manipulation mode allows horizontal or vertical translation.
					if (HasFlag(this.manipulationProcessor.ManipulationMode, ManipulationModes.TranslateX) ||
						HasFlag(this.manipulationProcessor.ManipulationMode, ManipulationModes.TranslateY))
						return true;
					break;

				case WM_POINTERDEVICECHANGE:
				case WM_POINTERCAPTURECHANGED:
					// A device change or lost capture first cancels the pointer's tracked contact,
					// then raises PointerCaptureLost.
					this.CancelManipulationEventWhenPointerDismissByOldMessage((uint)User32.GetPointerID(m.WParam));
					this.FireRoutedEvent(PointerEventType.PointerCaptureLost, new PointerEventArgs(m));
					break;

				case WM_POINTERENTER:
					this.FireRoutedEvent(PointerEventType.PointerEntered, new PointerEventArgs(m));
					break;

				case WM_POINTERLEAVE:
					this.FireRoutedEvent(PointerEventType.PointerExited, new PointerEventArgs(m));
					break;
			}
			// Every message not returned above ends in the mouse filter, which acts only on mouse
			// and capture-change messages.
			return this.FilterMouseMessage(ref m);
		}

		public void PostProcessWndProc(Message m, bool handled)
		{
		}

		private static bool IsMouseButtonDown(int msg)
		{
			return msg == WM_LBUTTONDOWN || msg == WM_LBUTTONDBLCLK || msg == WM_RBUTTONDOWN ||
				msg == WM_NCLBUTTONDOWN || msg == WM_NCRBUTTONDOWN || msg == WM_NCLBUTTONDBLCLK;
		}

		private static bool IsMouseButtonUp(int msg)
		{
			return msg == WM_LBUTTONUP || msg == WM_RBUTTONUP || msg == WM_NCLBUTTONUP || msg == WM_NCRBUTTONUP;
		}

		/// <summary>
		/// True only after a manipulation in this sequence has completed and at least
		/// MouseMessageDelay milliseconds have passed since then.
		/// </summary>
		private bool IsMouseMessageDelayElapsed()
		{
			return this.manipulationCompletedTime.HasValue &&
				Environment.TickCount - this.manipulationCompletedTime.Value >= MouseMessageDelay;
		}

		/// <summary>
		/// Suppress the mouse messages promoted from touch input while manipulating.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns>Whether the message is handled.</returns>
		private bool FilterMouseMessage(ref Message msg)
		{
			if (IsMouseButtonDown(msg.Msg))
			{
				// Once the delay after a completed manipulation has elapsed, a button down counts
				// as real mouse input and clears both flags.
				if (this.IsMouseMessageDelayElapsed())
				{
					this.isManipulatting = false;
					this.isMouseSuppressed = false;
					return false;
				}
				// Swallowing a down also marks manipulating, so the moves and the button up that
				// follow are swallowed too.
				if (this.isManipulatting || this.EventModeInternal == EventMode.None)
				{
					this.isMouseSuppressed = true;
					this.isManipulatting = true;
					return true;
				}
				// A button down outside a manipulation ends suppression and calls Complete(false)
				// on the manipulation processor before the message passes.
				this.isMouseSuppressed = false;
				this.isManipulatting = false;
				this.manipulationProcessor.Complete(false);
			}
			else if (msg.Msg == WM_CAPTURECHANGED)
			{
				// Losing capture ends any suppression without swallowing this message.
				this.isManipulatting = false;
				this.isMouseSuppressed = false;
			}
			else if ((msg.Msg >= WM_MOUSEFIRST && msg.Msg <= WM_MOUSELAST) || (msg.Msg >= WM_NCMOUSEFIRST && msg.Msg <= WM_NCMOUSELAST))
			{
				// While manipulating, mouse messages are swallowed, and a button up also clears
				// both flags. Once the delay has elapsed with no swallowed down pending,
				// manipulating ends and the message passes.
				if (this.isManipulatting)
				{
					if (IsMouseButtonUp(msg.Msg))
					{
						this.isManipulatting = false;
						this.isMouseSuppressed = false;
					}
					else if (!this.isMouseSuppressed && this.IsMouseMessageDelayElapsed())
					{
						this.isManipulatting = false;
						return false;
					}
					return true;
				}
				// Outside a manipulation, mouse messages are swallowed while events are disabled
				// or a swallowed down is pending; the button up of that down ends the suppression.
				if (this.EventModeInternal == EventMode.None || this.isMouseSuppressed)
				{
					if (IsMouseButtonUp(msg.Msg))
						this.isMouseSuppressed = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The pointer is tracked before anything fires, so PointerCount includes it. Then the
		/// preview step, the routed PointerPressed, and the holding, manipulation and tap
		/// processing run in that order.
		/// </summary>
		private void OnPointerDown(PointerEventArgs args)
		{
			this.toBeExecutedPointerMessages[args.ID] = args;
			this.PreviewPointerDown(args.M, args.ID, args.DeviceType);
			this.FireRoutedEvent(PointerEventType.PointerPressed, args);
			this.PointerDown(args.M, args.ID, args.DeviceType);
		}

		/// <summary>
		/// PointerMoved fires for every update, tracked or not; holding and manipulation work
		/// follows only for tracked sequences.
		/// </summary>
		private void OnPointerUpdate(PointerEventArgs args)
		{
			this.FireRoutedEvent(PointerEventType.PointerMoved, args);
			this.PointerMove(args.M, args.ID, args.DeviceType);
		}

		private void OnPointerUp(PointerEventArgs args)
		{
			// A pointer never tracked by a pointer down, because there was no target or its
			// sequence was cleared, only gets PointerReleased.
			if (this.toBeExecutedPointerMessages.Count == 0 || this.toBeExecutedPointerMessages[args.ID] == null)
			{
				this.FireRoutedEvent(PointerEventType.PointerReleased, args);
				return;
			}
			PointerDeviceType deviceType = args.DeviceType;
			uint id = args.ID;
			Point position = this.GetPointerPosition(args.M);
			// The preview step runs before PointerReleased and the processing after it. The
			// pointer is removed last, so PointerReleased still counts it.
			this.PreviewPointerUp(deviceType, id, position);
			this.FireRoutedEvent(PointerEventType.PointerReleased, args);
			this.PointerUp(deviceType, id, position);
		}

		/// <summary>
		/// The low and high words of LParam are taken as x and y, then passed through
		/// User32.GetPointByDPI with the sequence's TargetControl.
		/// </summary>
		private Point GetPointerPosition(Message msg)
		{
			int x = User32.LoWord(IntPtrHelper.ToInt32Unsafe(msg.LParam));
			int y = User32.HiWord(IntPtrHelper.ToInt32Unsafe(msg.LParam));
			return User32.GetPointByDPI(this.provider.TargetControl, new Point(x, y));
		}

		private void PreviewPointerDown(Message msg, uint id, PointerDeviceType deviceType)
		{
			if (this.manipulationProcessor != null && this.provider.ManipulationEvents != null)
			{
				this.manipulationProcessor.PreviewPointerDown(id, this.GetPointerPosition(msg), this.TimeStamp, deviceType);
			}
		}

		private void PointerDown(Message msg, uint id, PointerDeviceType deviceType)
		{
			// A count of 1 means this is the only pointer, which starts timing a hold. A second
			// pointer cancels a started hold and rules out holding for the rest of the sequence,
			// since the count can only be 1 after a down for the first pointer.
			if (this.toBeExecutedPointerMessages.Count == 1)
			{
				this.holdingState = HoldingStateInternal.SinglePointerDown;
				this.holdingStartTime = this.TimeStamp;
				this.holdingPosition = this.GetPointerPosition(msg);
			}
			else
			{
				if (this.holdingState == HoldingStateInternal.Started)
				{
					this.RaiseHolding(HoldingState.Canceled, deviceType);
				}
				this.holdingState = HoldingStateInternal.None;
			}

			if (this.manipulationProcessor != null && this.provider.ManipulationEvents != null)
			{
				// The processor receives the number of tracked pointers, this one included.
				this.manipulationProcessor.PointerDown(id, this.GetPointerPosition(msg), this.toBeExecutedPointerMessages.Count, this.TimeStamp, deviceType);
			}
			if (this.tapProcesser != null && this.provider.TapTargetControl != null)
			{
				this.tapProcesser.PointerDown(this.GetPointerPosition(msg));
			}
		}

		private void PointerMove(Message msg, uint id, PointerDeviceType deviceType)
		{
			// Moves of untracked pointers do no holding or manipulation work.
			if (this.toBeExecutedPointerMessages.Count == 0)
				return;

			if (this.provider.PointerTargetControl != null)
			{
				Point position = this.GetPointerPosition(msg);
				// Holding is only evaluated on update messages. Started is raised on the first
				// update at least one second after the down, if the pointer stayed close to its
				// down position as judged by TouchHelper.AreClose. Moving before that drops the
				// hold silently; moving after it raises Canceled.
				bool moved = !TouchHelper.AreClose(this.holdingPosition, position);
				if (this.holdingState == HoldingStateInternal.SinglePointerDown)
				{
					if (moved)
					{
						this.holdingState = HoldingStateInternal.None;
					}
					else if (this.TimeStamp - this.holdingStartTime >= HoldingDelayTicks)
					{
						this.RaiseHolding(HoldingState.Started, deviceType);
					}
				}
				else if (this.holdingState == HoldingStateInternal.Started && moved)
				{
					this.RaiseHolding(HoldingState.Canceled, deviceType);
				}
			}

			if (this.manipulationProcessor != null && this.provider.ManipulationTargetControl != null)
			{
				this.manipulationProcessor.PointerMove(id, this.GetPointerPosition(msg), this.TimeStamp, deviceType);
			}
		}

		private void PreviewPointerUp(PointerDeviceType deviceType, uint id, Point position)
		{
			// Lifting the pointer of a started hold completes it before the manipulation and tap
			// preview steps.
			if (this.holdingState == HoldingStateInternal.Started && this.provider.PointerTargetControl != null)
			{
				this.RaiseHolding(HoldingState.Completed, deviceType);
			}
			if (this.manipulationProcessor != null && this.provider.ManipulationTargetControl != null)
			{
				this.manipulationProcessor.PreviewPointerUp(id, deviceType);
			}
			if (this.tapProcesser != null && this.provider.TapTargetControl != null)
			{
				this.tapProcesser.PreviewPointerUp(position, deviceType);
			}
		}

		private void PointerUp(PointerDeviceType deviceType, uint id, Point position)
		{
			if (this.manipulationProcessor != null && this.provider.ManipulationTargetControl != null)
			{
				this.manipulationProcessor.PointerUp(id, deviceType);
			}
			if (this.tapProcesser != null && this.provider.TapTargetControl != null)
			{
				this.tapProcesser.PointerUp(position, deviceType);
			}
			// Forgetting the pointer ends the sequence once the count reaches zero.
			this.toBeExecutedPointerMessages.Remove(id);
		}

		/// <summary>
		/// UTC DateTime ticks in 100 ns units; this clock drives holding and is passed to the
		/// manipulation processor.
		/// </summary>
		private long TimeStamp
		{
			get { return DateTime.UtcNow.Ticks; }
		}

		/// <summary>
		/// The internal state changes before the event fires. The event reports the down position,
		/// which FireRoutedEvent converts with PointToClient for each target.
		/// </summary>
		private void RaiseHolding(HoldingState state, PointerDeviceType deviceType)
		{
			switch (state)
			{
				case HoldingState.Started:
					this.holdingState = HoldingStateInternal.Started;
					break;
				case HoldingState.Completed:
					this.holdingState = HoldingStateInternal.None;
					break;
				case HoldingState.Canceled:
					this.holdingState = HoldingStateInternal.None;
					break;
			}
			HoldingEventArgs args = new HoldingEventArgs(deviceType, this.holdingPosition, state);
			this.FireRoutedEvent(PointerEventType.Holding, args);
		}

		public void EndPanningFeedback()
		{
			User32.EndPanningFeedback(this.provider.ManipulationTargetControl.Handle, true);
		}

		/// <summary>
		/// Feedback begins on the manipulation target's window once per manipulation, then follows
		/// the offset requested by a delta handler; ManipulationCompleted ends it and resets the
		/// flag.
		/// </summary>
		private void UpdatePanningFeedback(Point offset)
		{
			if (!this.isPanningFeedbackStarted)
			{
				User32.BeginPanningFeedback(this.provider.ManipulationTargetControl.Handle);
				this.isPanningFeedbackStarted = true;
			}
			User32.UpdatePanningFeedback(this.provider.ManipulationTargetControl.Handle, offset.X, offset.Y, false);
		}

		#region expose events
		/// <summary>
		/// Fire manipulation events
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="args"></param>
		public void FireRoutedEvent(ManipulationEventType eventType, TouchRoutedEventArgs args)
		{
			// Only ManipulationStarted changes state here: it marks manipulating so
			// FilterMouseMessage swallows promoted mouse input. Bubbling recurses through
			// FireRoutedEventCore, so this runs once per event.
			switch (eventType)
			{
				case ManipulationEventType.ManipulationStarted:
					isManipulatting = true;
					break;
				case ManipulationEventType.ManipulationCompleted:
					break;
				case ManipulationEventType.ManipulationDelta:
					break;
				case ManipulationEventType.ManipulationInertiaStarting:
					break;
				case ManipulationEventType.ManipulationStarting:
					break;
				default:
					break;
			}
			FireRoutedEventCore(eventType, args);
		}

		/// <summary>
		/// Fire manipulation events core.
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="args"></param>
		public void FireRoutedEventCore(ManipulationEventType eventType, TouchRoutedEventArgs args)
		{
			Control targetControl;
			List<IManipulationEvents> events;
			// The first call, with args.TargetControl null, uses the cached manipulation target;
			// each recursive call starts above the previous target. Routing ends when no ancestor
			// has manipulation providers.
			this.provider.GetParentManipulationProvider(args.TargetControl, out targetControl, out events);
			if (targetControl == null || events == null)
				return;
			args.TargetControl = targetControl;
			args.OriginalSource = this.provider.OriginalSource;
			bool ret = false;
			switch (eventType)
			{
				case ManipulationEventType.ManipulationCompleted:
					// Completion ends any panning feedback begun by delta handlers.
					if (isPanningFeedbackStarted)
					{
						this.EndPanningFeedback();
						this.isPanningFeedbackStarted = false;
					}

					// Only the first completion in a sequence is timed, so bubbling does not move
					// that time forward.
					if (this.manipulationCompletedTime == null)
					{
						this.manipulationCompletedTime = Environment.TickCount;
					}

					ManipulationCompletedEventArgs mce =
					args as ManipulationCompletedEventArgs;
					// Providers whose mode is None are skipped. The cumulative values are also
					// passed as the delta, and filtering runs with isInertia false, so the mode's
					// inertia flags remove nothing from completion.
					foreach (IManipulationEvents evt in events)
					{
						ManipulationDelta cumulative2;
						ManipulationDelta delta2;
						ManipulationVelocities veloc;
						ManipulationModes mode = this.provider.GetManipulationMode(evt, args.OriginalSource);
						if (mode != ManipulationModes.None)
						{
							GetCallbackArgs(this.manipulationProcessor, mode, false,
								mce.Cumulative,
								mce.Cumulative,
								mce.Velocities,
								out cumulative2,
								out delta2,
								out veloc);

							ManipulationCompletedEventArgs del = new ManipulationCompletedEventArgs(
									cumulative2,
									mce.IsInertia,
									targetControl.PointToClient(mce.Position),
									mce.PointerDeviceType,
								veloc);

							del.TargetControl = targetControl;
							del.OriginalSource = mce.OriginalSource;
							evt.OnManipulationCompleted(del);

							ret |= del.Handled;

						}
					}
					break;

				case ManipulationEventType.ManipulationDelta:
					ManipulationDeltaEventArgs mde = args as ManipulationDeltaEventArgs;
					// The last provider that asked for panning feedback without completing decides
					// the offset applied after the loop.
					Nullable<Point> panningFeedback = null;
					foreach (IManipulationEvents evt in events)
					{
						ManipulationModes mode = this.provider.GetManipulationMode(evt, args.OriginalSource);
						if (mode != ManipulationModes.None)
						{
							TouchEventsProcessor.FireRoutedManipulationEvent(ref ret, mde, ref panningFeedback, evt, mode, this.manipulationProcessor);
						}
					}

					if (panningFeedback != null)
						UpdatePanningFeedback(panningFeedback.Value);
					break;

				case ManipulationEventType.ManipulationInertiaStarting:
					ManipulationInertiaStartingEventArgs mise =
						args as ManipulationInertiaStartingEventArgs;
					foreach (IManipulationEvents evt in events)
					{
						ManipulationModes mode = this.provider.GetManipulationMode(evt, args.OriginalSource);
						// Only providers whose mode includes TranslateInertia receive inertia
						// starting.
						if ((mode & ManipulationModes.TranslateInertia) != 0)
						{
							ManipulationDelta cumulative;
							ManipulationDelta delta;
							ManipulationVelocities veloc;
							GetCallbackArgs(this.manipulationProcessor, mode, false,
								mise.Cumulative,
								mise.Delta,
								mise.Velocities,
								out cumulative,
								out delta,
								out veloc);

							// Each handler gets its own clones of the behaviors. A changed
							// behavior is copied back to the shared args only while the shared one
							// is still default, so the first handler to set it, at any bubbling
							// level, wins.
							ManipulationInertiaStartingEventArgs del = new ManipulationInertiaStartingEventArgs(cumulative,
										delta, mise.PointerDeviceType, veloc,
										mise.ExpansionBehavior.Clone(), mise.RotationBehavior.Clone(), mise.TranslationBehavior.Clone());
							del.TargetControl = targetControl;
							del.OriginalSource = mise.OriginalSource;
							evt.OnManipulationInertiaStarting(del);
							if (mise.ExpansionBehavior.IsDefault && !del.ExpansionBehavior.IsDefault)
								mise.ExpansionBehavior = del.ExpansionBehavior;
							if (mise.RotationBehavior.IsDefault && !del.RotationBehavior.IsDefault)
								mise.RotationBehavior = del.RotationBehavior;
							if (mise.TranslationBehavior.IsDefault && !del.TranslationBehavior.IsDefault)
								mise.TranslationBehavior = del.TranslationBehavior;

							ret |= del.Handled;
						}
					}
					break;

				case ManipulationEventType.ManipulationStarted:
					ManipulationStartedEventArgs mse = args as ManipulationStartedEventArgs;
					foreach (IManipulationEvents evt in events)
					{
						ManipulationModes mode = this.provider.GetManipulationMode(evt, args.OriginalSource);
						if (mode != ManipulationModes.None)
						{
							ManipulationStartedEventArgs del = new ManipulationStartedEventArgs(mse.PointerCount, mse.Cumulative, targetControl.PointToClient(mse.Position), mse.PointerDeviceType);
							del.TargetControl = targetControl;
							del.OriginalSource = mse.OriginalSource;
							evt.OnManipulationStarted(del);
							// A handler that completes the manipulation stops it in the processor
							// and stops the bubbling.
							if (del.IsComplete)
							{
								this.manipulationProcessor.Complete(true);
								ret = true;
							}
							ret |= del.Handled;
						}
					}
					break;

				case ManipulationEventType.ManipulationStarting:
					ManipulationStartingEventArgs mstge =
						args as ManipulationStartingEventArgs;
					// The modes of all handlers are ORed into the shared args, starting from
					// whatever earlier levels left there.
					ManipulationModes e = mstge.Mode;
					foreach (IManipulationEvents evt in events)
					{
						// The provider's own mode is read here, because stored modes are written
						// only below.
						if (evt.GetManipulationMode(args.OriginalSource) != ManipulationModes.None)
						{
							Point position = targetControl.PointToClient(mstge.Position);
							ManipulationStartingEventArgs del = new ManipulationStartingEventArgs(evt.GetManipulationMode(args.OriginalSource), mstge.Pivot, position, mstge.PointerDeviceType);
							del.TargetControl = targetControl;
							del.OriginalSource = mstge.OriginalSource;
							evt.OnManipulationStarting(del);
							// The first pivot supplied wins; it is converted from the target's
							// client coordinates to screen coordinates before being shared.
							if (mstge.Pivot == null && del.Pivot != null)
							{
								ManipulationPivot pivot = new ManipulationPivot();
								pivot.Center = targetControl.PointToScreen(del.Pivot.Center);
								pivot.Radius = del.Pivot.Radius;
								mstge.Pivot = pivot;
							}
							// The mode the handler settles on is stored for this provider and
							// returned by GetManipulationMode for the rest of the sequence.
							this.provider.SetManipulationMode(evt, del.Mode);
							ret |= del.Handled;
							e |= del.Mode;
						}
					}
					mstge.Mode = e;
					break;
			}
			// Unhandled events bubble: args.TargetControl now names this level, so the next call
			// searches from its parent.
			if (!ret)
				FireRoutedEventCore(eventType, args);
		}

		private static bool HasFlag(ManipulationModes settings, ManipulationModes targetFlag)
		{
			return (settings & targetFlag) != 0;
		}

		/// <summary>
		/// Delivers one delta to one provider, with components filtered by its mode, and the
		/// handler starts from the incoming Handled value. Completing from the handler stops the
		/// processor and marks the event handled; otherwise a requested panning feedback offset is
		/// passed back.
		/// </summary>
		private static void FireRoutedManipulationEvent(ref bool ret,
			ManipulationDeltaEventArgs mde,
			ref Nullable<Point> panningFeedback,
			IManipulationEvents evt,
			ManipulationModes mode,
			ManipulationProcessor manipulationProcessor)
		{
			if (mode == ManipulationModes.None)
				return;

			ManipulationDelta cumulative;
			ManipulationDelta delta;
			ManipulationVelocities veloc;
			GetCallbackArgs(manipulationProcessor,
				mode, mde.IsInertia,
				mde.Cumulative,
				mde.Delta,
				mde.Velocities,
				out cumulative,
				out delta,
				out veloc);

			ManipulationDeltaEventArgs del = new ManipulationDeltaEventArgs(cumulative,
						delta, mde.IsInertia,
						mde.TargetControl.PointToClient(mde.Position),
						mde.PointerDeviceType, veloc);
			del.OriginalSource = mde.OriginalSource;
			del.TargetControl = mde.TargetControl;
			del.Handled = mde.Handled;
			evt.OnManipulationDelta(del);
			if (del.IsComplete)
			{
				manipulationProcessor.Complete(true);
				ret = true;
			}
			else if (del.PanningFeedback != null)
				panningFeedback = del.PanningFeedback.Value;

			ret |= del.Handled;
		}

		/// <summary>
		/// Copies from the processor's values only the components the mode allows, leaves the
		/// others at zero, and builds matching velocities; during inertia a component also needs
		/// its inertia flag. With TranslateRailsX set and X locked, Y is dropped, and the reverse
		/// for Y. Example: TranslateX, TranslateY and TranslateRailsX with X locked turn delta
		/// (5,3) into (5,0) with Y speed 0.
		/// </summary>
		private static void GetCallbackArgs(
		  ManipulationProcessor manipulationProcessor,
		  ManipulationModes mode,
		  bool isInertia,
		  ManipulationDelta cumulative,
		  ManipulationDelta delta,
		  ManipulationVelocities veloc,
		  out ManipulationDelta resultCumulative,
		  out ManipulationDelta resultDelta,
		  out ManipulationVelocities resultVeloc)
		{
			resultCumulative = new ManipulationDelta();
			resultDelta = new ManipulationDelta();

			double resultSpeedX = 0;
			double resultSpeedY = 0;
			double resultSpeedA = 0;
			double resultSpeedE = 0;

			bool isTranslateXRail = HasFlag(mode, ManipulationModes.TranslateRailsX) &&
				manipulationProcessor.TranslateXLocked;
			bool isTranslateYRail = HasFlag(mode, ManipulationModes.TranslateRailsY) &&
				manipulationProcessor.TranslateYLocked;

			// Translate X
			if (HasFlag(mode, ManipulationModes.TranslateX) && !isTranslateYRail)
			{
				// The value should always be sent in inertia called in preceding events,
				// so only in ManipulationStart or ManipulationDelta events follow the mode setting.
				if (!isInertia || HasFlag(mode, ManipulationModes.TranslateInertia))
				{
					resultCumulative.Translation.X = cumulative.Translation.X;
					resultDelta.Translation.X = delta.Translation.X;
					resultSpeedX = veloc.Linear.X;
				}
			}

			// Translate Y
			if (HasFlag(mode, ManipulationModes.TranslateY) && !isTranslateXRail)
			{
				// The value should always be sent in inertia called in preceding events,
				// so only in ManipulationStart or ManipulationDelta events follow the mode setting.
				if (!isInertia || HasFlag(mode, ManipulationModes.TranslateInertia))
				{
					resultCumulative.Translation.Y = cumulative.Translation.Y;
					resultDelta.Translation.Y = delta.Translation.Y;
					resultSpeedY = veloc.Linear.Y;
				}
			}

			// scale
			// The value should always be sent in inertia called in preceding events,
			// so only in ManipulationStart or ManipulationDelta events follow the mode setting.
			if (HasFlag(mode, ManipulationModes.Scale) && (!isInertia || HasFlag(mode, ManipulationModes.ScaleInertia)))
			{
				resultCumulative.Scale = cumulative.Scale;
				resultCumulative.Expansion = cumulative.Expansion;
				resultDelta.Scale = delta.Scale;
				resultDelta.Expansion = delta.Expansion;
				resultSpeedE = veloc.Expansion;
			}
			else
			{
				// Without scaling allowed, cumulative scale still passes through, the delta scale
				// is 1 (no change), and expansion keeps the new ManipulationDelta's default.
				resultCumulative.Scale = cumulative.Scale;
				resultDelta.Scale = 1;
			}

			// rotation (degree)
			if (HasFlag(mode, ManipulationModes.Rotate))
			{
				// The value should always be sent in inertia called in preceding events,
				// so only in ManipulationStart or ManipulationDelta events follow the mode setting.
				if (!isInertia || HasFlag(mode, ManipulationModes.RotateInertia))
				{
					resultCumulative.Rotation = cumulative.Rotation;
					resultDelta.Rotation = delta.Rotation;
					resultSpeedA = veloc.Angular;
				}
			}

			// Velocities of disallowed components stay 0.
			resultVeloc = new ManipulationVelocities(resultSpeedX, resultSpeedY, resultSpeedA, resultSpeedE);
		}

		/// <summary>
		/// Fire Tapped events.
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="args"></param>
		public void FireRoutedEvent(TappedEventType eventType, TouchRoutedEventArgs args)
		{
			Control targetControl;
			List<ITapEvents> events;
			// The first delivery goes to the cached tap target, and each unhandled call bubbles
			// one registered ancestor higher. Each handler gets fresh args with the position in
			// that target's client coordinates, and any handler setting Handled stops the
			// bubbling.
			this.provider.GetParentTapProvider(args.TargetControl, out targetControl, out events);
			if (targetControl == null || events == null)
				return;
			args.OriginalSource = this.provider.OriginalSource;
			args.TargetControl = targetControl;

			bool ret = false;
			switch (eventType)
			{
				case TappedEventType.Tapped:
					TappedEventArgs te = args as TappedEventArgs;
					foreach (ITapEvents evt in events)
					{
						TappedEventArgs del = new TappedEventArgs(targetControl.PointToClient(te.Position), te.PointerDeviceType);
						del.TargetControl = targetControl;
						del.OriginalSource = args.OriginalSource;
						evt.OnTapped(del);
						ret |= del.Handled;
					}
					break;

				case TappedEventType.DoubleTapped:
					DoubleTappedEventArgs dte = args as DoubleTappedEventArgs;
					foreach (ITapEvents evt in events)
					{
						DoubleTappedEventArgs del = new DoubleTappedEventArgs(targetControl.PointToClient(dte.Position), dte.PointerDeviceType);
						del.TargetControl = targetControl;
						del.OriginalSource = args.OriginalSource;
						evt.OnDoubleTapped(del);
						ret |= del.Handled;
					}
					break;

				case TappedEventType.RightTapped:
					RightTappedEventArgs rte = args as RightTappedEventArgs;
					foreach (ITapEvents evt in events)
					{
						RightTappedEventArgs del = new RightTappedEventArgs(targetControl.PointToClient(rte.Position), rte.PointerDeviceType);
						del.TargetControl = targetControl;
						del.OriginalSource = args.OriginalSource;
						evt.OnRightTapped(del);
						ret |= del.Handled;
					}
					break;
			}
			if (!ret)
				FireRoutedEvent(eventType, args);
		}

		/// <summary>
		/// Fire pointer events
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="args"></param>
		public void FireRoutedEvent(PointerEventType eventType, TouchRoutedEventArgs args)
		{
			Control targetControl;
			Control originalSource = null;
			List<IPointerEvents> events;
			// Enter and leave route from the window named in the message and report that window's
			// control as the source; other pointer events use the sequence's cached target and
			// original source.
			if (eventType == PointerEventType.PointerEntered || eventType == PointerEventType.PointerExited)
			{
				System.IntPtr handle = (args as PointerEventArgs).M.HWnd;
				this.provider.GetParentPointerProvider(handle, args.TargetControl, out targetControl, out events);
				originalSource = Control.FromChildHandle(handle);
			}
			else
			{
				this.provider.GetParentPointerProvider(System.IntPtr.Zero, args.TargetControl, out targetControl, out events);
				originalSource = this.provider.OriginalSource;
			}

			if (targetControl == null || events == null)
				return;
			if (args is PointerEventArgs)
				(args as PointerEventArgs).PointerCount = this.toBeExecutedPointerMessages.Count;
			args.TargetControl = targetControl;
			args.OriginalSource = originalSource;

			// The same args object goes to every handler. Once one handler sets Handled, later
			// handlers see it and the event stops bubbling after this level.
			bool ret = false;
			switch (eventType)
			{
				case PointerEventType.PointerCanceled:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerCanceled(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerCaptureLost:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerCaptureLost(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerEntered:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerEntered(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerExited:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerExited(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerMoved:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerMoved(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerPressed:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerPressed(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.PointerReleased:
					{
						foreach (IPointerEvents evt in events)
						{
							evt.OnPointerReleased(args as PointerEventArgs);
							ret |= args.Handled;
						}
					}
					break;

				case PointerEventType.Holding:
					{
						foreach (IPointerEvents evt in events)
						{
							// Holding builds new args for each handler, with the position in the
							// target's client coordinates; only each handler's own Handled value
							// counts.
							HoldingEventArgs heai = args as HoldingEventArgs;
							HoldingEventArgs del = new HoldingEventArgs(heai.PointerDeviceType, targetControl.PointToClient(heai.Position), heai.HoldingState);
							del.TargetControl = heai.TargetControl;
							del.OriginalSource = heai.OriginalSource;
							evt.OnHolding(del);
							ret |= del.Handled;
						}
					}
					break;
			}
			// Unhandled events bubble to the next registered ancestor with pointer providers and
			// stop when none remains.
			if (!ret)
				FireRoutedEvent(eventType, args);
		}
		#endregion
	}
}
