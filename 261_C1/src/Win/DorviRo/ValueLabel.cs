using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a value used by axis for labeling the tick positions.
	/// </summary>
	public class ValueLabel : ICloneable
	{
		private String _text = String.Empty;
		private Color _color = Color.Empty;
		internal double numericValue = 0;
		private ValueLabelAppearanceEnum _appearance = ValueLabelAppearanceEnum.Label;
		internal Rectangle rectangle = Rectangle.Empty;
		internal Rectangle markerRectangle = Rectangle.Empty;
		private int _markerSize = 8;
		private Color _backColor = Color.Empty;
		private bool _moveable = false;
		private bool _gridLine = false;
		internal double movingValue = 0;
		internal iNotifyChanges owner;

		private PaintEventHandler _fnPaintMarker;
		/// <summary>
		/// Fires when value label marker is drawn.
		/// </summary>
		[C1Description("Fires when value label marker is drawn.")]
		public event PaintEventHandler DrawMarker
		{
			add
			{
				_fnPaintMarker = (PaintEventHandler)System.Delegate.Combine(_fnPaintMarker, value);
			}
			remove
			{
				_fnPaintMarker = (PaintEventHandler)System.Delegate.Remove(_fnPaintMarker, value);
			}
		}
		/// <summary>
		/// fire event.
		/// </summary>
		internal void RaiseDrawMarker(object sender, PaintEventArgs e)
		{
			if (_fnPaintMarker != null)
				_fnPaintMarker(sender, e);
		}

		private EventHandler _fnValueChanged;
		/// <summary>
		/// Fires when position of ValueLabel was changed.
		/// </summary>
		[C1Description("Fires when position of ValueLabel was changed.")]
		public event EventHandler ValueChanged
		{
			add
			{
				_fnValueChanged = (EventHandler)System.Delegate.Combine(_fnValueChanged, value);
			}
			remove
			{
				_fnValueChanged = (EventHandler)System.Delegate.Remove(_fnValueChanged, value);
			}
		}
		/// <summary>
		/// fire event.
		/// </summary>
		private void OnValueChanged()
		{
			if (_fnValueChanged != null)
			{
                DorviRo resumeChart = null;
				try
				{
					// Only an Axis2 owner supplies a chart; with any other owner or none, handlers
					// run without batching the chart updates.
					DorviRo c = (this.owner is Axis2) ? ((Axis2)this.owner).GetChart() : null;
					if (c != null)
					{
                        resumeChart = c;
                        // Handlers that change several chart properties trigger one redraw at
                        // EndUpdate instead of one per change.
                        resumeChart.BeginUpdate();
					}
					_fnValueChanged(this, EventArgs.Empty);
				}
				finally
				{
					// EndUpdate sits in finally so a throwing handler cannot leave the chart stuck
					// in update mode; it only runs if BeginUpdate was reached.
					if (resumeChart != null)
                        resumeChart.EndUpdate();
				}
			}
		}

		private EventHandler _fnValueChanging;
		/// <summary>
		/// Fires when the position of a ValueLabel is changing due to dragging the marker.
		/// </summary>
		[C1Description("Fires when the position of a ValueLabel is changing due to dragging the marker.")]
		public event EventHandler ValueChanging
		{
			add
			{
				_fnValueChanging = (EventHandler)System.Delegate.Combine(_fnValueChanging, value);
			}
			remove
			{
				_fnValueChanging = (EventHandler)System.Delegate.Remove(_fnValueChanging, value);
			}
		}
		/// <summary>
		/// Lets the drag code skip computing moving values when nobody listens for ValueChanging.
		/// </summary>
		internal bool hasValueChanging { get { return _fnValueChanging != null; } }
		/// <summary>
		/// fire event.
		/// </summary>
		/// <param name="numVal">the moving value</param>
		internal void RaiseValueChanging(double numVal)
		{
			if (_fnValueChanging != null)
			{
                DorviRo resumeChart = null;
				try
				{
					DorviRo c = (this.owner is Axis2) ? ((Axis2)this.owner).GetChart() : null;
					if (c != null)
					{
                        resumeChart = c;
                        resumeChart.BeginUpdate();
					}
					// Set before the handlers run so they can read MovingNumericValue or
					// MovingDateTimeValue for the in-progress drag position.
					movingValue = numVal;
					_fnValueChanging(this, EventArgs.Empty);
				}
				finally
				{
					if (resumeChart != null)
                        resumeChart.EndUpdate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the appearance of ValueLabel.
		/// </summary>
		[DefaultValue(ValueLabelAppearanceEnum.Label)]
		[C1Description("Gets or sets the appearance of ValueLabel."), XmlAttribute]
		public ValueLabelAppearanceEnum Appearance
		{
			get { return _appearance; }
			set
			{
				_appearance = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the marker size of ValueLabel.
		/// </summary>
		[DefaultValue(8)]
		[C1Description("Gets or sets the marker size of ValueLabel."), XmlAttribute]
		public int MarkerSize
		{
			get { return _markerSize; }
			set
			{
				_markerSize = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a ValueLabel can be dragged by user.
		/// </summary>
		[XmlAttribute, DefaultValue(false), C1Description("Gets or sets a value indicating whether a ValueLabel can be dragged by user.")]
		public bool Moveable
		{
			get { return _moveable; }
			set
			{
				// Only a real change adjusts the axis count, so setting the same value twice
				// cannot unbalance the mouse-tracking counter.
				if (_moveable != value)
				{
					_moveable = value;
					// The axis keeps a count of moveable labels; each true adds one and each false
					// removes one, so mouse tracking stays on while any label is draggable.
					if(owner is Axis2)
					{
						Axis2 axis = (Axis2)owner;
						if(_moveable)
						{
							axis.SetMouseTracking(axis.MouseTrackingState() + 1);
						}
						else
						{
							axis.SetMouseTracking(axis.MouseTrackingState() - 1);
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a grid line is drawn at the ValueLabel.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Gets or sets a value indicating whether a grid line is drawn at the ValueLabel.")]
		[XmlAttribute]
		public bool GridLine
		{
			get { return _gridLine; }
			set
			{
				if (_gridLine != value)
				{
					_gridLine = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Get or sets the rectangle occupied by the text of ValueLabel.
		/// </summary>
		[Browsable(false), C1Description("Get or sets the rectangle occupied by the text of ValueLabel.")]
		public Rectangle Rectangle
		{
			get { return rectangle; }
		}
		/// <summary>
		/// Get or sets the marker rectangle of ValueLabel.
		/// </summary>
		[Browsable(false), C1Description("Get or sets the marker rectangle of ValueLabel.")]
		public Rectangle MarkerRectangle
		{
			get
			{
				// A plain label draws no marker, so its stale marker bounds are hidden.
				if (Appearance == ValueLabelAppearanceEnum.Label)
					return Rectangle.Empty;
				return markerRectangle;
			}
		}
		/// <summary>
		/// Get or sets the background color of ValueLabel.
		/// </summary>
		[C1Description("Get or sets the background color of ValueLabel."), XmlAttribute]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Designer serialization hook: an empty color is the default and is not written out.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		object ICloneable.Clone()
		{
			// The copy has no owner and no cached rectangles or moving value; the collection that
			// receives it assigns the owner on insert.
			ValueLabel valueLbl = new ValueLabel();
			valueLbl._color = _color;
			valueLbl._text = _text;
			valueLbl.numericValue = numericValue;
			valueLbl._appearance = _appearance;
			valueLbl._backColor = _backColor;
			valueLbl._gridLine = _gridLine;
			valueLbl._markerSize = _markerSize;
			valueLbl._moveable = _moveable;
			return valueLbl;
		}
		/// <summary>
		/// Get or sets the color of ValueLabel.
		/// </summary>
		[C1Description("Get or sets the color of ValueLabel."), RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				NotifyChanges();
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor()
		{
			return !_color.IsEmpty;
		}
		/// <summary>
		/// Initializes a new instance of the ValueLabel class.
		/// </summary>
		public ValueLabel()
		{
		}

		/// <summary>
		/// Used by the collection so the label reports changes to the collection's owner from the
		/// start.
		/// </summary>
		internal ValueLabel(iNotifyChanges owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Notification that this class has changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (owner != null)
			{
				owner.NotifyChanges();
			}
		}
		internal void SetOwner(iNotifyChanges parent)
		{
			owner = parent;
		}
		
		/// <summary>
		/// Returns the value as double
		/// </summary>
		internal double doubleVal
		{
			get { return numericValue; }
		}
		/// <summary>
		/// direct comparison of the values with checks if the value is NaN or Infnity
		/// </summary>
		/// <param name="val">the value to compare</param>
		/// <returns>true if the values are equal</returns>
		internal bool MatchesValue(double val)
		{
			// Infinity and NaN never match, so a NaN label can never be found by value.
			if (double.IsInfinity(val) || double.IsNaN(val))
			{
				return false;
			}
			return numericValue.Equals(val);
		}
		/// <summary>
		/// Get or sets the text of this ValueLabel
		/// </summary>
		[C1Description("Get or sets the text of this ValueLabel"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute,
		DefaultValue(""),
        C1Category("Label Text"),
		]
		public String Text
		{
			get { return _text; }
			set { _text = value; NotifyChanges(); }
		}
		/// <summary>
		/// Gets or sets the axis value to be replaced by the ValueLabel  
		/// by specifying a value that can be implicitly converted to double.
		/// </summary>
		[C1Description("Gets or sets the axis value to be replaced by the ValueLabel  by specifying a value that can be implicitly converted to double."), Browsable(false),
		DefaultValue(0.0), EditorBrowsable(EditorBrowsableState.Never), XmlAttribute]
		public double Value
		{
			get { return numericValue; }
			set
			{
				// Also fires when a drag left movingValue different from the stored value, so
				// committing the same value still ends the drag and raises ValueChanged.
				if (numericValue != value || movingValue != numericValue)
				{
					// Resets the moving value so MovingNumericValue equals Value once the change
					// is committed.
					movingValue = numericValue = value;
					OnValueChanged();
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a numeric value
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), C1Category("Value Options"), XmlAttribute,
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Get or sets the VALUE of this ValueLabel by specifying a numeric value")
        ]
		
		public double NumericValue
		{
			get { return numericValue; }
			set
			{
				// Unlike Value, this setter raises no ValueChanged and leaves movingValue
				// unchanged.
				numericValue = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a DateTime
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint), C1Category("Value Options"),
        C1Description("Get or sets the VALUE of this ValueLabel by specifying a DateTime")
        ]
		
		public DateTime DateTimeValue
		{
			get
			{
				DorviRoDataConverter conv = new DorviRoDataConverter(this.numericValue);
				// Very large numbers are clamped to the last day of year 9998 rather than returned
				// as a later date.
				if (conv.DateVal >= maxDateTime)
					return maxDateTime;
				return conv.DateVal;
			}
			set
			{
				DorviRoDataConverter conv = new DorviRoDataConverter((object)value);
				// Raises no ValueChanged and leaves movingValue unchanged.
				NumericValue = conv.DoubleVal;
			}
		}
		/// <summary>
		/// Gets the new ValueLabel Numeric value of a moving ValueLabel during a drag operation.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Value Options"),
		C1Description("Gets the new ValueLabel Numeric value of a moving ValueLabel during a drag operation.")]
		
		public double MovingNumericValue
		{
			get { return movingValue; }
		}
		/// <summary>
		/// Gets the new ValueLabel DateTimeValue of a moving ValueLabel during a drag operation.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Value Options"),
        C1Description("Gets the new ValueLabel DateTimeValue of a moving ValueLabel during a drag operation.")]
		
		public DateTime MovingDateTimeValue
		{
			get
			{
				DorviRoDataConverter conv = new DorviRoDataConverter(this.movingValue);
				if (conv.DateVal >= maxDateTime)
					return maxDateTime;
				return conv.DateVal;
			}
		}
		public override string ToString()
		{
			String s = numericValue.ToString();
			if (_text != null && _text.Length > 0)
				s += ("," + _text);
			return s;
		}
		/// <summary>
		/// Upper clamp for both DateTime getters.
		/// </summary>
		static DateTime maxDateTime = new DateTime(9998, 12, 31, 0, 0, 0);
	}
}
