/*
 * Implements a track bar input element: a dock panel holds a minus and a plus repeat button around
 * a slider panel, and the slider holds a thumb button. An integer Value is kept within
 * Minimum..Maximum. Keys, the mouse wheel, the buttons, slider clicks and thumb drags all change
 * it through the Value setter, and these user-driven paths also raise Scroll. Render does not
 * place the thumb directly; it turns Value into leading padding on the slider, lays the tree out
 * again, then draws the ticks. Styles come either from a custom style set (ApplyStyleSet) or from
 * a theme (ApplyTheme).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Framework;
using System.Drawing.Imaging;
using System.Security;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel
{
	internal class XInputTrackBar : XInputElement
	{
		#region embedded class: ThumbButtonElement

		/// <summary>
		/// Draggable thumb inside the slider. It keeps a back reference to the owning track bar and
		/// a flag that the slider sets while the mouse is pressed on the track, so that hover
		/// styling is suppressed in that case.
		/// </summary>
		internal class ThumbButtonElement : ButtonElement
		{
			private XInputTrackBar _trackBar;
			/// <summary>
			/// True between a left press and a left release on the slider panel; it changes only
			/// through SetSliderClicked.
			/// </summary>
			private bool _sliderClicked;

			internal ThumbButtonElement(XInputTrackBar trackBar)
			{
				_trackBar = trackBar;
			}

			// used only internally 
			internal void SetSliderClicked(bool value)
			{
				_sliderClicked = value;
			}

			// override that disables Hover effect if the slider is clicked
			public override void OnMouseEnterHover(EventArgs e)
			{
				// While the track is being pressed, the thumb can slide under the cursor, and
				// entering it then skips the base hover behaviour.
				if (!_sliderClicked)
				{
					base.OnMouseEnterHover(e);
				}
			}
		
			// focus the input panel when clicked 
			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Left)
				{
                    // Focus is requested before the pressed state is set; the result of the
                    // request is ignored here, whereas the slider's press only acts when focus is
                    // obtained.
                    _trackBar.FocusIfAvailable(true);
					IsPressed = true;
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left)
				{
					IsPressed = false;
				}
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				if (e.Button == MouseButtons.Left)
				{
                    // A drag changes the value only when the bar is not a tab stop or already has
                    // focus; the raw coordinates go to the slider, which maps them against its own
                    // bounds.
                    if (!_trackBar.TabStop || _trackBar.Focused)
					{
                        _trackBar.Slider.UpdateValue(e.X, e.Y);
					}
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				// Hot is set directly without calling the base handler.
				IsHot = true;
			}

			public override void OnMouseLeave(EventArgs e)
			{
                // While the bar has focus the thumb stays hot; OnGotFocus sets it and OnLostFocus
                // clears it.
                if (!_trackBar.Focused)
				{
					IsHot = false;
				}
			}
		}

		#endregion

		#region embedded class: SliderPanel

		/// <summary>
		/// Track the thumb sits on. It is hit-testable so that a click on the empty track arrives
		/// here and jumps the value to that point.
		/// </summary>
		internal class SliderPanel : RowPanel
		{
			private XInputTrackBar _trackBar;

			internal SliderPanel(XInputTrackBar trackBar)
			{
				_trackBar = trackBar;
				HitTestable = true;
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Left)
				{
					// For a tab-stop bar the jump happens only if focus could be taken. The thumb
					// is flagged so that it does not light up if the cursor is over it during the
					// press.
					if (!_trackBar.TabStop || _trackBar.FocusIfAvailable(true))
					{
						_trackBar.Thumb.SetSliderClicked(true);
						this.UpdateValue(e.X, e.Y);
					}
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
                    // The thumb flag is cleared before base handling, so hover works normally
                    // again after release.
                    _trackBar.Thumb.SetSliderClicked(false);
				}
				base.OnMouseUp(e);
			}

			// normal executables: propagate the hot state to the thumb (if unfocused)
			protected override void OnStateChanged(ElementFlags oldFlags)
			{
                // The XOR is true only when the Hot bit really changed. The change is copied to
                // the thumb only while the bar is unfocused, because focus already keeps the thumb
                // hot.
                if (IsHot ^ (((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot)
					&& !_trackBar.Focused
					)
				{
                    _trackBar.Thumb.IsHot = IsHot;
				}
			}

			// process ignoring of vertical orientation (i.e. we just laid out the thumb)
			protected override void LayoutChildren(Graphics g)
			{
                // The auto-size flag along the orientation axis is switched off only for the base
                // layout and restored afterwards. The cross-axis flag set in ApplyStyleSet is left
                // untouched.
                bool vert = _trackBar.Orientation == Orientation.Vertical;
				bool oldFlags;
				if (!vert) 
				{
					oldFlags = GetFlags(ElementFlags.AutoWidth);
					SetFlags(ElementFlags.AutoWidth, false);
				}
				else // mutually exclusive
				{
					oldFlags = GetFlags(ElementFlags.AutoHeight);
					SetFlags(ElementFlags.AutoHeight, false);
				}
				base.LayoutChildren(g);
				if (!vert)
				{
					SetFlags(ElementFlags.AutoWidth, oldFlags);
				}
				else
				{
					SetFlags(ElementFlags.AutoHeight, oldFlags);
				}
			}

			/// <summary>
			/// Maps a point inside the slider to a value along the thumb centre's travel, which is
			/// the slider length minus one thumb. For example, with the slider at X 0 and width
			/// 110, a thumb of width 10 (thSize 5) and x 60, ratio = 55/100 = 0.55; with a range of
			/// 0..20 this gives round(11.0) = 11. Nothing happens without a panel, when the panel
			/// is read-only, or when the point is outside the slider.
			/// </summary>
			internal void UpdateValue(int x, int y)
			{
				GaldaZoPanel panel = _trackBar.InputComponent.InputPanel;
				if (panel != null && !panel.ReadOnly)
				{
					Rectangle r = panel.GetBounds(this);
					if (r.Contains(x, y))
					{
						Rectangle th = panel.GetBounds(_trackBar.Thumb);
						double ratio;
						int thSize;
						if (_trackBar.Orientation == Orientation.Horizontal)
						{
							thSize = th.Width / 2;
							ratio = (double)(x - r.X - thSize) / (r.Width - thSize - thSize);
							// In right-to-left layout the ratio is mirrored, so the value grows
							// towards the left.
							if (this.RightToLeft)
							{
								ratio = 1 - ratio;
							}
						}
						else
						{
							thSize = th.Height / 2;
							ratio = (double)(y - r.Y - thSize) / (r.Height - thSize - thSize);
							ratio = 1 - ratio; // increasing from bottom to top
						}
						// Points within half a thumb of either end give a ratio outside 0..1, and
						// the result is clamped to the range below.
						int value = (int)Math.Round(ratio * (_trackBar.Maximum - _trackBar.Minimum));
						value += _trackBar.Minimum;
						if (value < _trackBar.Minimum)
						{
                            value = _trackBar.Minimum;
						}
						if (value > _trackBar.Maximum)
						{
                            value = _trackBar.Maximum;
						}
                        // Scroll is raised only when the value actually changes; Value itself
                        // raises ValueChanged.
                        if (_trackBar.Value != value)
						{
                            _trackBar.Value = value;
							// fire an event
                            _trackBar.InputTrackBar.RaiseScroll();
						}
					}
				}
			}
		}

		#endregion

		#region fields

		/// <summary>
		/// The dock panel is the element's own sized child; ElementWidth and ElementHeight read and
		/// write its size.
		/// </summary>
		private C1.Framework.DockPanel
			_dockPanel;

		/// <summary>
		/// Each Click steps the value by StepFrequency. Initialize gives both buttons a 500 delay
		/// and a 150 repeat interval.
		/// </summary>
		private InputRepeatButtonElement
			_minusButton, _plusButton;

		private SliderPanel
			_slider;

		private ThumbButtonElement
			_thumb;

		/// <summary>
		/// Default range is 0..10 with Value 0, keyboard and button step 1, and a tick every 5
		/// units.
		/// </summary>
		private int
			_minimum, _maximum = 10, _stepFrequency = 1, _tickFrequency = 5, 
			_value;

		#endregion

		#region construction
		internal XInputTrackBar(InputTrackBar inputTrackBar) : base(inputTrackBar)
		{}

		/// <summary>
		/// Builds the parts, wires the button clicks, puts the thumb inside the slider and adds the
		/// dock panel as a child. Recompose then docks the buttons and the slider for the current
		/// orientation. Styles and sizes are assigned later by ApplyStyleSet or ApplyTheme.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize ();

			_dockPanel = new DockPanel();

			_minusButton = new InputRepeatButtonElement();
			_minusButton.Click += new EventHandler(MinusButton_Click);
			_minusButton.Delay = 500;
			_minusButton.Interval = 150;
			_plusButton = new InputRepeatButtonElement();
			_plusButton.Click += new EventHandler(PlusButton_Click);
			_plusButton.Delay = 500;
			_plusButton.Interval = 150;
			_slider = new SliderPanel(this);
			_thumb = new ThumbButtonElement(this);

			Children.Add(_dockPanel);

			_slider.Children.Add(_thumb);

			Recompose();
		}

		#endregion

		#region properties

		// for validating
		internal ThumbButtonElement Thumb
		{
			get { return _thumb; }
		}

		// for validating
		internal SliderPanel Slider
		{
			get { return _slider; }
		}

		// return read-only state of InputPanel
		internal bool ReadOnly
		{
			get
			{
				// Without a panel the bar counts as writable. The keyboard, wheel and button step
				// methods all check this before changing Value.
				GaldaZoPanel panel = this.InputComponent.InputPanel;
				if (panel == null)
				{
					return false;
				}
				return panel.ReadOnly;
			}
		}

		// set or get orientation
		internal Orientation BarOrientation
		{
			get 
			{ 
				return this.Orientation; 
			}
			set
			{
				// Without a panel, while updates are suppressed, or outside design mode, only the
				// orientation flips. In design mode the alignments, element width and height, and
				// the overall size are also swapped, so a 200x30 horizontal bar becomes 30x200.
				if (this.Orientation != value)
				{
					GaldaZoPanel panel = this.InputComponent.InputPanel;
					if (panel == null || panel.UpdatingSuppressed || !panel.InDesignMode)
					{
						this.Orientation = value;
					}
					else // change orientation in design mode
					{
						// Every old value is read before any of them is written, so each swap uses
						// the values from before the change.
						CustomStyle cstyle = this.InputTrackBar.Style;
						// swap horizontal and vertical alignments
						InputContentAlignment align1 = cstyle.HorizontalAlign;
						InputContentAlignment align2 = cstyle.VerticalAlign;
						// swap width and height properties
						int thW = this.ElementWidth;
						int thH = this.ElementHeight;
						// swap sizes
						int w = this.Width;
						int h = this.Height;
						// swap all of them
						this.Orientation = value;
						cstyle.HorizontalAlign = align2;
						cstyle.VerticalAlign = align1;
						// After the swap, Recompose re-docks the parts and ReapplyTheme restyles
						// them for the new orientation.
						this.ElementWidth = thH;
						this.ElementHeight = thW;
						this.Width = h;
						this.Height = w;
					}
					Recompose();
					ReapplyTheme();
				}
			}
		}

		// colection elements delay
		internal int ButtonPressDelay
		{
			get 
			{ 
				return _plusButton.Delay; 
			}
			set
			{
				// Both buttons share one setting, and the getters read it back from the plus
				// button.
				_minusButton.Delay = value;
				_plusButton.Delay  = value;
			}
		}

		// collection buttons interval
		internal int ButtonPressInterval
		{
			get 
			{ 
				return _plusButton.Interval; 
			}
			set
			{
				_minusButton.Interval = value;
				_plusButton.Interval  = value;
			}
		}

		// Current value of the track bar. By default, 0; can be set in range Minimum..Maximum
		internal int Value
		{
			get { return _value; }
			set
			{
				// Out-of-range values are passed to the InputUtil constraint helpers, labelled
				// with the property name. On a change the element is marked dirty and ValueChanged
				// is raised. Scroll is left to the callers that stand for user action.
				if (_value != value)
				{
					if (value < _minimum)
					{
						InputUtil.ConstraintGE(value, _minimum, "InputTrackBar.Value");
					}
					if (value > _maximum)
					{
						InputUtil.ConstraintLE(value, _maximum, "InputTrackBar.Value");
					}
					_value = value;
					SetDirty();
					this.InputTrackBar.RaiseValueChanged();
				}
			}
		}

		// Minimal possible value
		internal int Minimum
		{
			get { return _minimum; }
			set
			{
				// Raising Minimum above Maximum pulls Maximum up with it. A Value below the new
				// Minimum is moved through the setter, so ValueChanged fires. For example, with
				// range 0..10 and Value 3, setting Minimum to 12 gives range 12..12 and Value 12.
				if (_minimum != value)
				{
					_minimum = value;
					if (_maximum < value)
					{
						_maximum = value;
					}
					if (_value < value)
					{
						this.Value = value;
					}
					else
					{
						SetDirty();
					}
				}
			}
		}

		// Maximal possible value
		internal int Maximum
		{
			get { return _maximum; }
			set
			{
				// Mirrors Minimum: a Minimum above the new Maximum is pulled down, and a larger
				// Value is lowered through the setter.
				if (_maximum != value)
				{
					_maximum = value;
					if (_minimum > value)
					{
						_minimum = value;
					}
					if (_value > value)
					{
						this.Value = value;
					}
					else
					{
						SetDirty();
					}
				}
			}
		}

		//  Step of the minus / plus buttons 
		internal int StepFrequency
		{
			get { return _stepFrequency; }
			set
			{
				if (_stepFrequency != value)
				{
					// Zero and negative values are sent to the constraint helper; the step methods
					// divide by this value. No repaint is requested because it does not affect
					// drawing.
					if (value <= 0)
					{
						InputUtil.ConstraintPositive("InputTrackBar.StepFrequency");
					}
					_stepFrequency = value;
				}
			}
		}

		// Definition, in which step a tick is displayed. Zero means no ticks displayed.
		internal int TickFrequency
		{
			get { return _tickFrequency; }
			set
			{
				if (_tickFrequency != value)
				{
					// Zero is accepted; Render draws no ticks when the frequency is zero or not
					// less than the range.
					if (value < 0)
					{
						InputUtil.ConstraintGE(value, 0, "InputTrackBar.TickFrequency");
					}
					_tickFrequency = value;
					SetDirty();
				}
			}
		}

		#endregion

		#region overrides		

		internal override int ElementWidth
		{
			get 
			{
				// -1 reports that the dock panel sizes itself; the setter writes the size straight
				// to the dock panel.
				if (_dockPanel.AutoWidth)
				{
					return -1;
				}
				else
				{
					return _dockPanel.Width;
				}
			}
			set 
			{
				_dockPanel.Width = value;
			}
		}

		internal override int ElementHeight
		{
			get 
			{
				if (_dockPanel.AutoHeight)
				{
					return -1;
				}
				else
				{
					return _dockPanel.Height;
				}
			}
			set 
			{
				_dockPanel.Height = value;
			}
		}

		internal override C1.Framework.Element ContentElement
		{
			get 
			{ 
				return _thumb; 
			}
		}

		internal override C1.Framework.Element ToolTippedElement
		{
			get 
			{ 
				return _slider; 
			}
		}

		// process "Dynamic" styles
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Fills a named dynamic style for the target element from the current input style and
			// returns true. Any name not handled here returns false.
			XStyleSet xss = (XStyleSet)ds.Owner;
			InputStyle ist = xss.InputStyle;

			switch (ds.Name)
			{
				case "TrackBarButton":
				{
					StyleColor sc;
					if (te.IsPressed)
					{
						sc = StyleColor.TrackBarGlyphPressed;
					}
					else if (te.IsHot)
					{
						sc = StyleColor.TrackBarGlyphHot;
					}
					else
					{
						sc = StyleColor.TrackBarGlyph;
					}
					// The disabled check comes last, so it overrides the pressed and hot colours.
					// The glyph is chosen by comparing the target with the minus button.
					if (!te.IsEnabled)
					{
						sc = StyleColor.TrackBarGlyphDisabled;
					}
					ds.BackImage = ist.GlyphSet.GetColored(
						te == _minusButton 
							? StyleGlyph.MinusButton 
							: StyleGlyph.PlusButton, 
						ist.ColorSet[sc], 
						ds.RightToLeft
						);
					return true;
				}
				case "TrackBarSliderHorizontal":
				{
					// The top and bottom borders use up all but one zoomed pixel of the slider
					// height, leaving a thin centred band for the brush. With h 10 and oey 1,
					// border = 4 and the bottom = 5, so the odd pixel goes below.
					int h = _slider.Height, oey = xss.Zoom(1);
					int border = (h - oey) >> 1;
					ds.Border = new Thickness(0, border, 0, h - border - oey);
					// process BackBrush
					StyleColor sc = _slider.IsEnabled 
						? StyleColor.TrackBarSlider
						: StyleColor.TrackBarSliderDisabled;
					ds.BackBrushProvider = ist.ColorSet.GetBrushProvider(sc);
					return true;
				}
				case "TrackBarSliderVertical":
				{
					int w = _slider.Width, oex = xss.Zoom(1);
					int border = (w - oex) >> 1;
					ds.Border = new Thickness(border, 0, w - border - oex, 0);
					// process BackBrush
					StyleColor sc = _slider.IsEnabled 
						? StyleColor.TrackBarSlider
						: StyleColor.TrackBarSliderDisabled;
					ds.BackBrushProvider = ist.ColorSet.GetBrushProvider(sc);
					return true;
				}
				case "TrackBarThumb":
				{
					// backImage
					StyleColor sc;
					// The thumb's enabled state is taken from the track bar itself, not from the
					// target element as in the button case.
					if (IsEnabled)
					{
						if (te.IsPressed)
						{
							sc = StyleColor.TrackBarGlyphPressed;
						}
						else if (te.IsHot)
						{
							sc = StyleColor.TrackBarGlyphHot;
						}
						else
						{
							sc = StyleColor.TrackBarGlyph;
						}
					}
					else
					{
						sc = StyleColor.TrackBarGlyphDisabled;
					}
					ds.BackBrushProvider = ist.ColorSet.GetBrushProvider(sc);
					return true;
				}
			}
			return false;
		}


		// prepare XInputTrackBar when the XInputPanel styles have changed
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Custom-style path. The buttons are sized from their glyph size, zoomed and then
			// inflated by their style. The thumb size comes from style constants, with width and
			// height swapped for vertical bars.
			UpdateHW();
			InputStyle ist = xss.InputStyle;
			CustomStyle cstyle = this.InputComponent.Style;
			// first, set internal elements
			_minusButton.Style = xss[XElementStyles.TrackBarButton];
			Size bss = xss.ZoomSize(ist.GlyphSet.GetSize(StyleGlyph.MinusButton));
			_minusButton.Size = _minusButton.Style.Inflate(bss);
			_plusButton.Style  = xss[XElementStyles.TrackBarButton];
			bss = xss.ZoomSize(ist.GlyphSet.GetSize(StyleGlyph.PlusButton));
			_plusButton.Size = _plusButton.Style.Inflate(bss);
			Size ts;
			if (this.Orientation == Orientation.Horizontal)
			{
				this.Style = cstyle.GetElementStyle(this, xss[XElementStyles.TrackBarHorizontal]);
				_dockPanel.Style = xss[XElementStyles.TrackBarDockHorizontal];
				// The slider style is cloned because Render writes the thumb offset into its
				// Padding. The cross-axis auto-size flag lets the slider size itself across the
				// bar.
				_slider.Style = xss[XElementStyles.TrackBarSliderHorizontal].Clone();
				_slider.SetFlags(ElementFlags.AutoHeight, true);
				ts = xss.ZoomSize(ist.ConstSet[StyleConst.TrackBarThumbWidth], ist.ConstSet[StyleConst.TrackBarThumbHeight]);
			}
			else
			{
				this.Style = cstyle.GetElementStyle(this, xss[XElementStyles.TrackBarVertical]);
				_dockPanel.Style = xss[XElementStyles.TrackBarDockVertical];
				_slider.Style = xss[XElementStyles.TrackBarSliderVertical].Clone();
				_slider.SetFlags(ElementFlags.AutoWidth, true);
				ts = xss.ZoomSize(ist.ConstSet[StyleConst.TrackBarThumbHeight], ist.ConstSet[StyleConst.TrackBarThumbWidth]);
			}
			_thumb.Style = xss[XElementStyles.TrackBarThumb];
			_thumb.Size = ts;
		}

		// prepare the input element to rendering. Processes Theme change / orientation change
		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			// Theme path. Button size comes from the minus button's background image and is reused
			// for the plus button. The slider's thickness and the thumb's size come from their
			// themed images.
			UpdateHW();
			CustomStyle cstyle = this.InputComponent.Style;
			InputTheme itheme = tss.Theme;
			// first, set internal elements
			Style ms = tss[TrackBarStyles.MinusButton];
			_minusButton.Style = ms;
			Size bss = ms.Inflate(tss.ZoomSize(_minusButton.Style.BackImage.Size));
			_minusButton.Size = bss;
			_plusButton.Style  = tss[TrackBarStyles.PlusButton];
			_plusButton.Size = bss;
			if (this.Orientation == Orientation.Horizontal)
			{
				this.Style = cstyle.CustomizeStyle(tss[TrackBarStyles.HorizontalBar]);
				_dockPanel.Style = tss[TrackBarStyles.HorizontalDockPanel];
				_slider.Style = tss[TrackBarStyles.HorizontalSlider].Clone();
				_slider.Height = tss.Zoom(_slider.Style.BackImage.Height);
				_thumb.Style = tss[TrackBarStyles.HorizontalThumb];
			}
			else
			{
				this.Style = cstyle.CustomizeStyle(tss[TrackBarStyles.VerticalBar]);
				_dockPanel.Style = tss[TrackBarStyles.VerticalDockPanel];
				_slider.Style = tss[TrackBarStyles.VerticalSlider].Clone();
				_slider.Width = tss.Zoom(_slider.Style.BackImage.Width);
				_thumb.Style = tss[TrackBarStyles.VerticalThumb];
			}
			_thumb.Size = tss.ZoomSize(_thumb.Style.BackImage.Size);
			UpdatePadding();
		}
		
		#endregion

		#region methods
		
		public override void Render(Graphics g, Rectangle r)
		{
			// The thumb is positioned through leading slider padding. Travel is the dock width
			// minus margins, both buttons and the thumb. For example, with a dock of 200, margins
			// of 10, buttons of 20 each and a thumb of 10, travel is 140, and Value 5 in 0..10
			// gives a shift of 70.
			GaldaZoPanel panel = this.InputComponent.InputPanel;
			if (panel == null)
			{
				return;
			}
			// calc padding 

			double count = _maximum - _minimum;
			double freectrl;
			int shift;
			Thickness thickness;
			if (this.Orientation == Orientation.Horizontal)
			{
				shift = _thumb.Width;
				freectrl = _dockPanel.Width 
					- _dockPanel.Style.Margins.Width 
					- _minusButton.Width
					- _plusButton.Width
					- shift;
				
				// Horizontally the offset grows with Value from the leading edge.
				shift = (int)((_value - _minimum) * freectrl / count);
				thickness = new Thickness(shift, 0, 0, 0);
			}
			else 
			{
				shift = _thumb.Height;
				freectrl = _dockPanel.Height 
					- _dockPanel.Style.Margins.Height 
					- _minusButton.Height
					- _plusButton.Height
					- shift;

				// Vertically it is measured from Maximum, so the largest value sits at the top.
				shift = (int)((_maximum - _value) * freectrl / count);
				thickness = new Thickness(0, shift, 0, 0);
			}
			// set the padding and relayout if needed
			if (_slider.Style != null && _slider.Style.Padding != thickness)
			{
				_slider.Style.Padding = thickness;
				this.SetDirty();
				// The padding changes only when it differs. The whole tree is then laid out again
				// from the root using this Graphics, so the thumb appears at its new place in this
				// same paint.
				Element root = this;
				while (root.Parent != null)
				{
					root = root.Parent;
				}
				root.Layout(g);
			}

			// render base
			base.Render (g, r);

			// render ticks
			if (_tickFrequency <= 0 || _tickFrequency >= count)
			{
				// No ticks when the frequency is zero or not less than the range. For range 10 and
				// frequency 5, ticks fall at 0, 5 and 10.
				return;
			}

			bool rtl = this.Rtl;
			Rectangle sr = panel.GetBounds(_slider);
			Rectangle thr = panel.GetBounds(_thumb);
			double i = 0;
			if (this.Orientation == Orientation.Horizontal)
			{
				// Ticks are placed along the thumb centre's travel, starting half a thumb in from
				// each end. ck below is pixels per value unit: with a slider 110 wide and a thumb
				// 10 wide over range 10, ck = 100 / 10 = 10.
				int thwidth = thr.Width / 2;
				int tY = (thr.Height / 2) + thr.Y;
				// main formula - height of a tick
				double ck = (sr.Width - thwidth - thwidth) / count;
				// In both styles, ticks are drawn only when their spacing is wider than one tick,
				// for example 5 * 10 = 50 px.
				if (this.CustomStyle)
				{
					InputStyle ist = this.InputStyle;
					int tkwidth = panel.Zoom(ist.ConstSet[StyleConst.TrackBarTickWidth]);
					int tkheight = panel.Zoom(ist.ConstSet[StyleConst.TrackBarTickHeight]);
					int tY0 = ((sr.Height - tkheight) / 2) + sr.Y;
					// render every tick
					if ((int)(_tickFrequency * ck) > tkwidth)
					{
						// The loop runs while i is not past count: with range 10 and frequency 5,
						// i takes 0, 5 and 10, then 15 ends it.
						while ((int)(count - i) >= 0)
						{
							int tX = thwidth + (int)(ck * i);
							// In right-to-left layout the offset is measured from the right edge;
							// the tick is then centred by half its width.
							tX = rtl ? sr.Right - tX : tX + sr.X;
							tX -= tkwidth >> 1;
							// A tick is skipped when either of its ends falls inside the thumb
							// along the thumb's centre line.
							if (!thr.Contains(tX, tY) && !thr.Contains(tX + tkwidth - 1, tY))
							{
								StyleColor btsc = _slider.IsEnabled 
									? StyleColor.TrackBarSliderTick
									: StyleColor.TrackBarSliderTickDisabled;
								g.FillRectangle(ist.ColorSet.GetBrush(btsc), tX, tY0, tkwidth, tkheight);
							}
							i += _tickFrequency;
						}
					}
				}
				else
				{
					// Theme path: the tick image's zoomed size replaces the style constants, with
					// the same spacing and overlap rules.
					Image tkimg = panel.ThemeStyleSet.Theme.SliderHorizontalTick;
					int tkwidth = panel.Zoom(tkimg.Width);
					int tkheight = panel.Zoom(tkimg.Height);
					int tY0 = ((sr.Height - tkheight) / 2) + sr.Y;
					// render every tick
					if ((int)(_tickFrequency * ck) > tkwidth)
					{
						while ((int)(count - i) >= 0)
						{
							int tX = thwidth + (int)(ck * i);
							tX = rtl ? sr.Right - tX : tX + sr.X;
							tX -= tkwidth >> 1;
							if (!thr.Contains(tX, tY)  && !thr.Contains(tX + tkwidth - 1, tY))
							{
								g.DrawImage(tkimg, tX, tY0, tkwidth, tkheight);
							}
							i += _tickFrequency;
						}
					}
				}
			}
			// if vertical
			else
			{
				// Vertical ticks run from the top with no right-to-left mirroring; tX is the
				// thumb's centre column, used for the overlap test.
				int thheight = thr.Height / 2;
				int tX = (thr.Width / 2) + thr.X;
				// main formula - height of a tick
				double ck = (sr.Height - thheight - thheight) / count;
				if (this.CustomStyle)
				{
					InputStyle ist = this.InputStyle;
					// The width and height constants are swapped so that a vertical tick is the
					// horizontal one turned on its side.
					int tkwidth = panel.Zoom(ist.ConstSet[StyleConst.TrackBarTickHeight]);
					int tkheight = panel.Zoom(ist.ConstSet[StyleConst.TrackBarTickWidth]);
					int tX0 = ((sr.Width - tkwidth) / 2) + sr.X;
					// render every tick
					if ((int)(_tickFrequency * ck) > tkheight)
					{
						while ((int)(count - i) >= 0)
						{
							int tY = thheight + (int)(ck * i);
							tY = sr.Y + tY;
							tY -= tkheight >> 1;
							if (!thr.Contains(tX, tY) && !thr.Contains(tX, tY + tkheight - 1))
							{
								StyleColor btsc = _slider.IsEnabled 
									? StyleColor.TrackBarSliderTick
									: StyleColor.TrackBarSliderTickDisabled;
								g.FillRectangle(ist.ColorSet.GetBrush(btsc), tX0, tY, tkwidth, tkheight);
							}
							i += _tickFrequency;
						}
					}
				}
				else
				{
					Image tkimg = panel.ThemeStyleSet.Theme.SliderVerticalTick;
					int tkwidth = panel.Zoom(tkimg.Width);
					int tkheight = panel.Zoom(tkimg.Height);
					int tX0 = ((sr.Width - tkwidth) / 2) + sr.X;
					// render every tick
					if ((int)(_tickFrequency * ck) > tkheight)
					{
						while ((int)(count - i) >= 0)
						{
							// In this theme case the overlap test uses only the tick's top row.
							int tY = sr.Y + thheight + (int)(i * ck) - (tkheight >> 1);
							if (!thr.Contains(tX, tY))
							{
								g.DrawImage(tkimg, tX0, tY, tkwidth, tkheight);
							}
							i += _tickFrequency;
						}
					}
				}
			}
		}
		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			// Colours come from the custom style set or from the theme, matching the path that
			// styled the bar.
			Color textColor, backColor;
			if (panel.CustomStyle)
			{
				InputStyle ist = panel.InputStyle;
				textColor = ist.ColorSet[StyleColor.Text];
				backColor = ist.BrushSet.GetBrushProvider(StyleBrush.Panel).GetBrushColor();
			}
			else
			{
				InputTheme.StyleSet StS = panel.ThemeStyleSet;
				textColor = StS[CoreStyles.OuterText].ForeColor;
				backColor = StS[CoreStyles.InputPanel].BackColor;
			}

			Rectangle r = panel.GetBounds(_dockPanel);
			// The focus frame is the dock panel's bounds grown by 2 pixels on each side;
			// OnLostFocus invalidates the same area so that the frame is erased.
			r.Inflate(2, 2);
			ControlPaint.DrawFocusRectangle(g, r, textColor, backColor);
		}

		public override bool IsInputKey(Keys keyData)
		{
			// These keys are claimed as input so that WinForms delivers them to OnKeyDown rather
			// than using them for navigation.
			switch (keyData) 
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			// The thumb is hot while the bar has focus. GotFocus is not raised while the host
			// panel reports a pending focus.
			_thumb.IsHot = true;
			base.OnGotFocus(e);
			GaldaZoPanel host = this.HostControl as GaldaZoPanel;
			if (host == null || !host.PendingFocus)
			{
				this.InputComponent.RaiseGotFocus();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			_thumb.IsHot = false;
			GaldaZoPanel panel = this.InputComponent.InputPanel;
			if (panel != null)
			{
				// Repaints the area covered by the focus frame so it disappears.
				Rectangle dr = panel.GetBounds(_dockPanel);
				dr.Inflate(2, 2);
				panel.Invalidate(dr);
			}
			this.InputComponent.RaiseLostFocus();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// User handlers run first; if they set Handled, no stepping happens. Down decreases
			// and Up increases, matching the vertical layout with Maximum at the top.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					case Keys.Left:
					case Keys.Down:
					{
						StepBackward();
						e.Handled = true;
					}
						break;
					case Keys.Right:
					case Keys.Up:
					{
						StepForward();
						e.Handled = true;
					}
						break;
					case Keys.PageDown:
					{
						BigStepBackward();
						e.Handled = true;
					}
						break;
					case Keys.PageUp:
					{
						BigStepForward();
						e.Handled = true;
					}
						break;
					case Keys.Home:
					{
						GoHome();
						e.Handled = true;
					}
						break;
					case Keys.End:
					{
						GoEnd();
						e.Handled = true;
					}
						break;
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
		}

		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			// The direction comes from the sign of Delta. Only Ctrl alone (an exact match on
			// ModifierKeys) makes a big step. The result is the step method's return value.
			if (e.Delta < 0)
			{
				// scroll down
				if (Control.ModifierKeys != Keys.Control)
				{
					// processed
					return StepBackward();
				}
				// handled by default
				return BigStepBackward();
			}
			else if (e.Delta > 0)
			{
				// scroll up
				if (Control.ModifierKeys != Keys.Control)
				{
					// processed
					return StepForward();
				}
				// handled by default
				return BigStepForward();
			}
			// A zero delta is not handled.
			return false;
		}
		
		#endregion

		#region helping functions

		internal InputTrackBar InputTrackBar
		{
			// The owning component is always cast to InputTrackBar.
			get { return (InputTrackBar)this.InputComponent; }
		}

		private void Recompose()
		{
			// Docking is rebuilt from scratch on each call. Vertically the plus button is docked
			// at the top, matching values that increase upwards in Render and UpdateValue.
			this._dockPanel.Children.Clear();
			if (this.Orientation == Orientation.Horizontal)
			{
				_dockPanel.AddChild(_minusButton, DockStyle.Left);
				_dockPanel.AddChild(_plusButton, DockStyle.Right);
				_dockPanel.AddChild(_slider, DockStyle.Fill);
			}
			else
			{
				_dockPanel.AddChild(_minusButton, DockStyle.Bottom);
				_dockPanel.AddChild(_plusButton, DockStyle.Top);
				_dockPanel.AddChild(_slider, DockStyle.Fill);
			}
		}

		private void PlusButton_Click(object sender, EventArgs e)
		{
			// A button click steps only for a non-tab-stop bar or when focus could be taken.
			if (!this.TabStop || this.FocusIfAvailable(false))
			{
				StepForward();
			}
		}

		private void MinusButton_Click(object sender, EventArgs e)
		{
			if (!this.TabStop || this.FocusIfAvailable(false))
			{
				StepBackward();
			}
		}

		// if the current value may be increased by _stepFrequency, it will, firing a corresponding event
		private bool StepForward() // returns false when the value may not be increased
		{
			bool result = false;
			if (!ReadOnly)
			{
				// Snaps up to the next grid point Minimum + k * step, clamped to Maximum. With
				// Minimum 0 and step 3, Value 4 becomes 6 and Value 6 becomes 9.
				int vl = (((_value - _minimum) / _stepFrequency) + 1) * _stepFrequency + _minimum;
				if (vl > _maximum)
				{
					vl = _maximum;
				}
				if (this.Value != vl)
				{
					this.Value = vl;
					// fire an event
					this.InputTrackBar.RaiseScroll();
				}
				// Returns true whenever the bar is not read-only, even at Maximum, so a wheel
				// event counts as handled there.
				result = true;
			}
			return result;
		}

		// if the current value may be decreased by _stepFrequency, it will, firing a corresponding event
		private bool StepBackward() // returns false when the value may not be decreased
		{
			bool result = false;
			if (!ReadOnly)
			{
				// c indexes the grid point at or below Value. Integer division truncates, and
				// Value is never below Minimum.
				int c = (_value - _minimum) / _stepFrequency;
				// When Value lies exactly on the grid, the step goes one point lower. With step 3,
				// Value 4 becomes 3 and Value 6 also becomes 3; at Minimum, c goes below Minimum
				// and nothing changes.
				if ((c * _stepFrequency) + _minimum == _value)
				{
					c--;
				}
				c = c * _stepFrequency + _minimum;
				// The result is never below Minimum unless Value is already at Minimum, which the
				// first check catches.
				if (c >= _minimum && this.Value != c)
				{
					this.Value = c;
					// fire an event
					this.InputTrackBar.RaiseScroll();
				}
				result = true;
			}
			return result;
		}

		// if the current value may be increased by 5 * _stepFrequency, it will, firing a corresponding event
		private bool BigStepForward() // returns false when the value may not be increased
		{
			bool result = false;
			if (!ReadOnly)
			{
				// Like StepForward but five grid points up: with step 3, Value 4 becomes (1 + 5) *
				// 3 = 18, clamped to Maximum.
				int vl = (((_value - _minimum) / _stepFrequency) + 5) * _stepFrequency + _minimum;
				if (vl > _maximum)
				{
					vl = _maximum;
				}
				if (this.Value != vl)
				{
					this.Value = vl;
					// fire an event
					this.InputTrackBar.RaiseScroll();
				}
				result = true;
			}
			return result;
		}

		// if the current vlaue may be decreased by 5 * _stepFrequency, it will, firing a corresponding event
		private bool BigStepBackward() // returns false when the value may not be decreased
		{
			bool result = false;
			if (!ReadOnly)
			{
				int c = (_value - _minimum) / _stepFrequency;
				if ((c * _stepFrequency) + _minimum == _value)
				{
					c--;
				}
				// The earlier decrement gives one step and these four more make five grid points
				// down. With Minimum 0 and step 3, Value 20 becomes 6 (18, 15, 12, 9, 6), clamped
				// to Minimum.
				c -= 4;
				c = c * _stepFrequency + _minimum;
				if (c < _minimum)
				{
					c = _minimum;
				}
				if (this.Value != c)
				{
					this.Value = c;
					// fire an event
					this.InputTrackBar.RaiseScroll();
				}
				result = true;
			}
			return result;
		}

		// if the current value may be decreased, it will, firing a corresponding event
		private void GoHome()
		{
			// Jumps to Minimum and raises Scroll only when the value changes; nothing is returned.
			if (!ReadOnly && this.Value != _minimum)
			{
				this.Value = _minimum;

				// fire an event
				this.InputTrackBar.RaiseScroll();
			}
		}

		// if the current value may be increased, it will, firing a corresponding event
		private void GoEnd()
		{
			// Jumps to Maximum and raises Scroll only when the value changes.
			if (!ReadOnly && this.Value != _maximum)
			{
				this.Value = _maximum;
				
				// fire an event
				this.InputTrackBar.RaiseScroll();
			}
		}

		#endregion
	}
}
