/*
 * Builds a scroll bar out of five child elements stacked along one axis: line-up button, page-up
 * track, thumb, page-down track and line-down button. Layout takes the system scroll bar
 * thickness, works out the five segment lengths from the value range and the current value, and
 * places the children end to end. Clicks on line and page buttons call back into the parent to
 * step Value, with optional animation through SetValue. Thumb drags turn mouse travel into a value
 * change using the document and track sizes saved by the last layout. Children without a Style are
 * painted by the parent with visual-style or classic rendering.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
	internal class ScrollBarElement : StackPanel
	{
		/// <summary>
		/// Values match the child indices set in the constructor, so OnScrollElementClick casts
		/// Children.IndexOf directly; None (-1) matches IndexOf's result for a child it cannot
		/// find.
		/// </summary>
		internal enum ScrollCommand
		{
			None = -1,
			LineUp,
			PageUp,
			Thumb,
			PageDown,
			LineDown,
		}

		public ScrollBarElement(Style style, bool horizontal)
			: base(style)
		{
			this.Orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
			_max = 100;
			// A negative step means none was set, and OnScrollElementClick derives the step from
			// the page size instead.
			_smallChange = _largeChange = -1;
			_proportionalThumb = true;

			Children.Add(new ScrollBarLineButton());
			Children.Add(new ScrollBarPageButton());
			Children.Add(new ScrollBarThumb());
			Children.Add(new ScrollBarPageButton());
			Children.Add(new ScrollBarLineButton());
			foreach (Element e in this.Children)
				e.SetFlags(Element.ElementFlags.Focusable, false);
		}

		public ScrollBarElement(Style style)
			: this(style, false)
		{
		}

		public ScrollBarElement(bool horizontal)
			: this(null, horizontal)
		{
		}

		public ScrollBarElement()
			: this(null, false)
		{
		}

		public int Minimum
		{
			get
			{
				return _min;
			}
			set
			{
				// Minimum can never exceed Maximum; Value is then pulled up into the new range,
				// which raises ValueChanged only if it actually moved.
				value = Math.Min(_max, value);
				if (value != _min)
				{
					_min = value;
					SetDirty();
					Invalidate();
					Value = Math.Max(Value, this.Minimum);
				}
			}
		}

		public int Maximum
		{
			get
			{
				return _max;
			}
			set
			{
				value = Math.Max(_min, value);
				if (value != _max)
				{
					_max = value;
					SetDirty();
					Invalidate();
					Value = Math.Min(Value, this.Maximum);
				}
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Clamps to the range, e.g. with range 0..100 setting 150 stores 100; repeated
				// assignment of the same value raises no event and no repaint.
				value = Math.Min(_max, Math.Max(_min, value));
				if (value != _value)
				{
					_value = value;
					SetDirty();
					Invalidate();
					this.OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public int SmallChange
		{
			get { return _smallChange; }
			set { _smallChange = value; }
		}

		public int LargeChange
		{
			get { return _largeChange; }
			set { _largeChange = value; }
		}

		public bool ProportionalThumb
		{
			get { return _proportionalThumb; }
			set
			{
				if (value != _proportionalThumb)
				{
					_proportionalThumb = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// These accessors rely on the fixed child order created in the constructor.
		/// </summary>
		public ScrollBarLineButton LineUpButton
		{
			get { return Children[0] as ScrollBarLineButton; }
		}

		public ScrollBarPageButton PageUpButton
		{
			get { return Children[1] as ScrollBarPageButton; }
		}

		public ScrollBarThumb Thumb
		{
			get { return Children[2] as ScrollBarThumb; }
		}

		public ScrollBarPageButton PageDownButton
		{
			get { return Children[3] as ScrollBarPageButton; }
		}

		public ScrollBarLineButton LineDownButton
		{
			get { return Children[4] as ScrollBarLineButton; }
		}

		/// <summary>
		/// A value of zero or less makes GetElementSizes use the system scroll bar thickness for
		/// the end buttons.
		/// </summary>
		public int ButtonSize
		{
			get { return _buttonSize; }
			set
			{
				if (_buttonSize != value)
				{
					_buttonSize = value;
					SetDirty();
				}
			}
		}

		public bool SmoothScrolling
		{
			get { return _smoothScrolling; }
			set { _smoothScrolling = value; }
		}

		public event EventHandler ValueChanged;
		protected void OnValueChanged(EventArgs e)
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, e);
		}

		public event EventHandler HotChanged;
		protected void OnHotChanged(EventArgs e)
		{
			if (this.HotChanged != null)
				this.HotChanged(this, e);
		}

		public override void Layout(Graphics g)
		{
			// Layout only runs after a property change has marked the element dirty.
			if (IsDirty)
			{
				bool horizontal = this.Orientation == Orientation.Horizontal;
				// The thickness comes from the system metric inflated by the render style;
				// children are then stacked inside ContentBounds, each starting where the previous
				// one ended.
				int sbSize = horizontal ? SystemInformation.HorizontalScrollBarHeight : SystemInformation.VerticalScrollBarWidth;
				Rectangle r = new Rectangle(0, 0, sbSize, sbSize);
				r = RenderStyle.Inflate(r);
				if (horizontal)
				{
					SetSize(100, r.Height);
					r = ContentBounds;
					int[] sizes = GetElementSizes(r.Width, sbSize);
					for (int i = 0; i < 5; ++i)
					{
						r.Width = sizes[i];
						Children[i].Bounds = r;
						r.X = r.Right;
					}
				}
				else
				{
					SetSize(r.Width, 100);
					r = ContentBounds;
					int[] sizes = GetElementSizes(r.Height, sbSize);
					for (int i = 0; i < 5; ++i)
					{
						r.Height = sizes[i];
						Children[i].Bounds = r;
						r.Y = r.Bottom;
					}
				}
				// Clearing the dirty flags makes later Layout calls no-ops until a setter calls
				// SetDirty again.
				foreach (Element ce in Children)
					ce.SetDirty(false);
				SetDirty(false);
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// XOR of the current and old Hot flags fires HotChanged only when the hot state
			// actually flipped.
			if (IsHot ^ (Element.ElementFlags.Hot == (oldFlags & Element.ElementFlags.Hot)))
				this.OnHotChanged(EventArgs.Empty);
		}

		internal void OnScrollElementClick(Element e)
		{
			// Page step is LargeChange if set, otherwise the bar length in pixels saved by
			// GetElementSizes; line step is SmallChange or a tenth of the page, at least 1, e.g. a
			// 200 px bar gives 200 and 20.
			int pageSize = _largeChange >= 0 ? _largeChange : _pageSize;
			int lineSize = _smallChange >= 0 ? _smallChange : Math.Max(1, pageSize / 10);
			_currentCommand = (ScrollCommand)Children.IndexOf(e);
			try
			{
				// The thumb (index 2) has no case here, so clicking it changes nothing.
				switch (_currentCommand)
				{
					case ScrollCommand.LineUp: SetValue(Value - lineSize); break;
					case ScrollCommand.PageUp: SetValue(Value - pageSize); break;
					case ScrollCommand.PageDown: SetValue(Value + pageSize); break;
					case ScrollCommand.LineDown: SetValue(Value + lineSize); break;
				}
			}
			finally
			{
				_currentCommand = ScrollCommand.None;
			}
		}

		const float N = 20f;
		/// <summary>
		/// With smooth scrolling, t advances in steps of 1/N and u = 1.5(2t² − 4t³/3) = 3t² − 2t³
		/// eases from 0 to 1 (t = 0.5 gives 0.5); each new intermediate value is assigned and the
		/// host is repainted at once through Update.
		/// </summary>
		internal void SetValue(int newValue)
		{
			if (this.SmoothScrolling)
			{
				int val = this.Value;
				int newVal = newValue;
				for (float t = 1f / N; t < 1f; t += 1f / N)
				{
					const float f = 1.5f;
					float u = f * (2 * t * t - (4f / 3f) * t * t * t);
					int v = (int)(val + (newVal - val) * u);
					if (v != Value)
					{
						Value = v;
						HostControl.Update();
					}
				}
			}
			// The final assignment reaches the exact target whether or not smoothing ran, and
			// Value clamps it to the range.
			Value = newValue;
		}

		internal void OnThumbDragBegin()
		{
			// The drag stores the screen position and value at press time; each move is computed
			// from these, so rounding does not build up over many moves.
			_ptDragStart = Control.MousePosition;
			_valueDragStart = this.Value;
		}

		internal void OnThumbDrag()
		{
			Point pt = Control.MousePosition;
			int delta = Orientation == Orientation.Horizontal ? pt.X - _ptDragStart.X : pt.Y - _ptDragStart.Y;
			_currentCommand = ScrollCommand.Thumb;
			try
			{
				// Pixels are scaled by _docSize/_trackSize from the last layout, e.g. track 166
				// and doc 300 turn a 10 px drag into 10*300/166 = 18.
				this.Value = _valueDragStart + (int)((float)(delta * _docSize) / (float)_trackSize);
			}
			finally
			{
				_currentCommand = ScrollCommand.None;
			}
		}

		internal void OnThumbDragEnd()
		{
			// do nothing
		}

		internal void DrawArrowButton(Graphics g, Rectangle r, ScrollBarLineButton e)
		{
			if (Application.RenderWithVisualStyles)
			{
				ScrollBarState state = GetScrollBarState(e);
				// ScrollBarState runs Normal=1 to Disabled=4, and each arrow direction has four
				// states in ScrollBarArrowButtonState starting at Up=1, Down=5, Left=9, Right=13;
				// e.g. a vertical hot line-down button gives 2-1+5 = 6, DownHot.
				int index = (int)state - 1;
				if (this.Orientation == Orientation.Horizontal)
				{
					index += e == LineUpButton ? 9 : 13;
				}
				else
				{
					index += e == LineUpButton ? 1 : 5;
				}
				ScrollBarRenderer.DrawArrowButton(g, r, (ScrollBarArrowButtonState)index);
			}
			else
			{
				ScrollButton button = this.Orientation == Orientation.Horizontal ?
				e == LineUpButton ? ScrollButton.Left : ScrollButton.Right :
				e == LineUpButton ? ScrollButton.Up : ScrollButton.Down;
				// Classic style: Pushed while pressed, normal (0) otherwise, and Inactive when
				// disabled.
				ControlPaint.DrawScrollButton(g, r, button, e.IsEnabled ? (e.IsPressed ? ButtonState.Pushed : 0) : ButtonState.Inactive);
			}

		}

		internal void DrawPageButton(Graphics g, Rectangle r, ScrollBarPageButton e)
		{
			if (Application.RenderWithVisualStyles)
			{
				ScrollBarState state = GetScrollBarState(e);
				if (this.Orientation == Orientation.Horizontal)
				{
					if (e == PageUpButton)
						ScrollBarRenderer.DrawLeftHorizontalTrack(g, r, state);
					else
						ScrollBarRenderer.DrawRightHorizontalTrack(g, r, state);
				}
				else
				{
					if (e == PageUpButton)
						ScrollBarRenderer.DrawUpperVerticalTrack(g, r, state);
					else
						ScrollBarRenderer.DrawLowerVerticalTrack(g, r, state);
				}
			}
			else
			{
				g.FillRectangle(e.IsPressed ? SystemBrushes.ControlDark : SystemBrushes.Control, r);
			}
		}

		internal void DrawThumb(Graphics g, Rectangle r, ScrollBarThumb e)
		{
			if (Application.RenderWithVisualStyles)
			{
				ScrollBarState state = GetScrollBarState(e);
				if (this.Orientation == Orientation.Horizontal)
				{
					// Thumbs of 4 px or less are not drawn, and the grip is added only above 9 px.
					if (r.Width > 4)
					{
						ScrollBarRenderer.DrawHorizontalThumb(g, r, state);
						if (r.Width > 9)
							ScrollBarRenderer.DrawHorizontalThumbGrip(g, r, state);
					}
				}
				else
				{
					if (r.Height > 4)
					{
						ScrollBarRenderer.DrawVerticalThumb(g, r, state);
						if (r.Height > 9)
							ScrollBarRenderer.DrawVerticalThumbGrip(g, r, state);
					}
				}
			}
			else
			{
				ControlPaint.DrawButton(g, r, ButtonState.Normal);
			}
		}

		private int[] GetElementSizes(int scrollBarSize, int buttonSize)
		{
			if (this.ButtonSize > 0)
				buttonSize = this.ButtonSize;
			// When the bar is shorter than two full buttons, each button gets half the length.
			if (scrollBarSize < 2 * buttonSize)
				buttonSize = scrollBarSize / 2;
			// The page size is the bar length in pixels, which also serves as the default
			// LargeChange.
			_pageSize = scrollBarSize;
			int thumbSize = buttonSize;
			if (!Enabled)
			{
				thumbSize = 0;
			}
			else if (_proportionalThumb)
			{
				// The thumb takes page/(range + page) of the track, e.g. length 200, buttons 17,
				// range 0..100: track 166, doc 300, thumb 110.
				_docSize = _max - _min + _pageSize;
				_trackSize = scrollBarSize - 2 * buttonSize;
				thumbSize = _pageSize * _trackSize / _docSize;
				// A thumb below half a button grows to that size, limited to the track; below 4 px
				// it is hidden.
				if (thumbSize < buttonSize / 2)
				{
					thumbSize = Math.Min(buttonSize / 2, _trackSize);
					if (thumbSize < 4)
						thumbSize = 0;
				}
			}
			else
			{
				// A fixed thumb uses its back image length along the axis, otherwise the button
				// size; the track excludes the thumb so dragging across the free space covers the
				// full range.
				_docSize = _max - _min;
				if (this.Thumb.Style != null)
				{
					Image img = this.Thumb.Style.BackImage;
					if (img != null)
						thumbSize = this.Orientation == Orientation.Horizontal ? img.Width : img.Height;
				}
				_trackSize = scrollBarSize - 2 * buttonSize - thumbSize;
			}
			int[] ret = new int[5];
			ret[0] = ret[4] = buttonSize;
			ret[2] = thumbSize;
			// The space left after buttons and thumb is split in proportion to the value, e.g. d =
			// 56 at value 50 of 0..100 gives 28 before and 28 after the thumb.
			int d = scrollBarSize - 2 * buttonSize - thumbSize;
			ret[1] = d * (_value - _min) / Math.Max(1, _max - _min);
			ret[3] = d - ret[1];
			int sum = 0;
			for (int i = 0; i < 5; ++i)
				sum += ret[i];
			ret[3] += scrollBarSize - sum;
			return ret;
		}

		private ScrollBarState GetScrollBarState(Element e)
		{
			// Pressed wins over hot, and hot over disabled.
			if (e.IsPressed)
				return ScrollBarState.Pressed;
			else if (e.IsHot)
				return ScrollBarState.Hot;
			else if (!e.IsEnabled)
				return ScrollBarState.Disabled;
			else
				return ScrollBarState.Normal;
		}

		public class ScrollBarLineButton : RepeatButtonElement
		{
			public ScrollBarLineButton()
			{
				// The line button repeats its click while held, at this interval.
				this.Interval = 50;
			}

			public override void Render(Graphics g, Rectangle r)
			{
				// Without a Style the parent draws the native scroll bar look; with one the base
				// element draws it.
				if (this.Style == null)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.DrawArrowButton(g, r, this);
				}
				else
				{
					base.Render(g, r);
				}
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				base.OnStateChanged(oldFlags);
				// Repaints so hot and pressed changes show at once.
				Invalidate();
			}

			protected override void OnClick()
			{
				ScrollBarElement p = Parent as ScrollBarElement;
				// The parent steps the value before the base click handling runs.
				p.OnScrollElementClick(this);
				base.OnClick();
			}
		}

		public class ScrollBarPageButton : RepeatButtonElement
		{
			public ScrollBarPageButton()
				: base()
			{
			}

			public override void Render(Graphics g, Rectangle r)
			{
				if (this.Style == null)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.DrawPageButton(g, r, this);
				}
				else
				{
					base.Render(g, r);
				}
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				base.OnStateChanged(oldFlags);
				Invalidate();
			}

			protected override void OnClick()
			{
				ScrollBarElement p = Parent as ScrollBarElement;
				p.OnScrollElementClick(this);
				base.OnClick();
			}
		}

		public class ScrollBarThumb : ImageElement
		{
			public ScrollBarThumb()
			{
				HitTestable = true;
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.OnThumbDragBegin();
				}
				base.OnMouseDown(e);
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.OnThumbDragEnd();
				}
				base.OnMouseUp(e);
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				// Button is tested as flags here, so the drag keeps going when other buttons are
				// held along with the left one.
				if ((e.Button & MouseButtons.Left) != 0)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.OnThumbDrag();
				}
				base.OnMouseMove(e);
			}

			public override void Render(Graphics g, Rectangle r)
			{
				if (this.Style == null)
				{
					ScrollBarElement p = Parent as ScrollBarElement;
					p.DrawThumb(g, r, this);
				}
				else
				{
					base.Render(g, r);
				}
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				base.OnStateChanged(oldFlags);
				Invalidate();
			}
		}

		int _min;
		int _max;
		int _value;
		int _smallChange;
		int _largeChange;
		/// <summary>
		/// Negative means use the system scroll bar thickness.
		/// </summary>
		int _buttonSize = -1;
		/// <summary>
		/// These three are written by GetElementSizes during layout; thumb dragging and default
		/// page steps read them.
		/// </summary>
		int _pageSize;
		int _trackSize;
		int _docSize;
		bool _proportionalThumb;
		bool _smoothScrolling;
		Point _ptDragStart;
		int _valueDragStart;
		ScrollCommand _currentCommand = ScrollCommand.None;
	}
}
