// Written for 595_C1WinTouchToolKit from its callers (TouchEventsProcessor, ControlBar, ManipulationProcessor,
// PinchZoomProcessor): the arguments of a pointer message, the pointers that are down, the recognition
// of taps in a touch sequence, and the processor that scrolls a focused control of a zoomed form into
// view.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>The arguments of a pointer message: its pointer, device and position on the screen.</summary>
	public class PointerEventArgs : TouchRoutedEventArgs
	{
		private readonly Message _m;
		private readonly uint _id;
		private readonly PointerDeviceType _deviceType;
		private readonly Point _position;

		internal PointerEventArgs(Message m)
		{
			_m = m;
			_id = (uint)User32.GetPointerID(m.WParam);
			User32.POINTER_INFO info;
			User32.GetPointerInfo(_id, out info);
			_deviceType = info.pointerType == User32.POINTER_INPUT_TYPE.PT_PEN ? PointerDeviceType.Pen
				: info.pointerType == User32.POINTER_INPUT_TYPE.PT_MOUSE ? PointerDeviceType.Mouse
				: PointerDeviceType.Touch;
			int lParam = m.LParam.ToInt32Unsafe();
			_position = User32.GetPointByDPI(Control.FromChildHandle(m.HWnd), new Point(User32.LoWord(lParam), User32.HiWord(lParam)));
		}

		/// <summary>The message the pointer event comes from.</summary>
		internal Message M
		{
			get { return _m; }
		}

		public uint ID
		{
			get { return _id; }
		}

		public PointerDeviceType DeviceType
		{
			get { return _deviceType; }
		}

		/// <summary>The position of the pointer in screen coordinates.</summary>
		public Point Position
		{
			get { return _position; }
		}

		/// <summary>The number of pointers down when the event is raised.</summary>
		public int PointerCount { get; internal set; }

		/// <summary>Set by a handler that wants the window's default processing of the message skipped.</summary>
		public bool HandledForDefWproc { get; set; }
	}

	/// <summary>The pointers that are down, by pointer id.</summary>
	internal class ActivePointerCollection
	{
		private readonly Dictionary<uint, PointerEventArgs> _pointers = new Dictionary<uint, PointerEventArgs>();

		/// <summary>The pointer with the id; null when it is not down.</summary>
		public PointerEventArgs this[uint id]
		{
			get
			{
				PointerEventArgs args;
				return _pointers.TryGetValue(id, out args) ? args : null;
			}
			set { _pointers[id] = value; }
		}

		public int Count
		{
			get { return _pointers.Count; }
		}

		public bool Remove(uint id)
		{
			return _pointers.Remove(id);
		}

		public void Clear()
		{
			_pointers.Clear();
		}
	}

	internal static class TouchHelper
	{
		/// <summary>The distance within which two touch points count as the same place.</summary>
		private const int Tolerance = 10;

		public static bool AreClose(Point a, Point b)
		{
			return Math.Abs(a.X - b.X) <= Tolerance && Math.Abs(a.Y - b.Y) <= Tolerance;
		}
	}

	/// <summary>
	/// Recognizes the taps of a touch sequence: one pointer down and up at the same place is a tap, a
	/// second tap soon after at the same place a double tap, and one held past the holding delay a
	/// right tap.
	/// </summary>
	internal class TapEventProcesser
	{
		/// <summary>The time a pointer is held before its release counts as a right tap (one second).</summary>
		private const long HoldingDelayTicks = 10000000L;

		private readonly TouchEventsProcessor _processor;
		private int _downCount;
		private bool _multiple;
		private Point _downPosition;
		private long _downTime;
		private bool _isTap;
		private bool _isRightTap;
		private Point? _lastTapPosition;
		private long _lastTapTime;

		public TapEventProcesser(TouchEventsProcessor processor)
		{
			_processor = processor;
		}

		public void PointerDown(Point position)
		{
			if (_downCount == 0)
			{
				_downPosition = position;
				_downTime = DateTime.UtcNow.Ticks;
				_multiple = false;
			}
			else
			{
				_multiple = true;
			}
			_downCount++;
		}

		public void PreviewPointerUp(Point position, PointerDeviceType deviceType)
		{
			bool inPlace = _downCount == 1 && !_multiple && TouchHelper.AreClose(_downPosition, position);
			bool held = DateTime.UtcNow.Ticks - _downTime >= HoldingDelayTicks;
			_isTap = inPlace && !held;
			_isRightTap = inPlace && held;
		}

		public void PointerUp(Point position, PointerDeviceType deviceType)
		{
			if (_downCount > 0)
				_downCount--;
			if (_downCount != 0)
				return;
			long now = DateTime.UtcNow.Ticks;
			if (_isRightTap)
			{
				_processor.FireRoutedEvent(TappedEventType.RightTapped, new RightTappedEventArgs(position, deviceType));
				_lastTapPosition = null;
			}
			else if (_isTap)
			{
				if (_lastTapPosition.HasValue && TouchHelper.AreClose(_lastTapPosition.Value, position)
					&& now - _lastTapTime <= SystemInformation.DoubleClickTime * 10000L)
				{
					_processor.FireRoutedEvent(TappedEventType.DoubleTapped, new DoubleTappedEventArgs(position, deviceType));
					_lastTapPosition = null;
				}
				else
				{
					_processor.FireRoutedEvent(TappedEventType.Tapped, new TappedEventArgs(position, deviceType));
					_lastTapPosition = position;
					_lastTapTime = now;
				}
			}
			_isTap = _isRightTap = false;
		}

		public void PointerCancel()
		{
			_downCount = 0;
			_multiple = false;
			_isTap = _isRightTap = false;
			_lastTapPosition = null;
		}
	}

	/// <summary>
	/// Scrolls the zoom panel so that the control which takes the focus is seen whole inside the
	/// scroll panel, when AutoShowControl is on and a handler of ControlAutoShowing lets it.
	/// </summary>
	internal class ShowControlProcessor
	{
		private Control _scrollPanel;
		private ZoomPanel _zoomPanel;
		private AnimationHelper _animationHelper;

		public bool AutoShowControl { get; set; }

		public InnerPanelLayoutMode InnerPanelLayoutMode { get; set; }

		public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;

		public void Attach(Control scrollPanel, ZoomPanel zoomPanel, AnimationHelper animationHelper)
		{
			_scrollPanel = scrollPanel;
			_zoomPanel = zoomPanel;
			_animationHelper = animationHelper;
			Hook(zoomPanel);
		}

		public void Detach()
		{
			if (_zoomPanel != null)
				Unhook(_zoomPanel);
			_scrollPanel = null;
			_zoomPanel = null;
			_animationHelper = null;
		}

		private void Hook(Control control)
		{
			control.ControlAdded += OnControlAdded;
			control.ControlRemoved += OnControlRemoved;
			foreach (Control child in control.Controls)
			{
				child.GotFocus += OnGotFocus;
				Hook(child);
			}
		}

		private void Unhook(Control control)
		{
			control.ControlAdded -= OnControlAdded;
			control.ControlRemoved -= OnControlRemoved;
			foreach (Control child in control.Controls)
			{
				child.GotFocus -= OnGotFocus;
				Unhook(child);
			}
		}

		private void OnControlAdded(object sender, ControlEventArgs e)
		{
			e.Control.GotFocus += OnGotFocus;
			Hook(e.Control);
		}

		private void OnControlRemoved(object sender, ControlEventArgs e)
		{
			e.Control.GotFocus -= OnGotFocus;
			Unhook(e.Control);
		}

		private void OnGotFocus(object sender, EventArgs e)
		{
			Control control = sender as Control;
			if (AutoShowControl && control != null && _zoomPanel != null && _scrollPanel != null)
				ShowControl(control);
		}

		/// <summary>The bounds of a control under the zoom panel, in the zoom panel's coordinates.</summary>
		public Rectangle GetDisplayRectangle(Control control)
		{
			Rectangle bounds = new Rectangle(Point.Empty, control.Size);
			for (Control c = control; c != null && c != _zoomPanel; c = c.Parent)
			{
				bounds.Offset(c.Location);
				if (c.Parent != null && c.Parent != _zoomPanel)
				{
					Point origin = c.Parent.DisplayRectangle.Location;
					bounds.Offset(origin);
				}
			}
			return bounds;
		}

		private void ShowControl(Control control)
		{
			Rectangle display = GetDisplayRectangle(control);
			Point location = _zoomPanel.Location;
			Rectangle visible = new Rectangle(-location.X, -location.Y, _scrollPanel.ClientSize.Width, _scrollPanel.ClientSize.Height);
			if (visible.Contains(display))
				return;

			ControlAutoShowingEventArgs e = new ControlAutoShowingEventArgs();
			e.ShowingControl = control;
			e.ShowingReason = ShowingReason.Focused;
			if (ControlAutoShowing != null)
				ControlAutoShowing(this, e);
			if (e.Cancel)
				return;

			// the least scroll that brings the control in: its far edge first, then its near edge
			int x = -location.X, y = -location.Y;
			if (display.Right > visible.Right)
				x = display.Right - visible.Width;
			if (display.Left < x)
				x = display.Left;
			if (display.Bottom > visible.Bottom)
				y = display.Bottom - visible.Height;
			if (display.Top < y)
				y = display.Top;
			Point target = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(new Point(-x, -y), _zoomPanel.Size),
				_scrollPanel.ClientSize, InnerPanelLayoutMode);
			if (_animationHelper != null)
				_animationHelper.ScrollAnimation(_zoomPanel, target);
			else
				_zoomPanel.Location = target;
		}
	}

	/// <summary>Why a control of a zoomed form is scrolled into view.</summary>
	public enum ShowingReason
	{
		/// <summary>The control took the focus.</summary>
		Focused,
	}
}
