using System;
using C1.Util.Localization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;


namespace C1.Win.DorviRo
{

	/// <summary>
	/// Represents additional labels that are drawn at specific values or date/time on selected axis instead of numeric values.
	/// </summary>
	public class ValueLabel : ICloneable
	{
		internal void OnDrawMarker(object sender,PaintEventArgs e)
		{
			if (DrawMarker != null)
				DrawMarker(sender,e);
		}
		/// <summary>
		/// Gets or sets the appearance of ValueLabel.
		/// </summary>
		[
		DefaultValue(ValueLabelAppearanceEnum.Label),
		XmlAttribute,
		Localized("Gets or sets the appearance of ValueLabel.")
		]
		public ValueLabelAppearanceEnum Appearance
		{
			get
			{
				return _appearance;
			}
			set
			{
				_appearance = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the marker size of ValueLabel.
		/// </summary>
		[
		DefaultValue(8),
		Localized("Gets or sets the marker size of ValueLabel."),
		XmlAttribute
		]
		public int MarkerSize
		{
			get
			{
				return _markerSize;
			}
			set
			{
				_markerSize = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a ValueLabel can be dragged by user.
		/// </summary>
		[
		DefaultValue(false),
		XmlAttribute,
		Localized("Gets or sets a value indicating whether a ValueLabel can be dragged by user.")
		]
		public bool Moveable
		{
			get
			{
				return _moveable;
			}
			set
			{
				// The mouse hook count on the axis goes up or down only on a real change. This
				// keeps the count balanced with the insert and remove handlers, which adjust it
				// for moveable labels.
				if (_moveable != value)
				{
					_moveable = value;

					// Only a label owned by a ChartAxis takes part in the hook count. A label
					// without an owner just stores the flag, and the count is adjusted later when
					// the label is inserted.
					ChartAxis ax = this.owner as ChartAxis;

					if (ax != null)
					{
						if(_moveable)
							ax.MouseHookCount = ax.MouseHookCount + 1;
						else
							ax.MouseHookCount = ax.MouseHookCount - 1;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a grid line is drawn at the <see cref="C1.Win.DorviRo.ValueLabel"/>.
		/// </summary>
		[
		DefaultValue(false),
		XmlAttribute,
		Localized("Gets or sets a value indicating whether a grid line is drawn at the ValueLabel.")
		]
		public bool GridLine
		{
			get
			{
				return _gridLine;
			}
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
		[
		Browsable(false),
		Localized("Get or sets the rectangle occupied by the text of ValueLabel.")
		]
		public Rectangle Rectangle
		{
			get
			{
				return textRectangle;
			}
		}

		/// <summary>
		/// Get or sets the marker rectangle of ValueLabel.
		/// </summary>
		[
		Browsable(false),
		Localized("Get or sets the marker rectangle of ValueLabel.")
		]
		public Rectangle MarkerRectangle
		{
			get
			{
				// A pure label has no marker, so an empty rectangle is returned even if marker
				// bounds were computed.
				if(this.Appearance == ValueLabelAppearanceEnum.Label)
				{
					return Rectangle.Empty;
				}
				else
					return markerBounds;
			}
		}

		private string _text = string.Empty;
		internal double numericValue = 0;
		private Color _color = Color.Empty;
		private ValueLabelAppearanceEnum _appearance = ValueLabelAppearanceEnum.Label;

		internal Rectangle textRectangle = Rectangle.Empty;
		internal Rectangle markerBounds = Rectangle.Empty;

		private bool _moveable = false;
		private bool _gridLine = false;
		private int _markerSize = 8;

		/// <summary>
		/// Get or sets the background color of ValueLabel.
		/// </summary>
		[
		XmlAttribute,
		Localized("Get or sets the background color of ValueLabel.")
		]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
				NotifyChanges();
			}
		}

		private Color _backColor = Color.Empty;

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}
		#region ICloneable Members

		/// <summary>
		/// Copies settings only. The owner, the event handlers and the drawn rectangles are not
		/// copied, so the clone can be added to another collection without the owner check in
		/// OnInsert rejecting it.
		/// </summary>
		object ICloneable.Clone()
		{
			ValueLabel clone = new ValueLabel();
			clone._color = this._color;
			clone._text = this._text;
			clone.numericValue = this.numericValue;
			clone._appearance = this._appearance;
			clone._backColor = this._backColor;
			clone._gridLine = this._gridLine;
			clone._markerSize = this._markerSize;
			clone._moveable = this._moveable;
			return clone;  
		}

		#endregion

		/// <summary>
		/// Get or sets the color of ValueLabel.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the color of ValueLabel.")
		]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
				NotifyChanges();
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeColor()
		{
			return !_color.IsEmpty;
		}

		internal iNotifyChanges owner = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.DorviRo.ValueLabel"/> class.
		/// </summary>
		public ValueLabel()
		{
		}

		internal ValueLabel(iNotifyChanges owner)
		{
			this.owner = owner;
		}

		#region INotifyValueChanges Members
		/// <summary>
		/// Notify the chart to repaint when an element this object related is changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(owner != null)
				owner.NotifyChanges();
		}

		#endregion

		internal void SetOwner(iNotifyChanges owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Return the internal double value.
		/// </summary>
		internal double doubleVal
		{
			get
			{
				return numericValue;
			}
		}

		/// <summary>
		/// Get a value indicates whether the double value this object holding is equal to the given value.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		internal bool MatchesValue(double val)
		{
			if(double.IsInfinity(val) || double.IsNaN(val))
				return false;
			return numericValue.Equals(val);
		}

		/// <summary>
		/// Gets or sets the text of this ValueLabel
		/// </summary>
		[
        Localized("Get or sets the text of this ValueLabel"),
        DefaultValue(""),
        C1DisplayName("Label Text"),
        XmlAttribute,
        RefreshProperties(RefreshProperties.Repaint)
        ]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a numeric value.
		/// </summary>
		[
		DefaultValue(0.0),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		XmlAttribute
		]
		public double Value
		{
			get
			{
				return numericValue;
			}
			set
			{
				// Raises ValueChanged and repaints only when the value actually changes.
				// NumericValue and DateTimeValue assign the same field without raising this event.
				if(numericValue!= value)
				{
					numericValue =value;
					OnValueChanged();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a numeric value.
		/// </summary>
		[
		XmlAttribute,
		C1DisplayName("Value Options"),
		Localized("Get or sets the VALUE of this ValueLabel by specifying a numeric value"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint)
		]
		public double NumericValue
		{
			get
			{
				return numericValue;
			}
			set
			{
				numericValue = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a DateTime.
		/// </summary>
		[
		C1DisplayName("Value Options"),
		Localized("Get or sets the VALUE of this ValueLabel by specifying a DateTime"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint)
		]
		public DateTime DateTimeValue
		{
			get
			{
				DorviRoDataConverter cvt = new DorviRoDataConverter(numericValue);
				return cvt.DateVal;
			}
			set
			{
				// The date setter notifies the owner but raises no ValueChanged.
				DorviRoDataConverter cvt = new DorviRoDataConverter(value);
				NumericValue = cvt.DoubleVal;
			}
		}

		/// <summary>
		/// Fires when value label marker is drawn.
		/// </summary>
		[Localized("Fires when value label marker is drawn.")]
		public event PaintEventHandler DrawMarker;

		/// <summary>
		/// Fires when position of ValueLabel was changed.
		/// </summary>
		[Localized("Fires when position of ValueLabel was changed.")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Wraps the handlers in BeginInit/EndInit on the owning chart, so changes the handlers
		/// make are applied as one update. The finally block ensures EndInit runs even if a handler
		/// throws.
		/// </summary>
		private void OnValueChanged()
		{
			if (ValueChanged != null)
			{
				C1.Win.DorviRo.DorviRo ch = null;
				try
				{
					ChartAxis ax = this.owner as ChartAxis;
					if(ax != null)
						ch = ax.Chart;
					if (ch != null)
						// begin update
						ch.BeginInit();

					ValueChanged(this, EventArgs.Empty);
				}
				finally
				{
					if (ch != null)
						// end update
						ch.EndInit();
				}
			}
		}

		public override string ToString()
		{
			string s = numericValue.ToString();
			if(_text!=null&&_text.Length>0)
				s=s+ "," + _text;
			return s;
		}
	}

    /// <summary>
    /// Represents a collection of value labels.
    /// </summary>
	[Editor(typeof(ValueLabelsCollection.Editor), typeof(UITypeEditor))]
    public class ValueLabelsCollection: System.Collections.CollectionBase
    {
        #region Public Implementation of Members

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.DorviRo.ValueLabelsCollection"/> class.
        /// </summary>
        public ValueLabelsCollection(){}

        #endregion
		public ValueLabelsCollection(iNotifyChanges owner)
		{
			_owner = owner;
		}

		#region INotifyValueChanges Members
		/// <summary>
		/// Notify the chart to repaint when an element this object related is changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (_owner != null)
				_owner.NotifyChanges();
		}

		#endregion

		private iNotifyChanges _owner = null;

		internal void CopyItemsFrom(ValueLabelsCollection src)
		{
            if (src != null)
            {
                foreach (ValueLabel v in src)
                {
                    ValueLabel c = (ValueLabel)((ICloneable)(v)).Clone();
                    Add(c);
                }
            }
		}


		/// <summary>
		/// Builds the sorted value array for axis annotation and caches the matching texts for
		/// GetLabelText. Labels outside [min, max], labels with empty text, and repeated values
		/// after a non-empty label are dropped. If nothing survives, the cache is cleared and null
		/// is returned.
		/// </summary>
		internal double[] GetSortedValues(double min, double max)
		{
			int i, c=Count;
			double[] values = (double[])Array.CreateInstance(typeof(double), c);
			string[] texts = (string[])Array.CreateInstance(typeof(string), c);
			// Snapshots each label's value and text into parallel arrays, so sorting does not
			// touch the labels themselves.
			for (i=0; i<c; i++)
			{
				ValueLabel x = this[i];
				values[i] = x.doubleVal;
				texts[i] = x.Text;
			}
			// Sorts values and sorts texts in step with them, so index i in both arrays still
			// refers to the same label.
			Array.Sort(values,texts);
			int nRemove = 0;
			if (values.Length > 0)
			{
				// The first element has no predecessor, so it is tested only for range and empty
				// text.
				if (values[0] < min || values[0] > max || texts[0].Length == 0)
					nRemove++;
			}
			bool hasText = false;
			for (i=1; i<c; i++)
			{
				// A value equal to the previous one counts as a duplicate only when an earlier
				// text at that value is non-empty. For example, sorted values {1, 1, 2} with texts {"a", "b",
				// "c"} give nRemove = 1.
				hasText = values[i] == values[i-1] && (hasText || texts[i-1].Length > 0);
				if (hasText ||
					(values[i] < min || values[i] > max || texts[i].Length == 0))
					++nRemove;
			}
			if (nRemove > 0)
			{
				// nRemove is reused here as the number of entries kept, which sizes the new
				// arrays.
				nRemove = c - nRemove;
				double[] newvalues = (double[])Array.CreateInstance(typeof(double), nRemove);
				string[] newtexts = (string[])Array.CreateInstance(typeof(string), nRemove);
				int k = 0;
				// Skips leading entries that are below min or have empty text. Because the values
				// are sorted, the first entry that survives is the lowest kept value.
				for (;k < c && (values[k] < min || texts[k].Length == 0); k++)
				{
				}
				// No entry was kept, or the lowest candidate is already above max, so there is
				// nothing to annotate.
				if (k >= c || values[k] > max)
				{
					_axisLabels = null;
					return null;
				}
				newvalues[0] = values[k];
				newtexts[0] = texts[k];
				// From here nRemove is the index of the last entry written to newvalues. Comparing
				// against newvalues[nRemove] skips repeats of the last kept value.
				nRemove = 0;
				for (i=k+1; i<c; ++i)
				{
					if (values[i] <= max && values[i] != newvalues[nRemove] && texts[i].Length > 0)
					{
						nRemove++;
						newvalues[nRemove] = values[i];
						newtexts[nRemove] = texts[i];
					}
				}
				values = newvalues;
				texts = newtexts;
			}
			// The texts are cached only together with the returned values, so GetLabelText indexes
			// match the returned array.
			_axisLabels = texts;
			return values;
		}
		private string[] _axisLabels = null;
		internal string[] GetLabelTexts()
		{
			return _axisLabels;
		}
		internal string GetLabelText(int ind)
		{
			// Returns an empty string when the cache is null or the index is past the end. A
			// negative index is not checked.
			if (_axisLabels == null || ind >= _axisLabels.Length)
				return "";
			return _axisLabels[ind];
		}
        #region Public Members

		/// <summary>
		/// Gets the number of ValueLabels in the collection
		/// </summary>
		[Localized("Gets the number of ValueLabels in the collection")]
		public int Count
		{
			get
			{
				return List.Count;
			}
		}

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        /// <returns>A valueLabel.</returns>
        public ValueLabel AddNewLabel()
        {
            ValueLabel t = new ValueLabel(_owner);
            List.Add(t);
            return t;
        }

		/// <summary>
		/// Gets the specified value label by index
		/// </summary>
		[Localized("Gets the specified value label by index")]
		public ValueLabel this[int index]
		{
			get
			{
				return (ValueLabel)List[index];
			}
		}

		/// <summary>
		/// Gets the specified value label with the matching numeric value
		/// </summary>
		[Localized("Gets the specified value label with the matching numeric value")]
		public ValueLabel this[double dval]
		{
			get
			{
				return FindByValue(dval, true);
			}
		}
		/// <summary>
		/// With bhastext true, the first label with a matching value is returned whatever its text.
		/// Otherwise only labels with non-empty text are considered, and the last match wins.
		/// </summary>
		internal ValueLabel FindByValue(double dval, bool bhastext)
		{
			if (double.IsInfinity(dval) || double.IsNaN(dval))
				return null;
			int c =List.Count;
			ValueLabel retobj = null;
			for(int i=0;i<c;i++)
			{
				ValueLabel o = (ValueLabel)List[i];
				double val = o.doubleVal;
				// Infinite and NaN values never match, and neither does an infinite or NaN
				// request.
				if (bhastext || o.Text.Length != 0)
				{
					if(!double.IsInfinity(val) && !double.IsNaN(val) && val.Equals(dval))
					{
						if (bhastext)
							return o;
						retobj = o;
					}
				}
			}

			return retobj;
		}

		/// <summary>
		/// Gets the specified value label with the matching DateTime value
		/// </summary>
		[Localized("Gets the specified value label with the matching DateTime value")]
		public ValueLabel this[System.DateTime dval]
		{
			get
			{
				DorviRoDataConverter cvt = new DorviRoDataConverter(dval);
				return this[cvt.DoubleVal];
			}
		}

		/// <summary>
		/// Gets the specified value label with the matching text
		/// </summary>
		[Localized("Gets the specified value label with the matching text")]
		public ValueLabel this[string text]
		{
			get
			{
				int c= List.Count;
				for(int i=0;i<c;i++)
				{
					ValueLabel o = (ValueLabel)List[i];
					if(o.Text.Equals(text))
						return o;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds the specified ValueLabel to the collection
		/// </summary>
		public int Add(ValueLabel label)
		{
			return List.Add(label);
		}

		/// <summary>
		/// Adds a value label at the value where value may be double or DateTime
		/// </summary>
		public int Add(object val, string text)
		{
			ValueLabel vl = new ValueLabel(_owner);
			// A boxed double is used directly. Any other value, such as a DateTime, goes through
			// the chart data converter.
			if (val is double)
				vl.Value = (double)val;
			else
			{
				DorviRoDataConverter cvt = new DorviRoDataConverter(val);
				vl.Value = cvt.DoubleVal;
			}
			vl.Text = text;
			return List.Add(vl);
		}

		/// <summary>
		/// Fills slot i with the value i and the text an, creating the label if i is past the end.
		/// The new label goes into InnerList, so the insert hooks do not run. Setters run only on a
		/// change, to avoid needless repaints.
		/// </summary>
		internal int AddOrUpdateLabel(int i, string an)
		{
			ValueLabel lab;
			if (i < Count)
				lab = this[i];
			else
			{
				lab = new C1.Win.DorviRo.ValueLabel(_owner);
				InnerList.Add(lab);
			}
			if (lab.Value != i)
				lab.Value = i;
			if (lab.Text != an)
				lab.Text = an;
			return i;
		}
		internal void ClearLabels()
		{
			InnerList.Clear();
		}
		#endregion

		#region Event Handlers

		protected override void OnInsert(int index, object value)
		{
			if(value is ValueLabel)
			{
				ValueLabel v = value as ValueLabel;
		        // A label with no owner is adopted. A label owned by another axis is rejected, so
		        // one label never belongs to two collections.
		        if (v.owner == null)
			        v.owner = _owner;
			    else if (!ReferenceEquals(v.owner,  _owner))
				    throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("The value label can not be inserted because it belongs to another axis."));
				// Items that are not ValueLabel instances skip base.OnInsert.
				base.OnInsert(index, value);
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index,value);
			ValueLabel valueLabel = value as ValueLabel;
			if (valueLabel != null && valueLabel.Moveable)
			{
				ChartAxis ax = _owner as ChartAxis;
				if (ax != null)
				{
					ax.MouseHookCount = ax.MouseHookCount + 1;
				}
			}
			NotifyChanges();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			ValueLabel valueLabel = value as ValueLabel;
			if (valueLabel != null)
			{
				if (valueLabel.Moveable)
				{
					ChartAxis ax = _owner as ChartAxis;
					if (ax != null)
					{
						ax.MouseHookCount = ax.MouseHookCount - 1;
					}
				}
				// Detaching the owner stops the removed label from notifying or changing the hook
				// count of its former axis.
				valueLabel.owner = null;
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if(newValue is ValueLabel)
			{
				ValueLabel v = newValue as ValueLabel;
				v.owner = _owner;
			}
			if(oldValue is ValueLabel)
			{
				ValueLabel v = oldValue as ValueLabel;
				v.owner = null;
			}
			base.OnSet(index, oldValue, newValue);
			NotifyChanges();
		}
		#endregion
        
		public class Editor : C1.Win.DorviRoBase.c1CollectionEditor
		{
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance(inst);
				// The instance is found by reflection, so any editable item type with a
				// NotifyChanges method triggers a repaint after deletion. A type without one would
				// make mi null.
				System.Type t = inst.GetType();
				BindingFlags bflags = BindingFlags.Instance |
					BindingFlags.Public | BindingFlags.NonPublic;
				MethodInfo mi = t.GetMethod("NotifyChanges",bflags);
				mi.Invoke(inst,null);
			}
			public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if (value is ValueLabelsCollection)
				{
					ValueLabelsCollection vlc = (ValueLabelsCollection)value;
					if (vlc._owner is ChartAxis)
					{
						ChartAxis ax = (ChartAxis)vlc._owner;
						// When a Gantt chart takes its value-axis labels from task names, the
						// collection is returned unchanged without opening the editor.
						if (ax.AnnotationMethod == AnnotationMethodEnum.Values &&
							ax.Chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt &&
							ax.Chart.ChartGroups[0].Gantt.AxisLabelsSource == GanttAxisLabelsSource.TaskNameField )
							return value;
					}
				}
				SaveItems(value);	// backup collection for restore if cancel pressed
				return base.EditValue(context,provider,value);
			}
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				// Puts back the items saved in EditValue, so Cancel undoes the edits.
				RestoreItems(m_value);
			}
		}


	}
}
