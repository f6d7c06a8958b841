using System;
using System.Drawing;
using C1.Win.DorviRoBase;

using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;


namespace C1.Win.DorviRo
{
	public class ValueLabel : ICloneable
	{
		object ICloneable.Clone()
		{
			ValueLabel	label = new ValueLabel();
			label._color = _color;
			label._text = _text;
			label._val = _val;
			return label;
		}
		string	_text = string.Empty;
		Color	_color = Color.Empty;
		double	_val = 0;
		/// <summary>
		/// DateTimeValue is clamped to this date so a large double never gives a date past the end
		/// of DateTime.
		/// </summary>
		static DateTime _maxDT = new DateTime(9998, 12, 31);

		/// <summary>
		/// Gets or sets the color of the text for this ValueLabel. 
		/// If Color.Empty is used then it implies the default color.
		/// </summary>
		[Summary("Get or sets the color of ValueLabel.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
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

		/// <summary>
		/// need to implement this method to check whether color should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeColor()
		{
			return !_color.IsEmpty;
		}

		internal	iNotifyChanges	owner = null;
		/// <summary>
		/// empty constructor
		/// </summary>
		public ValueLabel()
		{
		}
		internal ValueLabel(iNotifyChanges parent)
		{
			owner = parent;
		}
		/// <summary>
		/// used internally between DorviRo and its children objects
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	void	NotifyChanges()
		{
			if(owner != null)
			{
				owner.NotifyChanges();
			}
		}

		internal	void	SetOwner(iNotifyChanges parent)
		{
			owner = parent;
		}

		// same doubleVal as Value, kept for internal use
		internal double	doubleVal
		{
			get{return _val;}
		}

		// Is this Double value a match of the val.
		// This routine takes care of NaNs
		internal bool	IsSameValue(double val)
		{
			// NaN and infinities never match, including a label whose own value is NaN.
			if(double.IsInfinity(val) || double.IsNaN(val))
				return false;
			return _val.Equals(val);
		}

		/// <summary>
		/// Gets or sets the text of this ValueLabel
		/// </summary>
		[Summary("Get or sets the text of this ValueLabel")]
		[DataCategory("Label Text")]
		[XmlAttribute()]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public	string	Text
		{
			get { return _text;}
			set
			{
				_text = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel as a double
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(0.0)]
		[XmlAttribute()]
		public double	Value
		{
			get { return _val;}
			set
			{
				_val = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a numeric value
		/// </summary>
		[Summary("Get or sets the VALUE of this ValueLabel by specifying a numeric value")]
		[DataCategory("Value Options")]
		[XmlAttribute()]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[RefreshProperties(RefreshProperties.Repaint)]
		public	double	NumericValue
		{
			get { return _val;}
			set
			{
				_val = value;			
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the VALUE of this ValueLabel by specifying a DateTime
		/// </summary>
		[Summary("Get or sets the VALUE of this ValueLabel by specifying a DateTime")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DataCategory("Value Options")]
		public	DateTime	DateTimeValue
		{
			get { 
				DorviRoDataConverter	c = new DorviRoDataConverter(_val);
				return (c.DateVal < _maxDT) ? c.DateVal : _maxDT;
			}
			set
			{
				DorviRoDataConverter	c = new DorviRoDataConverter(value);
				// Dates are stored as the converter's double, so Value, NumericValue and
				// DateTimeValue share one field.
				NumericValue = c.DoubleVal;
			}
		}
		public override string ToString()
		{
			string s = _val.ToString();
			if(_text!= null && _text.Length>0)
				s+="," + _text;
			return s;
		}
	}

	/// <summary>
	/// Stores a collection of Value Labels using an array of ValueLabel instances.
	/// </summary>
	[Editor(typeof(ValueLabelsCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ValueLabelsCollection : System.Collections.CollectionBase
	{
		internal	iNotifyChanges	_owner = null;
		string[]	_toText = null;
		/// <summary>
		/// Constructs a ValueLabelsCollection instance.
		/// </summary>
		public ValueLabelsCollection()
			: base()
		{
		}
		/// <summary>
		/// Constructs a ValueLabelsCollection instance.
		/// </summary>
		public ValueLabelsCollection(iNotifyChanges owner)
			: base()
		{
			_owner = owner;
		}
		/// <summary>
		/// used internally between DorviRo and its children objects
		/// if the collection has been changed, this method need to be called to
		/// notify the chart object
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	void	NotifyChanges()
		{
			if(_owner != null)
			{
				_owner.NotifyChanges();
			}
		}

		internal void	CopyFrom(ValueLabelsCollection src)
		{
			if(src != null)
			{
				int	index;
				foreach(ValueLabel look in src)
				{
					// Labels are appended, not replaced, and get this collection's owner. An empty
					// color is left at default.
					index = Add(look.doubleVal, look.Text);
					if(!look.Color.IsEmpty)
						this[index].Color = look.Color;
				}
			}
		}

		/// <summary>
		/// Returns the label values sorted, dropping any out of [min, max], with empty text, or
		/// equal to an earlier kept value. Example: values 3,1,1,9 with texts c,a,b,z and range
		/// 0..5 give {1,3}, with "a" kept for 1. Returns null when none are in range.
		/// </summary>
		internal	double[]	GetValuesInRange(double min, double max)
		{
			double[]		e;
			string[]		t;
			ValueLabel		vlabel;
			int				i;
			int				total;

			total = Count;
			e = new double[total];
			t = new String[total];

			for (i = 0; i < total; i++)
			{
				vlabel = this[i];
				e[i] = vlabel.doubleVal;
				t[i] = vlabel.Text;
			}
			// Sorting the keys together with the texts keeps each text paired with its value.
			Array.Sort(e, t);

			int	Discarded = 0;

			/* discarded labels indicated by the following reasons:
			 * 
			 *  - out of range
			 *  - empty text
			 *  - invalid number
			 *  - tie, coincide with previous one
			 */
			if(e.Length > 0)
			{
				// This is only a count used to decide whether to rebuild the arrays. The rebuild
				// below does the real selection.
				if(e[0] < min || e[0] > max || t[0].Length == 0)
					Discarded++;
			}		
			
			bool tie = false;
			for (i = 1; i < total; i++)
			{
				// A tie counts as a discard only when an earlier label of the same value has text.
				tie = (e[i] == e[i-1]) && (tie || t[i-1].Length>0);
				if (tie || (e[i] < min || e[i] > max || t[i].Length == 0))
					Discarded++;
			}

			if (Discarded > 0)
			{
				Discarded = total-Discarded;
				double[]	e2 = new double[Discarded];
				string[]	t2 = new String[Discarded];

				// Finds the first label that is at or above min and has text.
				for (i = 0; i < total ;i++)
				{
					if ((e[i] >= min) && (t[i].Length > 0)) 
						break; // skip over lower bounded values
				}
				if (i >= total || e[i] > max)
				{
					_toText = null;
					return null;  // no labels in range
				}

				e2[0] = e[i];
				t2[0] = t[i];
				Discarded = 0;
				for (i = i+1; i < total; i++)
				{
					// Compares against the last kept value, so runs of equal values keep only
					// their first labelled entry.
					if (e[i] <= max && e[i] != (e2[Discarded]) && t[i].Length>0)
					{
						Discarded++;
						e2[Discarded] = e[i];
						t2[Discarded] = t[i];
					}
				}
				e = e2;
				t = t2;
			}
			// save the text for later reference
			_toText = t;
			return e;
		}

		internal	string[]	GetCachedTexts()
		{
			return	_toText;
		}
		internal	string	GetCachedText(int i)
		{
			// Returns "" when nothing is cached or the index is past the end.
			if(_toText == null || i >= _toText.Length)
				return "";
			return _toText[i];
		}
		/// <summary>
		/// Gets the number of ValueLabels in the collection.
		/// </summary>
		[Summary("Gets the number of ValueLabels in the collection")]
		public int	Count
		{
			get{return List.Count;}
		}

		/// <summary>
		/// Create an new ValueLabel and add it to the end of the ValueLabelsCollection.
		/// </summary>
		/// <returns>ValueLabel The new ValueLabel object</returns>
		public ValueLabel	AddNewLabel()
		{
			ValueLabel	label = new ValueLabel(_owner);
			List.Add(label);
			return label;
		}

		/// <summary>
		/// Gets the specified value label by index.
		/// </summary>
		[Summary("Gets the specified value label by index")]
		public ValueLabel	this[int index]
		{	
			get { return (ValueLabel)List[index];}
		}

		/// <summary>
		/// Gets the specified value label with the matching numeric value.
		/// </summary>
		[Summary("Gets the specified value label with the matching numeric value")]
		public ValueLabel	this[double dval]
		{
			get { return FindByValue(dval, true);}
		}

		// get the label that has double value dval
		internal	ValueLabel FindByValue(double dval, bool last)
		{
			if(double.IsInfinity(dval) || double.IsNaN(dval))
				return null;

			int	cnt = List.Count;
			ValueLabel	check = null;
			for(int i = 0; i < cnt; i++)
			{
				ValueLabel label = (ValueLabel)List[i];
				double v1 = label.doubleVal;
				if(!last && label.Text.Length  == 0) 
				{
					continue;
				}
				if(double.IsInfinity(v1) || double.IsNaN(v1))
					continue;
				if(v1.Equals(dval))
				{
					if(last)
						return label;
					check = label;
				}
			}
			return check;
		}

		/// <summary>
		/// Gets the specified value label with the matching DateTime value.
		/// </summary>
		[Summary("Gets the specified value label with the matching DateTime value")]
		public ValueLabel	this[DateTime dval]
		{
			get 
			{ 
				DorviRoDataConverter	c = new DorviRoDataConverter(dval);
				return this[(double)c.DoubleVal];
			}
		}

		/// <summary>
		/// Gets the specified value label with the matching text.
		/// </summary>
		[Summary("Gets the specified value label with the matching text")]
		public ValueLabel	this[string text]
		{
			get 
			{
				int	cnt = List.Count;
				for(int i = 0; i < cnt; i++)
				{
					ValueLabel label = (ValueLabel)List[i];
					if(label.Text.Equals(text))
					{
						return label;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a value label at the end of the collection.
		/// </summary>
		/// <param name="label">ValueLabel. The label that needs to be added.</param>
		/// <returns>Integer value specifies the index of the value.</returns>
		public int	Add(ValueLabel label)
		{
			return (List.Add(label));
		}
		/// <summary>
		/// Adds a value label at the end of the collection.
		/// </summary>
		/// <param name="label">ValueLabel. The label that needs to be added.</param>
		/// <returns>Integer value specifies the index of the value.</returns>
		public int	Add(object val, string text)
		{
			ValueLabel	label = new ValueLabel(_owner);
			// Only a boxed double is stored as is. Any other type, including int, goes through the
			// data converter.
			if(val is double)
			{
				label.Value = (double)val;
			}
			else
			{
				DorviRoDataConverter	dateTime = new DorviRoDataConverter(val);
				label.Value = dateTime.DoubleVal;
			}				
			label.Text = text;
			return List.Add(label);
		}

		// adding a label that coincides with the data - label support UI
		// here from designer
		internal int	SetLabelAt(int set, string text)
		{
			// This sets or creates the label whose index equals its value. Going through InnerList
			// skips OnInsert and the change notification. The value is compared before writing to
			// avoid extra notifications.
			ValueLabel	label;
			if(set < Count)
			{
				label = this[set];
			}
			else
			{
				label = new ValueLabel(_owner);
				InnerList.Add(label);
			}
			if(label.Value != set)
			{
				label.Value = set;
			}
			if(label.Text != text)
				label.Text = text;
			return set;
		}

		internal	void	ClearAll()
		{
			// Clears without notifying the owner.
			InnerList.Clear();
		}
		/// <summary>
		/// Perorms additional custom processes when inserting a new element into the CollectionBase instance.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if(value is ValueLabel)
			{
				ValueLabel	label = (ValueLabel)value;
				// A label that already has an owner keeps it.
				if(label.owner == null)
				{
					label.owner = _owner;
				}
				base.OnInsert(index, value);
			}
		}
		/// <summary>
		/// Performs an additional custom process after inserting a new element into the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			NotifyChanges();
		}
		/// <summary>
		/// Performs an additional custom process before inserting a new element into the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// when a value is set we need to set the value's parent
			if(newValue is ValueLabel)
			{
				ValueLabel	label = (ValueLabel)newValue;
				label.owner = _owner;
			}
			// The replaced label is detached so its later edits no longer notify this owner.
			if(oldValue is ValueLabel)
			{
				ValueLabel	label = (ValueLabel)oldValue;
				label.owner = null;
			}
			base.OnSet(index, oldValue, newValue);
			NotifyChanges();
		}

		#region Editor class
		/// <summary>
		/// Custom Type Editor for ValueLabelsCollection, called from PropertyGrid
		/// </summary>
		public class Editor : c1CollectionEditor
		{
			/// <summary>
			/// Constructor for Editor
			/// </summary>
			/// <param name="type"></param>
			public Editor(Type type) : base(type)
			{
			}
			/// <summary>
			/// notifies the destroyed instance of changes
			/// </summary>
			/// <param name="inst">ValueLabel instance</param>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance (inst);
				Type	type = inst.GetType();
				BindingFlags	flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
				MethodInfo	info = type.GetMethod("NotifyChanges", flags);
				// The method is found by reflection so that any item type with a NotifyChanges
				// method works.
				info.Invoke(inst, null);
			}
		
			// for the gantt mode axisX source we need to disable the editing...
			/// <summary>
			/// Edits the value of the specified object using the editor style indicated by the GetEditStyle method.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
			/// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
			/// <param name="value">The object to edit.</param>
			/// <returns></returns>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if(value is ValueLabelsCollection)
				{
					ValueLabelsCollection	vlc = (ValueLabelsCollection)value;
					if(vlc._owner is ChartAxis)
					{
						ChartAxis	ca = (ChartAxis)vlc._owner;
						// For a Gantt chart whose axis labels come from dates, the value is
						// returned without opening the editor.
						if(ca.AnnotationMethod() == AnnotationMethodEnum.Values && ca.ParentChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt)
						{
							if(ca.ParentChart().ChartGroups[0].Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
							{
								return value;
							}
						}
					}
				}
				// The items are saved first so Cancel can restore them.
				SaveItems(value);
				return base.EditValue (context, provider, value);
			}
			// called when cancelled
			protected override void OnCancelButtonClick(System.Object sender,EventArgs e)
			{
				RestoreItems(m_value);
			}
		}
		#endregion
	}
}
