namespace C1.Silverlight.Imaging {
	using System;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Provides data for a mouse drag: the distance moved since the drag started.
	/// </summary>
	/// <remarks>No part holds this class; it is written from its caller, C1ImageMagnifier.</remarks>
	public class MouseDragEventArgs : EventArgs {
		/// <summary>The horizontal distance moved since the drag started.</summary>
		public double TotalDeltaX { get; internal set; }

		/// <summary>The vertical distance moved since the drag started.</summary>
		public double TotalDeltaY { get; internal set; }
	}

	/// <summary>
	/// Turns the left button pressed and moved over one element into drag events, and hands on its wheel.
	/// </summary>
	/// <remarks>
	/// No part holds this class; it is written from its caller, C1ImageMagnifier, which moves the element while
	/// it is dragged: positions are taken in the element's parent, so that the element's own movement does not
	/// change the distance.
	/// </remarks>
	public class C1MouseHelper {
		private readonly UIElement _element;
		private bool _dragging;
		private Point _start;

		/// <summary>Follows the mouse over an element.</summary>
		public C1MouseHelper(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");
			_element = element;
			_element.MouseLeftButtonDown += OnMouseLeftButtonDown;
			_element.MouseMove += OnMouseMove;
			_element.MouseLeftButtonUp += OnMouseLeftButtonUp;
			_element.LostMouseCapture += (s, e) => _dragging = false;
			_element.MouseWheel += (s, e) => MouseWheel?.Invoke(this, e);
		}

		/// <summary>Raised when the left button is pressed over the element.</summary>
		public event EventHandler<MouseDragEventArgs> MouseDragStart;

		/// <summary>Raised for each move while the button is held.</summary>
		public event EventHandler<MouseDragEventArgs> MouseDragMove;

		/// <summary>Raised when the wheel turns over the element.</summary>
		public event EventHandler<MouseWheelEventArgs> MouseWheel;

		private Point Position(MouseEventArgs e) {
			return e.GetPosition(VisualTreeHelper.GetParent(_element) as UIElement);
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			_start = Position(e);
			_dragging = _element.CaptureMouse();
			if (_dragging)
				MouseDragStart?.Invoke(this, new MouseDragEventArgs());
		}

		private void OnMouseMove(object sender, MouseEventArgs e) {
			if (!_dragging)
				return;
			var position = Position(e);
			MouseDragMove?.Invoke(this, new MouseDragEventArgs { TotalDeltaX = position.X - _start.X, TotalDeltaY = position.Y - _start.Y });
		}

		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if (_dragging)
				_element.ReleaseMouseCapture();
			_dragging = false;
		}
	}
}
