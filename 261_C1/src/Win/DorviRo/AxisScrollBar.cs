using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.XpThemes;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using C1.Win.DorviRoBase;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a scroll bar that binds with some axis which it was created for.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class AxisScrollBar : IRectangleMapProvider
	{
		#region IRectangleMapProvider
		/// <summary>
		/// Indexes 0 to 3 are enumerated; index -1 returns the whole bar.
		/// </summary>
		int IRectangleMapProvider.RectCount
		{
			get { return 4; }
		}
		Rectangle IRectangleMapProvider.GetRect(int i)
		{
			switch(i)
			{
				case -1: return _barRect;
				case 0: return _decButtonRect;
				case 1: return _incButtonRect;
				// Track segment below the thumb on a vertical bar, or left of it on a horizontal
				// bar. It is empty until a paint has placed the thumb.
				case 2:
					if(!_trackRect.IsEmpty && !_thumbRect.IsEmpty)
					{
						if(this.vertical)
							return new Rectangle(_thumbRect.Left, _thumbRect.Bottom, _thumbRect.Width, _trackRect.Bottom - _thumbRect.Bottom);
						else
							return new Rectangle(_trackRect.Left, _thumbRect.Y, _thumbRect.Left - _trackRect.Left, _thumbRect.Height);
					}
					break;
				// Track segment above the thumb on a vertical bar, or right of it on a horizontal
				// bar.
				case 3:
					if(!_trackRect.IsEmpty && !_thumbRect.IsEmpty)
					{
						if(this.vertical)
							return new Rectangle(_thumbRect.Left, _trackRect.Top, _thumbRect.Width, -_trackRect.Top + _thumbRect.Top);
						else
							return new Rectangle(_thumbRect.Right, _thumbRect.Y, _trackRect.Right - _thumbRect.Right, _thumbRect.Height);
					}
					break;
			}
			return Rectangle.Empty;
		}
		#endregion IRectangleMapProvider

		#region AxisScrollEventHandler
		private AxisScrollEventHandler _axisScroll;

		/// <summary>
		/// On a reversed axis the direction is swapped here and swapped again in SetValue(HitPart,
		/// bool). As a result, Scroll's Decrement types always lower Value and its Increment types
		/// always raise it.
		/// </summary>
		private HitPart AdjustForReversed(HitPart part)
		{
			if(this.Axis.Reversed())
			{
				switch(part)
				{
					case HitPart.SmallDecrement2: part = HitPart.SmallIncrement2; break;
					case HitPart.SmallIncrement2: part = HitPart.SmallDecrement2; break;
					case HitPart.LargeDecrement2: part = HitPart.LargeIncrement2; break;
					case HitPart.LargeIncrement2: part = HitPart.LargeDecrement2; break;
				}
			}
			return part;
		}

		/// <summary>
		/// Process the specified action.
		/// </summary>
		/// <param name="type">One of the <see cref="System.Windows.Forms.ScrollEventType"/> values representing the type of scroll event to send.</param>
		public void Scroll(ScrollEventType type)
		{
			switch( type )
			{
				case ScrollEventType.SmallDecrement: SetValue(AdjustForReversed(HitPart.SmallDecrement2));break;
				case ScrollEventType.SmallIncrement: SetValue(AdjustForReversed(HitPart.SmallIncrement2));break;
				case ScrollEventType.LargeDecrement: SetValue(AdjustForReversed(HitPart.LargeDecrement2), true);break;
				case ScrollEventType.LargeIncrement: SetValue(AdjustForReversed(HitPart.LargeIncrement2), true);break;
				// A step of -Value lands on 0, and 1 - Value lands on 1. For example, from 0.3 the
				// steps are -0.3 and 0.7.
				case ScrollEventType.First: Value = SetValue(-Value, HitPart.First2, true);break;
				case ScrollEventType.Last: Value = SetValue(1 - Value, HitPart.Last2, true);break;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="AxisScrollBar"/> object is scrolled
		/// </summary>
		public event AxisScrollEventHandler AxisScroll
		{
			add { _axisScroll += value; }
			remove { _axisScroll -= value; }
		}

		/// <summary>
		/// Returns the new Value; it does not assign it. Events are built only when an instance or
		/// chart-level AxisScroll listener exists. Otherwise the raw val + step is returned, and
		/// the Value setter does the clamping.
		/// </summary>
		private double SetValue(double step, HitPart act, bool setSmall)
		{
			double val = Value;
			if(this._axisScroll != null || 
				( this.Axis != null && Axis.GetChart() != null && Axis.GetChart().HasAxisScroll) )
			{
				if(double.IsNaN(step) || step != 0)
				{
					double newVal = val + ((double.IsNaN(step) ? 0 : step));
					if(newVal > 1) 
						newVal = 1f;
					if(newVal < 0) 
						newVal = 0;
					if(val != newVal)
					{
						ScrollEventType t = ScrollEventType.EndScroll;
						switch(act)
						{
							case HitPart.None2: t = ScrollEventType.ThumbPosition; break;
							case HitPart.SmallDecrement2: t = ScrollEventType.SmallDecrement; break;
							case HitPart.SmallIncrement2: t = ScrollEventType.SmallIncrement; break;
							case HitPart.LargeDecrement2: t = ScrollEventType.LargeDecrement; break;
							case HitPart.LargeIncrement2: t = ScrollEventType.LargeIncrement; break;
							case HitPart.Thumb: t = ScrollEventType.ThumbTrack; break;
							case HitPart.Last2: t = ScrollEventType.Last; break;
							case HitPart.First2: t = ScrollEventType.First; break;
						}
						if(t != ScrollEventType.EndScroll)
						{
							ScrollOrientation o = this.vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
							// The event carries the old value and the clamped proposed value. The
							// instance handler runs before the chart-level handler.
							AxisScrollEventArgs scrollEvent = new AxisScrollEventArgs(this.Axis.GetAxisId(), t, val, newVal, o);
							if(_axisScroll != null)
								_axisScroll(this, scrollEvent);
							if(Axis != null && Axis.GetChart() != null && Axis.GetChart().HasAxisScroll)
								Axis.GetChart()._axisScroll(scrollEvent);
							// Listeners may replace NewValue for every type except ThumbPosition.
							// Their result is clamped to [0, 1] again.
							if(t != ScrollEventType.ThumbPosition)
								newVal = scrollEvent.NewValue;
							if(newVal > 1) 
								newVal = 1f;
							if(newVal < 0) 
								newVal = 0;
							return newVal;
						}
					}
				}
			}
			return val + step;
		}
		#endregion AxisScrollEventHandler

		private bool _isFlat
		{
			get { return m_appearance == ScrollBarAppearanceEnum.Flat; }
		}

		#region the IsEmptyScales property
		bool m_emptyScales;

		/// <summary> 
		/// Gets or sets whether the collection of scaleMenuItems is to be serialized.
		/// </summary> 
		[Browsable(false), XmlAttribute()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool IsEmptyScales
		{
			// The getter reports whether the item list exists and is empty. The setter only
			// records the flag that stops defaults from being added when the list is first
			// created, so an emptied list survives reloading.
			get{return m_scaleMenuItems != null && m_scaleMenuItems.Count == 0;}
			set{this.m_emptyScales = value;}
		}

		#endregion

		#region private members
		int m_axisSize = 15;
		Rectangle _barRect = Rectangle.Empty;
		Rectangle _incButtonRect = Rectangle.Empty;
		Rectangle _decButtonRect = Rectangle.Empty;
		Rectangle _trackRect = Rectangle.Empty;
		Rectangle _thumbRect = Rectangle.Empty;
		Rectangle _scaleButtonRect = Rectangle.Empty;
		Point _mouseDownPoint = Point.Empty;
		StringAlignment _alignment = StringAlignment.Center;
		AxisScrollBarButtonFlags _buttons = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
		ButtonState _btnState = ButtonState.Normal;
		ButtonState _downBtnState = ButtonState.Pushed;
		ButtonState _hotBtnState = ButtonState.Checked;

		internal bool vertical;
		ScrollBarAppearanceEnum m_appearance;
		bool m_useXPVisualStyle;
		ButtonRole activeElement;
		ScrollKeyFlags _scrollKeys;
		HitPart activeButton;
		ContextMenu m_menu;
		string m_menuName = "";
		bool m_dpiEmulation = true;

		double _scale = 1.0;
		double _step = 0.1;
		double _value = 0;
		bool m_visible = false, m_anchored = false;

		internal AxisScrollBar()
		{
		}

		/// <summary>
		/// Marks the bar hidden so UpdateHandlers detaches the parent handlers. The Visible setting
		/// itself is lost.
		/// </summary>
		internal void ResetVisibilityHandlers()
		{
			if(this.m_visible)
			{
				this.m_visible = false;
				UpdateHandlers();
			}
		}

		DorviRo _parent;
		internal DorviRo Parent
		{
			get{return _parent;}
			set
			{
				if(value != _parent)
				{
					_parent = value;
					UpdateHandlers();
					this.UpdateXpStyle();
				}
			}
		}

		Axis2 _axis;
		internal Axis2 Axis
		{
			get{return _axis;}
			set
			{
				_axis = value;
				// Axis bounds are adopted only while the scroll range is unset (Min == Max).
				if(_axis != null && _min == _max)
				{
					_min = _axis.Min();
					_max = _axis.Max();
				}
			}
		}

		internal Timer scrollTimer;
		internal Timer Timer
		{
			get
			{
				if(scrollTimer == null)
				{
					scrollTimer = new Timer();
					scrollTimer.Interval = 200;
					scrollTimer.Tick += new EventHandler(scrollTimer_Tick);
				}
				return scrollTimer;
			}
		}

		private void scrollTimer_Tick(object sender, EventArgs e)
		{
			// Auto-repeat fires every 200 ms. It repeats the pressed action only while the left
			// button is down and the pointer stays over the part first pressed; otherwise the
			// timer stops.
			if(Control.MouseButtons == MouseButtons.Left && this.activeButton != HitPart.None2)
			{
				Point p = Control.MousePosition;
				p = this.Parent.PointToClient(p);

				HitPart hit = this.HitTest(p.X, p.Y);
				if(hit == this.activeButton)
				{
					this.SetValue(hit);
					return;
				}
			}
			this.Timer.Stop();
		}

		/// <summary>
		/// Executes the given scroll action.
		/// </summary>
		/// <param name="action">Action to execute.</param>
		/// <returns></returns>
		bool SetValue(HitPart action)
		{
			return this.SetValue(action, false);
		}
		
		/// <summary>
		/// Executes the given scroll action.
		/// </summary>
		/// <param name="action">Action to execute.</param>
		/// <param name="invertValue">A value idicating whether value should be inverted regarding theu invert flag.</param>
		/// <returns>True if value scrolled, False otherwise</returns>
		bool SetValue(HitPart action, bool invertValue)
		{
			double v = 0;
			switch(action)
			{
				// Buttons and ticks pass through here. On a vertical bar, the decrement button
				// sits at the bottom and the increment button at the top (see LayoutParts).
				case HitPart.SmallDecrement2:
					v = this.Axis.Reversed() ? this._step : -this._step;
					break;
				case HitPart.SmallIncrement2:
					v = this.Axis.Reversed() ? -this._step : this._step;
					break;
				case HitPart.LargeDecrement2:
				case HitPart.LargeIncrement2:
					// try to show maximal area
					double max = this._scale * 1 / (1 - this._scale);
					// On a vertical bar, the track above the thumb hit-tests as LargeDecrement2,
					// yet a larger Value moves the thumb up. Negating the step for mouse actions
					// makes a click above the thumb page upward. Scroll passes invertValue true,
					// so its directions are not flipped.
					if(vertical && !invertValue)max = -max;

					if(action == HitPart.LargeDecrement2)
						v = this.Axis.Reversed() ? max : -max;
					else
						v = this.Axis.Reversed() ? -max : max;
					break;
				default:
					return false;
			}
			this.Value = this.SetValue(v, action, invertValue);
			return true;
		}
		#endregion private members

		#region public properties
		/// <summary> 
		/// Gets or sets whether the scrollbar position remains fixed on the PlotArea boundary. 
		/// </summary> 
		[XmlAttribute()]
		[C1Description("Gets or sets whether the scrollbar position remains fixed on the PlotArea boundary.")]
		[DefaultValue(false)]
		public bool Anchored
		{
			get{return this.m_anchored;}
			set
			{
				if(this.m_anchored != value)
				{
					this.m_anchored = value;
					this.RequestRedraw();
				}
			}
		}

		/// <summary> 
		/// Gets or sets whether the scroll buttons should be visible. 
		/// </summary> 
		[XmlAttribute()]
		[DefaultValue(AxisScrollBarButtonFlags.ScaleAndScrollButtons)]
		[C1Description("Gets or sets buttons of the scroll bar.")]
		public AxisScrollBarButtonFlags Buttons
		{
			get{return this._buttons;}
			set
			{
				if(this._buttons != value)
				{
					this._buttons = value;
					this.RequestRedraw();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the size of the scroll bar.
		/// </summary> 
		[XmlAttribute()]
		[C1Description("Gets or sets the size of the scroll bar.")]
		[DefaultValue(15)]
		public int Size
		{
			get{return this.m_axisSize;}
			set
			{
				if(this.m_axisSize != value)
				{
					// Sizes outside 5..100 are ignored without error.
					if(value >=5 && value <= 100)
					{
						this.m_axisSize = value;
						this.LayoutParts(_barRect);
						this.RequestRedraw();
					}
				}
			}
		}

		/// <summary> 
		/// Gets or sets the appearance of the scroll bar.
		/// </summary> 
		[XmlAttribute()]
		[C1Description("Gets or sets the appearance of the scroll bar.")]
		[DefaultValue(ScrollBarAppearanceEnum.Normal)]
		public ScrollBarAppearanceEnum Appearance
		{
			get{return this.m_appearance;}
			set
			{
				if(value != this.m_appearance)
				{
					this.m_appearance = value;
					// The Flat bit is toggled in all three states together, so the equality tests
					// in PaintPart keep telling them apart.
					if(_isFlat)
					{
						_btnState |= ButtonState.Flat;
						_downBtnState |= ButtonState.Flat;
						_hotBtnState |= ButtonState.Flat;
					}
					else
					{
						_btnState &= ~(ButtonState.Flat);
						_downBtnState &= ~(ButtonState.Flat);
						_hotBtnState &= ~(ButtonState.Flat);
					}
					this.UpdateXpStyle();
					this.RequestRedraw();
				}
			}
		}

		private void UpdateXpStyle()
		{
			if(m_appearance == ScrollBarAppearanceEnum.XP && _parent != null && _parent.XpTheme != null && C1.Win.XpThemes.Utils.AreVisualStylesEnabled())
				this.m_useXPVisualStyle = true;
			else
				this.m_useXPVisualStyle = false;
		}

		/// <summary> 
		/// Gets or sets a value that represents the current relative position of the scroll box on the <see cref="AxisScrollBar"/>. 
		/// </summary> 
		/// <remarks>
		/// The Value property represents the minimum position of the scroll box in scroll box positional 
		/// units. This value is calculated by multiplying the current position of the scroll box by the 
		/// value of the Scale property, where the value must be between zero and one. To update the 
		/// scroll box position on the scroll bar when this property is changed, make sure your code 
		/// calls the Refresh method of the parent form. 
		/// 
		/// The following list of conditions applies to this property: 
		/// 
		/// -In setting this property, values less than 0 are converted to 0, and values 
		/// greater than 1 are converted to 1. 
		/// 
		/// </remarks> 
		[XmlAttribute()]
		[C1Description("Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.")]
		[DefaultValue(0d)]
		public double Value
		{
			get{return this._value;}
			set
			{
				// The change check runs on the raw value before clamping. Any assignment that
				// differs from the current Value reapplies the range, even when it clamps back to
				// the same number.
				if(value != this._value)
				{
					this._value = value;
					if(this._value < 0d)
						this._value = 0;
					else if(this._value > 1d)
						this._value = 1;
                    this.ApplyRange();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the scale of the scroll bar. 
		/// </summary> 
		/// <remarks>
		/// The Scale property represents the available area for scrolling in scroll box positional units. 
		/// To update the scroll bar's user interface when this property is changed, make sure your code 
		/// calls the Refresh method of the parent form.
		///
		/// The following list of conditions applies to this property: 
		/// 
		/// -Setting this property has no effect on controls already in existence. 
		/// -In setting this property, values less than zero (0) are converted to zero, 
		/// and values greater than one (1) are converted to one.
		/// </remarks> 
		[XmlAttribute()]
		[C1Description("Gets or sets the scale of the scroll bar.")]
		[DefaultValue(1d)]
		public double Scale
		{
			get{return this._scale;}
			set
			{
				if(this._scale != value)
				{
					// Scale is clamped to [0.001, 1]. Zero or negative input becomes 0.001, so
					// Scale never reaches 0 and the thumb size computation never gets a zero
					// Scale.
					this._scale = value;
					if(this._scale > 1)
						this._scale = 1;
					if(this._scale <= 0)
						this._scale = 0.001;
					this.ApplyRange();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the step of the scroll bar position changing. 
		/// </summary> 
		[XmlAttribute()]
		[C1Description("Gets or sets the step of the scroll bar position changing.")]
		[DefaultValue(0.1d)]
		public double Step
		{
			get{return this._step;}
			set
			{
				if(this._step != value)
				{
					this._step = value;
				}
			}
		}

		double _min, _max;

		/// <summary> 
		/// Gets or sets the minimum value of the scroll bar position.
		/// </summary>
		[C1Description("Gets or sets the minimum value of the scroll bar position.")]
		[DefaultValue(0d)]
		[XmlAttribute()]
		public double Min
		{
			get{return this._min;}
			set
			{
				if(this._min != value)
				{
					// Keeps Min below Max by shifting Max and preserving the width. With Min 0 and
					// Max 10, setting Min to 15 gives Max 25. If Min equalled Max before, they
					// stay equal, and RefreshScrollRange then falls back to the axis bounds.
					if(value >= _max)
						_max = value + (_max - _min);
					this._min = value;
					this.ApplyRange();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the maximum value of the scroll bar position.
		/// </summary>
		[C1Description("Gets or sets the maximum value of the scroll bar position.")]
		[DefaultValue(0d)]
		[XmlAttribute()]
		public double Max
		{
			get{return this._max;}
			set
			{
				if(this._max != value)
				{
					// Mirror of the Min setter. With Min 0 and Max 10, setting Max to -5 gives Min
					// -15.
					if(value <= _min)
						_min = value - (_max - _min);
					this._max = value;
					this.ApplyRange();
				}
			}
		}

		ContextMenu m_scaleMenu;

		/// <summary> 
		/// Gets or sets the name of the context menu to be assigned to the "scale" button. 
		/// </summary> 
		/// <remarks>For internal usage only.</remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue("")]
		public string ScaleMenuName
		{
			// Reports the site name of the current menu, not the stored name. The setter ignores
			// null and empty names, so it cannot clear a pending lookup.
			get
			{
				if(m_scaleMenu != null && this.m_scaleMenu.Site != null)
					return this.m_scaleMenu.Site.Name;
				else
					return "";
			}
			set
			{
				if(value != null && value.Length > 0)
					m_menuName = value;
			}
		}

		/// <summary>
		/// Gets or sets context menu that will be used while clicking on 'scale'-button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the custom context menu that will be shown when user clicks on scale button.")]
		[RefreshProperties(RefreshProperties.All)]
		public ContextMenu ScaleMenu
		{
			get
			{
				// The menu is resolved by name only once. The lookup tries, in order, a form field
				// named with a leading underscore, then a field with the plain name, then a
				// component of the parent's designer container. Failures are swallowed, and the
				// name is cleared in every case.
				if(this.m_scaleMenu == null && this.m_menuName.Length > 0)
				{
					try
					{
						Type type = this.Parent.ParentForm.GetType();
						FieldInfo fldi = type.GetField("_" + this.m_menuName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if(fldi == null)
							fldi = type.GetField(this.m_menuName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						// If a field is found but is not a ContextMenu, the container is not
						// searched.
						if(fldi != null)
						{
							ContextMenu m = fldi.GetValue(this.Parent.ParentForm) as ContextMenu;
							if(m != null)
								this.m_scaleMenu = m;
						}
						else
						{
							ContextMenu m = this.Parent.Site.Container.Components[this.m_menuName] as ContextMenu;
							if(m != null)
								this.m_scaleMenu = m;
						}
					}
					catch{}
					this.m_menuName = "";
				}
				return this.m_scaleMenu;
			}
			set
			{
				this.m_scaleMenu = value;
			}
		}

		ScaleMenuItemCollection m_scaleMenuItems;

		/// <summary> 
		/// Gets the collection of the scale menu items. 
		/// </summary> 
		[C1Description("Gets the collection of scale menu items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[DorviRoBase.d(typeof(AxisScrollBar.ScaleMenuItem))]
		public ScaleMenuItemCollection ScaleMenuItems
		{
			get
			{
				if(this.m_scaleMenuItems == null)
				{
					this.m_scaleMenuItems = new ScaleMenuItemCollection();
					// Defaults are added only once an axis is attached, and not when an empty list
					// was serialized.
					if(this.Axis != null && !this.m_emptyScales)
						this.m_scaleMenuItems.AddDefaults();
				}
				return this.m_scaleMenuItems;
			}
		}

		/// <summary>
		/// Not to be used. Used for serizlization purposes only.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleMenuItems()
		{
			// Items are serialized only when they differ from the four defaults.
			return this.m_scaleMenuItems != null && !this.m_scaleMenuItems.IsDefault;
		}

		/// <summary> 
		/// Gets or sets the alignment of the scroll bar near the chart. 
		/// </summary> 
		[XmlAttribute()]
		[DefaultValue(StringAlignment.Center)]
		[C1Description("Gets or sets the alignment of scroll bar relative to the plot area.")]
		public StringAlignment Alignment
		{
			get{return this._alignment;}
			set
			{
				if(this._alignment != value)
				{
					this._alignment = value;
					this.RequestRedraw();
				}
			}
		}

		/// <summary> 
		/// Gets or sets the scroll bar visibility. 
		/// </summary> 
		[XmlAttribute()]
		[C1Description("Gets or sets the scroll bar visibility.")]
		[DefaultValue(false)]
		public bool Visible
		{
			get{return this.m_visible;}
			set
			{
				if(this.m_visible != value)
				{
					this.m_visible = value;
					UpdateHandlers();
					this.RequestRedraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the keys that scroll bar responds to.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Gets or sets the keys that scroll bar responds to.")]
		[DefaultValue(ScrollKeyFlags.None)]
		public ScrollKeyFlags ScrollKeys
		{
			get
			{
				return this._scrollKeys;
			}
			set
			{
				if(this._scrollKeys != value)
				{
					this._scrollKeys = value;
				}
			}
		}

		internal bool IsVisible
		{
			get
			{
				if(this.Axis != null) 
				{
					if(!this.Axis.GetChart()._chartarea.HasAxisChartGroup())
						return false;
					if(this.Axis.IsYAxis() && this.Axis.GetChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						return false;
					if(this.Axis.IsY2Axis() && this.Axis.GetChart().ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
						return false;
					return this.m_visible && Axis.IsCartesian(); 
				}
				else return this.m_visible;
			}
		}
		#endregion public properties

		#region internal methods
		internal void ApplyRange()
		{
			this.RefreshScrollRange(true);
		}

		internal void RefreshScrollRange(bool userChanged)
		{
			if(this.Axis != null && IsVisible)
			{
				// An unset range (Min == Max) falls back to the axis bounds, and so does a
				// logarithmic axis with a non-positive bound, where Math.Log is not finite.
				if(_min == _max || ( this.Axis.Logarithmic() && (_min <= 0d || _max <= 0d) ))
				{
					_min = this.Axis.Min();
					_max = this.Axis.Max();
				}

				double oMin, oMax;
				if(this.Axis.Logarithmic())
				{
					if(_max > 0d && _min > 0d)
					{
						// Same mapping done in log space. With Min 1, Max 1000, Scale 1/3 and
						// Value 0.5, the visible range is 10..100.
						double range = Math.Log(_max) - Math.Log(_min);
						double log = Math.Log(_min) + range * _value * (1 - _scale);
						oMin = Math.Exp(log);
						oMax = _value == 1 ? _max : Math.Exp(log + range * _scale);
					}
					else
					{
						oMin = _min;
						oMax = _max;
					}
				}
				else
				{
					// Linear mapping of Value and Scale onto the axis range. With Min 0, Max 100,
					// Scale 0.2 and Value 0.5, oMin is 100 * 0.5 * 0.8 = 40 and oMax is 60. At
					// Value 1, oMax takes Max exactly, so rounding cannot leave a gap at the end.
					oMin = _min + (_max - _min) * _value * (1 - _scale);
					oMax = _value == 1 ? _max : oMin + (_max - _min) * _scale;
				}

				// ApplyRange always takes the SetRange branch. Only direct callers passing false
				// use SetRangeSilently.
				if(userChanged)
					this.Axis.SetRange(oMin, oMax);
				else
					this.Axis.SetRangeSilently(oMin, oMax);
			}
		}

		/// <summary>
		/// Change axis min and max from the TransformEvent
		/// </summary>
		/// <param name="e"></param>
		internal void SyncWithTransform(TransformEventArgs e)
		{
			if(this.Axis == null || _min == _max)
				return;

			double start = 0, end = 0;

			if(this.Axis.IsXAxis())
			{
				start = e.MinX;
				end = e.MaxX;
			}
			else if(this.Axis.IsYAxis())
			{
				start = e.MinY;
				end = e.MaxY;
			}
			else if(this.Axis.IsY2Axis())
			{
				start = e.MinY2;
				end = e.MaxY2;
			}

			if(start < Min) start = Min;
			if(end > Max) end = Max;

			// Inverse of the mapping in RefreshScrollRange, done in log space on a logarithmic
			// axis. With Min 0, Max 100 and a linear transform to 40..60, Scale becomes 0.2 and
			// Value becomes 40 / (100 * 0.8) = 0.5.
			// Value is left alone when Scale is 1, because 1 - Scale would be zero.
			double gap = Max - Min;
			double offset = start - Min, width = end - start;
			if(this.Axis.Logarithmic() && Min > 0d && end > 0d)
			{
				gap = Math.Log(Max) - Math.Log(Min);
				offset = Math.Log(start) - Math.Log(Min);
				width = Math.Log(end) - Math.Log(start);
			}
			Scale = width / gap;
			if(Scale < 1)
				Value = offset / (gap * (1 - Scale));
		}

		#endregion internal methods

		/// <summary>
		/// Handlers are attached on each change to visible and detached on each change to hidden.
		/// Removal works with fresh delegates because delegates compare equal by target and method.
		/// No handlers are attached on web or in design mode.
		/// </summary>
		protected void UpdateHandlers()
		{
			if(_parent != null && !_parent.m_isWeb && !_parent.IsDesign)
			{
				if(this.m_visible)
				{
					_parent.MouseDown+=new MouseEventHandler(_onParentMouseDown);
					_parent.MouseUp+=new MouseEventHandler(_onParentMouseUp);
					_parent.MouseMove+=new MouseEventHandler(_onParentMouseMove);
					_parent.Click+=new EventHandler(_onParentClick);
					_parent.KeyDown += new KeyEventHandler(_onKeyDown);
				}
				else
				{
					_parent.MouseDown-=new MouseEventHandler(_onParentMouseDown);
					_parent.MouseUp-=new MouseEventHandler(_onParentMouseUp);
					_parent.MouseMove-=new MouseEventHandler(_onParentMouseMove);
					_parent.Click-=new EventHandler(_onParentClick);
					_parent.KeyDown -= new KeyEventHandler(_onKeyDown);
				}
			}
		}

		internal void RequestRedraw()
		{
			if(_parent != null)
			{
				_parent.Dirty = true;
				_parent.Invalidate();
			}
		}

		ContextMenu InternalScaleMenu
		{
			get
			{
				// A custom ScaleMenu takes precedence. Otherwise the built-in menu is rebuilt from
				// ScaleMenuItems on every access, so menu indexes match item indexes in
				// _onScaleMenuItemClick.
				if(this.ScaleMenu != null)
					return this.m_scaleMenu;
				if(this.m_menu == null)
					this.m_menu = new ContextMenu();
				this.m_menu.MenuItems.Clear();
				foreach(ScaleMenuItem smi in ScaleMenuItems)
				{
					MenuItem mi = this.m_menu.MenuItems.Add(smi.Text, new EventHandler(_onScaleMenuItemClick));
					// An item is disabled only when it would change neither Scale nor Value.
					if(smi.Scale <= 0 || smi.Scale > 1)
						if(smi.Value < 0 || smi.Value > 1)
							mi.Enabled = false;
				}
				return this.m_menu;
			}
		}
		#region drawing
		private void PaintDecrementButton(Graphics g, HitPart hot, MouseButtons buttons)
		{
			this.PaintPart(g, ButtonRole.ScaleRole, hot, buttons);
		}

		private void PaintIncrementButton(Graphics g, HitPart hot, MouseButtons buttons)
		{
			this.PaintPart(g, ButtonRole.FirstButton, hot, buttons);
		}

		private void PaintScaleButton(Graphics g, HitPart hot, MouseButtons buttons)
		{
			this.PaintPart(g, ButtonRole.SecondButton, hot, buttons);
		}

		private void PaintThumb(Graphics g, HitPart hot, MouseButtons buttons)
		{
			this.PaintPart(g, ButtonRole.ThumbRole, hot, buttons);
		}

		private void PaintPart(Graphics g, ButtonRole role, HitPart hot, MouseButtons buttons)
		{
			Rectangle partRect = Rectangle.Empty;
			ScrollButton button = ScrollButton.Down;
			switch(role)
			{
				case ButtonRole.ScaleRole: partRect = _decButtonRect; button = this.vertical ? ScrollButton.Down : ScrollButton.Left; break;
				case ButtonRole.FirstButton: partRect = _incButtonRect; button = this.vertical ? ScrollButton.Up : ScrollButton.Right; break;
				case ButtonRole.SecondButton: partRect = _scaleButtonRect; button = this.vertical ? ScrollButton.Right : ScrollButton.Down; break;
				case ButtonRole.ThumbRole: partRect = _thumbRect; break;
			}
			if(partRect.Width == 0 || partRect.Height == 0) return;
			ButtonState btnState = _btnState;
			// In the flat look, hovering, or any state of the thumb, shows the hot state.
			// Otherwise a left press shows the down state.
			if((int)hot == (int)role)
			{
				if((buttons == MouseButtons.None || role == ButtonRole.ThumbRole) && _isFlat)
					btnState = _hotBtnState;
				else if(buttons == MouseButtons.Left)
					btnState = _downBtnState;
			}
			
			// here we have ButtonState values. Check for Normal/Flat/XP purposes
			if(m_useXPVisualStyle)
			{
				if((int)hot == (int)role && buttons == MouseButtons.None)
					btnState = _hotBtnState;

				XPScrollBarState ui = XPScrollBarState.Normal;
				if(btnState == _downBtnState)
					ui = XPScrollBarState.Pressed;
				else if(btnState == _hotBtnState)
					ui = XPScrollBarState.Hot;

				if(role == ButtonRole.ThumbRole)
				{
					this.Parent.XpTheme.DrawScrollBox(g, partRect, vertical ? Orientation.Vertical : Orientation.Horizontal, ui);
					this.Parent.XpTheme.DrawScrollBoxGripper(g, partRect, vertical ? Orientation.Vertical : Orientation.Horizontal, ui);
					return;
				}

				switch(button)
				{
					case ScrollButton.Right : this.Parent.XpTheme.DrawScrollButton(g, partRect, Orientation.Horizontal, ui, true); break;
					case ScrollButton.Left : this.Parent.XpTheme.DrawScrollButton(g, partRect, Orientation.Horizontal, ui, false); break;
					case ScrollButton.Up : this.Parent.XpTheme.DrawScrollButton(g, partRect, Orientation.Vertical, ui, false); break;
					case ScrollButton.Down : this.Parent.XpTheme.DrawScrollButton(g, partRect, Orientation.Vertical, ui, true); break;
				}
				return;
			}
			
			if(role == ButtonRole.ThumbRole)
			{
				if(_thumbRect.Width <= 0 || _thumbRect.Height <= 0) return;

				if(_isFlat)
				{
					this.PaintButton(g, _thumbRect, btnState);
				}
				else
				{
					g.FillRectangle(SystemBrushes.Control, _thumbRect);
					this.PaintBorder3D(g, _thumbRect, Border3DStyle.Raised);
				}
			}
			else
				this.PaintScrollButton(g, partRect, button, btnState);
		}

		private void PaintBorder3D(Graphics g, Rectangle rect, Border3DStyle style)
		{
			// When the surface DPI differs from the screen DPI, the part is drawn into a bitmap at
			// its pixel size and then copied into rect on g. The same pattern is used in
			// PaintButton, PaintBorder and PaintScrollButton.
			if(this.m_dpiEmulation)
				ControlPaint.DrawBorder3D(g, rect, style);
			else
			{
				Bitmap tempBitmap = null;
				Graphics tempGraphics = null;
				try
				{
					tempBitmap = new Bitmap(rect.Width, rect.Height);
					Rectangle localRect = new Rectangle(0, 0, rect.Width, rect.Height);
					tempGraphics = Graphics.FromImage(tempBitmap);

					ControlPaint.DrawBorder3D(tempGraphics, localRect, style);
					g.DrawImage(tempBitmap, rect, localRect, GraphicsUnit.Pixel);

				}
				finally
				{
					if(tempGraphics != null) tempGraphics.Dispose();
					if(tempBitmap != null) tempBitmap.Dispose();
				}
			}
		}

		private void PaintButton(Graphics g, Rectangle rect, ButtonState state)
		{
			if(this.m_dpiEmulation)
				ControlPaint.DrawButton(g, rect, state);
			else
			{
				Bitmap tempBitmap = null;
				Graphics tempGraphics = null;
				try
				{
					tempBitmap = new Bitmap(rect.Width, rect.Height);
					Rectangle localRect = new Rectangle(0, 0, rect.Width, rect.Height);
					tempGraphics = Graphics.FromImage(tempBitmap);

					ControlPaint.DrawButton(tempGraphics, localRect, state);
					g.DrawImage(tempBitmap, rect, localRect, GraphicsUnit.Pixel);

				}
				finally
				{
					if(tempGraphics != null) tempGraphics.Dispose();
					if(tempBitmap != null) tempBitmap.Dispose();
				}
			}
		}

		private void PaintBorder(Graphics g, Rectangle rect, Color color, ButtonBorderStyle style)
		{
			if(this.m_dpiEmulation)
				ControlPaint.DrawBorder(g, rect, color, style);
			else
			{
				Bitmap tempBitmap = null;
				Graphics tempGraphics = null;
				try
				{
					tempBitmap = new Bitmap(rect.Width, rect.Height);
					Rectangle localRect = new Rectangle(0, 0, rect.Width, rect.Height);
					tempGraphics = Graphics.FromImage(tempBitmap);

					ControlPaint.DrawBorder(tempGraphics, localRect, color, style);
					g.DrawImage(tempBitmap, rect, localRect, GraphicsUnit.Pixel);

				}
				finally
				{
					if(tempGraphics != null) tempGraphics.Dispose();
					if(tempBitmap != null) tempBitmap.Dispose();
				}
			}
		}

		private void PaintScrollButton(Graphics g, Rectangle rect, ScrollButton button, ButtonState state)
		{
			if(this.m_dpiEmulation)
				ControlPaint.DrawScrollButton(g, rect, button, state);
			else
			{
				Bitmap tempBitmap = null;
				Graphics tempGraphics = null;
				try
				{
					tempBitmap = new Bitmap(rect.Width, rect.Height);
					Rectangle localRect = new Rectangle(0, 0, rect.Width, rect.Height);
					tempGraphics = Graphics.FromImage(tempBitmap);

					ControlPaint.DrawScrollButton(tempGraphics, localRect, button, state);
					g.DrawImage(tempBitmap, rect, localRect, GraphicsUnit.Pixel);

				}
				finally
				{
					if(tempGraphics != null) tempGraphics.Dispose();
					if(tempBitmap != null) tempBitmap.Dispose();
				}
			}
		}

		private bool HasButtons(AxisScrollBarButtonFlags flags)
		{
			// True when any bit of flags is set.
			return (_buttons & flags) > 0;
		}

		internal void LayoutParts(Rectangle bounds)
		{
			_barRect = bounds;
			if(this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
			{
				_scaleButtonRect.Width = m_axisSize;
				_scaleButtonRect.Height = m_axisSize;
			}
			else
			{
				_scaleButtonRect = Rectangle.Empty;
			}
			if(this.HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
			{
				_incButtonRect.Width = m_axisSize;
				_incButtonRect.Height = m_axisSize;
				_decButtonRect.Width = m_axisSize;
				_decButtonRect.Height = m_axisSize;
			}
			else
			{
				_decButtonRect = Rectangle.Empty;
				_incButtonRect = Rectangle.Empty;
			}

			// Vertical layout, top to bottom: scale button, increment button, track, decrement
			// button. Horizontal layout, left to right: scale button, decrement button, track,
			// increment button. Absent buttons are empty rectangles, so their zero sizes drop out
			// of the track arithmetic.
			if(vertical)
			{
				if(this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_scaleButtonRect.X = bounds.Left;
					_scaleButtonRect.Y = bounds.Top;
				}
				if(this.HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
				{
					_decButtonRect.X = bounds.Left;
					_decButtonRect.Y = bounds.Bottom - m_axisSize;
					_incButtonRect.X = bounds.Left;
					if(this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
						_incButtonRect.Y = _scaleButtonRect.Bottom;
					else
						_incButtonRect.Y = bounds.Top;
				}
				_trackRect.X = bounds.X;
				_trackRect.Width = m_axisSize;
				_trackRect.Y = bounds.Y + _decButtonRect.Height + _scaleButtonRect.Height;
				_trackRect.Height = bounds.Height - (_scaleButtonRect.Height + _decButtonRect.Height + _incButtonRect.Height);
			}
			else
			{
				if(this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_scaleButtonRect.X = bounds.Left;
					_scaleButtonRect.Y = bounds.Top;
				}
				if(this.HasButtons(_buttons & AxisScrollBarButtonFlags.ScrollButtons))
				{
					if(this.HasButtons(AxisScrollBarButtonFlags.ScaleButton))
						_decButtonRect.X = _scaleButtonRect.Right;
					else
						_decButtonRect.X = bounds.Left;
					_decButtonRect.Y = bounds.Top;
					_incButtonRect.X = bounds.Right - m_axisSize;
					_incButtonRect.Y = bounds.Top;
				}
				_trackRect.X = bounds.X + _decButtonRect.Width + _scaleButtonRect.Width;
				_trackRect.Width = bounds.Width - (_scaleButtonRect.Width + _decButtonRect.Width + _incButtonRect.Width);
				_trackRect.Y = bounds.Y;
				_trackRect.Height = m_axisSize;
			}
		}

		internal void PaintScrollBar(Graphics g)
		{
			if(this._barRect.Width <= 1 || this._barRect.Height <= 1) return;
			MouseButtons buttons = MouseButtons.None;
			HitPart hot = HitPart.None2;
			if(!this.Parent.m_isWeb)
			{
				Point p = Control.MousePosition;
				p = this.Parent.PointToClient(p);
				buttons = Control.MouseButtons;
				hot = this.HitTest(p.X, p.Y);
			}

			this.UpdateXpStyle();
			// this flags designates if the antialiased mode should be used for flat-control rendering.
			this.m_dpiEmulation = MatchesScreenDpi(g);
			if(!m_dpiEmulation)
				m_useXPVisualStyle = false;

			if(m_useXPVisualStyle)
				this.Parent.XpTheme.DrawScrollBackground(g, _trackRect, vertical ? Orientation.Vertical : Orientation.Horizontal, XPScrollBarState.Normal, true);
			else
			{
				if(_isFlat)
					g.FillRectangle(SystemBrushes.ControlDark, _trackRect);
				else
				{
					g.FillRectangle(SystemBrushes.ScrollBar, _trackRect);
					this.PaintBorder(g, _trackRect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				}
			}

			this.PaintScaleButton(g, hot, buttons);
			this.PaintDecrementButton(g, hot, buttons);
			this.PaintIncrementButton(g, hot, buttons);

			if(vertical)
			{
				_thumbRect.X = _trackRect.X;
				_thumbRect.Width = _trackRect.Width;
				// calc the height of bar
				double Gq = this._scale * _trackRect.Height;
				double Gr = this._scale;
				if(Gq < 10) { Gr = 10/Gq * _scale; Gq = 10; }
				_thumbRect.Height = (int) System.Math.Round(Gq);
				// On a non-reversed vertical axis the thumb starts at the bottom at Value 0 and
				// rises as Value grows. On a reversed axis it starts at the top.
				if(this.Axis.Reversed())
					_thumbRect.Y = _trackRect.Top + (int) System.Math.Round((1-Gr) * _value * _trackRect.Height);
				else
					_thumbRect.Y = _trackRect.Bottom - _thumbRect.Height - (int) System.Math.Round((1-Gr) * _value * _trackRect.Height);
			}
			else
			{
				double Gq = this._scale * _trackRect.Width;
				double Gr = this._scale;
				if(Gq < 10) { Gr = 10/Gq * _scale; Gq = 10; }
				_thumbRect.Width = (int) System.Math.Round(Gq);
				if(this.Axis.Reversed())
					_thumbRect.X = _trackRect.Right - (int) System.Math.Round((1-Gr) * _value * _trackRect.Width) - _thumbRect.Width;
				else
					_thumbRect.X = _trackRect.X + (int) System.Math.Round((1-Gr) * _value * _trackRect.Width);
				_thumbRect.Y = _trackRect.Y;
				_thumbRect.Height = _trackRect.Height;
			}

			this.PaintThumb(g, hot, buttons);
		}

		internal HitPart HitTest(int px, int py)
		{
			// Buttons are tested before the thumb, and the thumb before the track, so paging only
			// happens on track areas outside the thumb.
			if(_decButtonRect.Contains(px, py))
				return HitPart.SmallDecrement2;
			if(_incButtonRect.Contains(px, py))
				return HitPart.SmallIncrement2;
			if(_thumbRect.Contains(px, py))
				return HitPart.Thumb;
			if(_scaleButtonRect.Contains(px, py))
				return HitPart.ScaleButton;
			if(_trackRect.Contains(px, py))
			{
				if(this.vertical)
				{
					// Everything above the thumb's bottom pages down. The thumb itself is already
					// handled, so this is the part above the thumb.
					if(py < _thumbRect.Bottom)
						return HitPart.LargeDecrement2;
					return HitPart.LargeIncrement2;
				}
				else
				{
					if(px < _thumbRect.Left)
						return HitPart.LargeDecrement2;
					return HitPart.LargeIncrement2;
				}
			}
			return HitPart.None2;
		}

		private void HandleMouseMove(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.None)
			{
				if(this._isFlat || this.m_useXPVisualStyle)
				{
					HitPart type = this.HitTest(e.X, e.Y);
					ButtonRole role = ButtonRole.NoRole;
					// The cast and the comparisons in PaintPart assume HitPart values up to Thumb
					// equal the matching ButtonRole values.
					if(type <= HitPart.Thumb)
						role = (ButtonRole)type;
					
					// Hover highlighting applies only to the Flat and XP looks. Both the newly
					// hovered part and the previously hovered part are repainted.
					if(role != activeElement)
					{
						Graphics g = this.Parent.CreateGraphics();
						this.PaintPart(g, role, type, e.Button);
						this.PaintPart(g, activeElement, type, e.Button);
						g.Dispose();
						activeElement = role;
					}
				}
			}
			else if(!_mouseDownPoint.IsEmpty && e.Button == MouseButtons.Left)
			{
				// The pixel delta as a fraction of the track is divided by (1 - Scale), because
				// the thumb travels only over (1 - Scale) of the track. With a 200 px track and
				// Scale 0.5, a 20 px drag changes Value by 0.2, and the thumb moves 0.5 * 0.2 *
				// 200 = 20 px, staying under the pointer. Vertical uses down minus current, so
				// dragging up is positive.
				double val = vertical ? ((double)_mouseDownPoint.Y - e.Y) / _trackRect.Height : ((double)e.X - _mouseDownPoint.X) / _trackRect.Width;
				if(val != 0)
				{
					val = val * 1 / (1 - this._scale);
					double v = Axis.Reversed() ? -val : val;
					Value = SetValue(v, HitPart.Thumb, false);
                    // The anchor moves only after a nonzero delta has been applied, so each later
                    // move is measured from the last applied position.
                    _mouseDownPoint.X = e.X;
					_mouseDownPoint.Y = e.Y;
				}
			}
		}

		private bool _isParentChartUnbound()
		{
			if(this.Parent != null)
			{
				if(this.Parent.ChartGroups.Group0.ChartData.SeriesList.Count > 0 || 
						this.Parent.ChartGroups.Group1.ChartData.SeriesList.Count > 0)
				{
					return false;
				}
			}
			return true;
		}

		private void HandleMouseButton(MouseEventArgs e, bool up)
		{
			// The bar ignores mouse presses when neither chart group has series, and also when
			// there is no parent.
			if(this._isParentChartUnbound())
				return;
			HitPart hit = this.HitTest(e.X, e.Y);
			
			// A press on the thumb starts a drag anchored at the press point. Any release, or a
			// press elsewhere, ends the drag.
			if(up || hit != HitPart.Thumb)
				_mouseDownPoint = Point.Empty;
			else
				_mouseDownPoint = new Point(e.X, e.Y);

			Graphics g = Parent.CreateGraphics();
			if(up)
			{
				this.PaintScaleButton(g, hit, MouseButtons.None);
				this.PaintDecrementButton(g, hit, MouseButtons.None);
				this.PaintIncrementButton(g, hit, MouseButtons.None);
			}
			else
			{
				this.PaintScaleButton(g, hit, e.Button);
				this.PaintDecrementButton(g, hit, e.Button);
				this.PaintIncrementButton(g, hit, e.Button);
			}
			g.Dispose();

			if(!up && e.Button == MouseButtons.Left)
			{
				// Only recognized actions (buttons and track) start auto-repeat. A press on the
				// thumb or the scale button clears activeButton.
				if(this.SetValue(hit))
				{
					this.activeButton = hit;
					this.Timer.Start();
				}
				else
				{
					this.activeButton = HitPart.None2;
				}
			}
		}

		private void _onParentMouseDown(object sender, MouseEventArgs e)
		{
			if(!this.IsVisible) return;
			this.HandleMouseButton(e, false);
		}

		private void _onParentMouseUp(object sender, MouseEventArgs e)
		{
			if(!this.IsVisible) return;
			this.HandleMouseButton(e, true);
		}

		private void _onParentMouseMove(object sender, MouseEventArgs e)
		{
			if(!IsVisible) return;
			this.HandleMouseMove(e);
		}

		private void _onParentClick(object sender, EventArgs e)
		{
			Point pt = Control.MousePosition;
			pt = Parent.PointToClient(pt);
			if(this.HitTest(pt.X, pt.Y) == HitPart.ScaleButton)
			{
				ContextMenu menu = this.InternalScaleMenu;
				if(menu != null)
				{
					// The menu opens to the right of a vertical bar's scale button and below a
					// horizontal bar's scale button.
					if(vertical)
						pt = new Point(_scaleButtonRect.Right, _scaleButtonRect.Top);
					else
						pt = new Point(_scaleButtonRect.Left, _scaleButtonRect.Bottom);
					menu.Show(Parent, pt);
				}
			}
		}

		private void _onKeyDown(object sender, KeyEventArgs e)
		{
			// Only keys along the bar's orientation react, and only with ArrowKeys enabled. The
			// change goes straight through the Value setter, which clamps it, so no AxisScroll
			// event is raised.
			if((ScrollKeys & ScrollKeyFlags.ArrowKeys) > 0)
				switch(e.KeyCode)
				{
					case Keys.Up: if(!vertical) break; Value += this.Axis.Reversed() ? -_step : _step; e.Handled = true; break;
					case Keys.Down: if(!vertical) break; Value -= this.Axis.Reversed() ? -_step : _step; e.Handled = true; break;
					case Keys.Left: if(vertical) break; Value -= this.Axis.Reversed() ? -_step : _step; e.Handled = true; break;
					case Keys.Right: if(vertical) break; Value += this.Axis.Reversed() ? -_step : _step; e.Handled = true; break;
				}
		}

		private void _onScaleMenuItemClick(object sender, EventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if(m != null)
			{
				int index = this.m_menu.MenuItems.IndexOf(m);
				if(index >= 0 && index < this.m_scaleMenuItems.Count)
				{
					// Out-of-range fields are skipped individually. The default item Value of -1
					// leaves Value untouched, and the default Scale of 0 leaves Scale untouched.
					if(this.m_scaleMenuItems[index].Scale > 0 && this.m_scaleMenuItems[index].Scale <= 1)
						this.Scale = this.m_scaleMenuItems[index].Scale;
					if(this.m_scaleMenuItems[index].Value >= 0 && this.m_scaleMenuItems[index].Value <= 1)
						this.Value = this.m_scaleMenuItems[index].Value;
				}
			}
		}

		internal bool IsDefaultState()
		{
			// Must mirror ResetDefaults, so that a reset object reports the default state.
			return !this.m_visible && _alignment == StringAlignment.Center && _buttons == AxisScrollBarButtonFlags.ScaleAndScrollButtons &&
				_value == 0 && _scrollKeys == ScrollKeyFlags.None &&
				_max == 0f && _min == 0 && _scale == 1 && _step == 0.1 &&
				!m_anchored && this.m_axisSize == 15 && m_appearance == ScrollBarAppearanceEnum.Normal && !ShouldSerializeScaleMenuItems();
		}

		internal void ResetDefaults()
		{
			m_visible = false; _alignment = StringAlignment.Center; _buttons = AxisScrollBarButtonFlags.ScaleAndScrollButtons; _value = 0; _scrollKeys = ScrollKeyFlags.None;
			_max = 0; _min = 0; _scale = 1; _step = 0.1; m_axisSize = 15; m_appearance = ScrollBarAppearanceEnum.Normal; m_scaleMenuItems = null; m_emptyScales = false;
			m_anchored = false;
		}
		#endregion drawing

		#region DpiX & DpiY
		//Is used for OnPaint to design, when we need antialiased lines
		static int s_dx;
		static int s_dy;
		static bool s_dpiInited = false;
		/// <summary>
		/// Screen DPI is read once per process. If it could not be read (0), every surface counts
		/// as matching.
		/// </summary>
		static bool MatchesScreenDpi(Graphics g)
		{
			if(!s_dpiInited)
			{
				ReadScreenDpi();
				s_dpiInited = true;
			}

			if(s_dx == 0 || s_dy == 0)
				return true;
			return (g.DpiX == s_dx && g.DpiY == s_dy);
		}

		static void ReadScreenDpi()
		{
			Graphics g = null;
			try
			{
				g = Graphics.FromHwnd(System.IntPtr.Zero);
				IntPtr hdc = g.GetHdc();

				// These values are compared with Graphics.DpiX and Graphics.DpiY in
				// MatchesScreenDpi.
				s_dx = GetDeviceCaps(hdc, 88);
				s_dy = GetDeviceCaps(hdc, 90);

				g.ReleaseHdc(hdc);

			}
			catch{}
			finally
			{
				if(g != null)
					g.Dispose();
			}
		}

		static int ScreenDpiX
		{
			get
			{
				if(s_dx == 0)
					ReadScreenDpi();
				return s_dx;
			}
		}

		static int ScreenDpiY
		{
			get
			{
				if(s_dy == 0)
					ReadScreenDpi();
				return s_dy;
			}
		}

		const int _dot = 88;
		const int _dox = 90;

		[DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
		#endregion DpiX & DpiY

		#region enums
		private enum ButtonRole
		{
			NoRole = 0,
			FirstButton = 1,
			ScaleRole = 2,
			SecondButton = 3,
			ThumbRole = 4
		}
		#endregion

		#region public
		#region public ScaleMenuItem class
		/// <summary>
		/// Represents scale menu item of <see cref="AxisScrollBar"/> control.
		/// </summary> 
		public class ScaleMenuItem : ICloneable
		{
			#region ICloneable
			object ICloneable.Clone()
			{
				ScaleMenuItem item = new ScaleMenuItem();
				item.m_scale = this.m_scale;
				item.m_text = this.m_text;
				item.m_value = m_value;
				return item;
			}
			#endregion ICloneable

			/// <summary>
			/// Scale 0 and Value -1 mark the item as leaving that property unchanged when clicked.
			/// </summary>
			double m_scale = 0;
			double m_value = -1;
			string m_text = string.Empty;

			/// <summary>
			/// Initializes a new instance of the ScaleMenuItem class.
			/// </summary>
			public ScaleMenuItem()
			{
			}

			/// <summary>
			/// Initializes a new instance of the ScaleMenuItem class with specified values.
			/// </summary>
			/// <param name="scale">The menu item's scale.</param>
			/// <param name="text">The menu item's text.</param>
			public ScaleMenuItem(double scale, string text)
			{
				this.m_scale = scale;
				this.m_text = text;
			}
			
			/// <summary>
			/// Gets or sets the scale.
			/// </summary>
			[DefaultValue(0)]
			[C1Description("Gets or sets the scale that corresponds to the menu item.")]
			[XmlAttribute()]
			public double Scale
			{
				get{return m_scale;}
				set{m_scale = value;}
			}

			/// <summary>
			/// Gets or sets the menu item's text.
			/// </summary>
			[XmlAttribute()]
			[DefaultValue("")]
			[C1Description("Gets or sets the text of menu item.")]
			public string Text
			{
				get{return m_text;}
				set{m_text = value;}
			}

			/// <summary>
			/// Gets or sets the scroll bar value that will be applied when the item is clicked.
			/// </summary>
			[C1Description("Gets or sets the value that corresponds to the menu item.")]
			[XmlAttribute()]
			[DefaultValue(-1d)]
			public double Value
			{
				get{return this.m_value;}
				set{this.m_value = value;}
			}

			/// <summary>Returns string that represent Text property of the item. If Text is empty string, returns type name.</summary>
			/// <returns>Text properyty if it isn't empty string or tipe name.</returns>
			public override string ToString()
			{
				if(this.m_text != null && this.m_text.Length > 0)
					return this.m_text;
				return "ScaleMenuItem";
			}
		}
		#endregion public ScaleMenuItem class

		#region public ScaleMenuItemCollection class
		/// <summary> 
		/// DorviRo.Axis2D.AxisScrollBar.ScaleMenuItemCollection Collection
		/// </summary> 
		[Editor(typeof(ScaleMenuItemCollectionEditor), typeof(UITypeEditor))]
		public class ScaleMenuItemCollection : CollectionBase
		{
			/// <summary>
			/// Initializes a new instance of the ScaleMenuItemCollection class.
			/// </summary>
			public ScaleMenuItemCollection(){}

			internal bool IsDefault
			{
				get
				{
					// Must match AddDefaults exactly, so that default items are not serialized.
					if(this.Count != 4) return false;
					if(this[0].Scale != 1 || this[0].Value != -1 || this[0].Text != "1:1") return false;
					if(this[1].Scale != 0.5 || this[1].Value != -1 || this[1].Text != "1:2") return false;
					if(this[2].Scale != 0.2 || this[2].Value != -1 || this[2].Text != "1:5") return false;
					if(this[3].Scale != 0.1 || this[3].Value != -1 || this[3].Text != "1:10") return false;
					return true;
				}
			}

			internal void AddDefaults()
			{
				this.Add(1, "1:1");
				this.Add(0.5, "1:2");
				this.Add(0.2, "1:5");
				this.Add(0.1, "1:10");
			}

			/// <summary> 
			/// Collection element accessor
			/// </summary> 
			public ScaleMenuItem this[int i] { get { return ((ScaleMenuItem)List[i]);}} 

			/// <summary>Adds a DorviRo.ScaleMenuItem to the collection.</summary>
			/// <param name="scale">Initial scale value.</param>
			/// <param name="text">Initial text value.</param>
			/// <returns>0-based index of the added DorviRo.ScaleMenuItem object.</returns>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.Add.</remarks> 
			public int Add(double scale, string text) 
			{ 
				return List.Add(new ScaleMenuItem(scale, text)); 
			} 
			
			/// <summary>Adds a element to the collection.</summary>
			/// <param name="smi">A ScaleMenuItem object to be added to the collection.</param>
			/// <returns>0-based index of the added object.</returns>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.Add.</remarks> 
			public int Add(ScaleMenuItem smi) 
			{ 
				return List.Add(smi); 
			}

			/// <summary>Inserts a element into the collection.</summary>
			/// <param name="index">The 0-based index of the position to insert an element to.</param>
			/// <param name="smi">A DorviRo.ScaleMenuItem object.</param>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.Insert.</remarks> 
			public void Insert(int index, ScaleMenuItem smi) 
			{ 
				List.Insert(index, smi); 
			}

			/// <summary>Removes a element from the collection.</summary>
			/// <param name="smi">A DorviRo.ScaleMenuItem object to be removed from the collection.</param>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.Remove.</remarks> 
			public void Remove(ScaleMenuItem smi) 
			{ 
				List.Remove(smi); 
			}

			/// <summary>Returns <b>true</b> if collection contains a certain element.</summary>
			/// <param name="smi">A DorviRo.ScaleMenuItem object to be searched in the collection.</param>
			/// <returns><b>true</b> if the collection contains a specified element and <b>false</b> otherwise.</returns>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.Contains.</remarks> 
			public bool Contains(ScaleMenuItem smi) 
			{ 
				return List.Contains(smi); 
			} 
			
			/// <summary>Copies collection elements into an array.</summary>
			/// <param name="array">Target array.</param>
			/// <param name="index">Index of the position to start copying from.</param>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.CopyTo.</remarks> 
			public void CopyTo(ScaleMenuItem[] array, int index)
			{ 
				List.CopyTo(array, index); 
			} 
			
			/// <summary>Returns a zero-based index of the item if it was found in the collection or -1 otherwise.</summary>
			/// <param name="smi">A DorviRo.ScaleMenuItem object.</param>
			/// <returns>0-based index of the DorviRo.ScaleMenuItem</returns>
			/// <remarks>Calling this method is analogous to calling System.Collections.IList.IndexOf.</remarks> 
			public int IndexOf(ScaleMenuItem smi) 
			{ 
				return List.IndexOf(smi); 
			}
		} 
		#endregion public ScaleMenuItemCollection class
		#endregion public
	}
}
