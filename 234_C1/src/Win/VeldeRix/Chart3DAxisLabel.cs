using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Defines a label on an axis or on grid.
	/// </summary>
	public class Chart3DAxisLabel : Notifier, ICloneable
	{
		#region fields
		private double _val;
		private string _text = "";
		#endregion

		#region object lifecycle
		/// <summary>
		/// Chart3DAxisLabel Constructor.
		/// </summary>
		public Chart3DAxisLabel()
		{
		}
		internal Chart3DAxisLabel(INotifyChanges owner) : base(owner)
		{
		}
		#endregion
	

		#region public
		/// <summary>
		/// This constructor writes the fields directly and sets no owner, so it raises no
		/// notification.
		/// </summary>
		internal Chart3DAxisLabel(string text, double val)
		{
			_text = text;
			_val = val;
		}
		object ICloneable.Clone()
		{
			// The copy has no owner, so edits to it raise no chart refresh until it is added to a
			// collection.
			return new Chart3DAxisLabel() { _text = this._text, _val = this._val };
		}

		/// <summary>
		/// The text that appears at the label position.
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Label text")]
		public string Text
		{
			get { return _text; }
			set 
			{ 
				_text = value; 
				NotifyChanges();
			}
		}

		/// <summary>
		/// The value on the axis for this label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[LocalizedDescription("Value on axis for this label")]
		[XmlAttribute]
		public double AxisValue
		{
			// AxisValue and Value share one field; only AxisValue is hidden from the property grid
			// and only Value is hidden from designer code, so each backing value is written once.
			get{return _val;}
			set	
			{ 
				_val = value; 
				NotifyChanges();
			}
		}

		/// <summary>
		/// The value on the axis for this label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Value on axis for this label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public double Value
		{
			get{return _val;}
			set	
			{ 
				_val = value; 
				NotifyChanges();
			}
		}

		/// <summary>
		/// See base class documentation.
		/// </summary>
		public override string ToString()
		{
			// Uses the current culture, so a value of 1.5 prints as "1,5,Text" under a
			// comma-decimal culture and the output cannot be split reliably on commas.
			return _val.ToString(System.Globalization.CultureInfo.CurrentCulture) + "," + _text;
		}
		#endregion
	}

	/// <summary>
	/// Defines a collection of Chart3DAxisLabel objects.
	/// </summary>
	[EditorAttribute(typeof(Chart3DAxisLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DAxisLabelsCollection : NotifiersCollection
	{
		#region public methods
		/// <summary>
		/// Chart3DAxisLabelsCollection constructor.
		/// </summary>
		public Chart3DAxisLabelsCollection()
			: base(null)
		{
		}
		internal Chart3DAxisLabelsCollection(INotifyChanges owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Represents an element in the Chart3DAxisLabelsCollection collection.
		/// </summary>
		public Chart3DAxisLabel this[int index]
		{
			get
			{
				return (Chart3DAxisLabel)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Gets the Chart3DAxisLabel with specified label text.
		/// </summary>
		public Chart3DAxisLabel this[string text]
		{
			get
			{
				// Linear search by exact, case-sensitive text; returns the first match, or null
				// when none matches.
				for(int i= 0;i<Count;i++)
				{
					Chart3DAxisLabel lbl = this[i];
					if(lbl.Text == text)
						return lbl;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds and returns a new label to the collection.
		/// </summary>
		public Chart3DAxisLabel AddNewLabel()
		{
			Chart3DAxisLabel lbl = new Chart3DAxisLabel();
			List.Add(lbl);
			return lbl;
		}

		/// <summary>
		/// Adds the specified label to the end of the collection.
		/// </summary>
		public int Add(Chart3DAxisLabel label)
		{
			return this.List.Add(label);
		}

		/// <summary>
		/// Creates a new label with specified value, text and adds it to the end of the collection.
		/// </summary>
		public int Add(double value, string text)
		{
			// Each property set raises a change notice before the label is added; the label has no
			// owner yet, so they only take effect through the add.
			Chart3DAxisLabel lbl = new Chart3DAxisLabel();
			lbl.Value = value;
			lbl.Text = text;
			// Adding through List runs OnInsert and OnInsertComplete, which attach the owner and
			// notify the chart once.
			return this.List.Add(lbl);
		}

		/// <summary>
		/// Determines whether a Chart3DAxisLabel is in the collection.
		/// </summary>
		public bool Contains(Chart3DAxisLabel lbl)
		{
			return this.List.Contains(lbl);
		}

		/// <summary>
		/// Copies the entire Chart3DAxisLabelsCollection collection to a compatible one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		public void CopyTo(Chart3DAxisLabel[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified Chart3DAxisLabel and returns the zero-based index of the first occurrence within the entire Chart3DAxisLabelsCollection.
		/// </summary>
		public int IndexOf(Chart3DAxisLabel lbl)
		{
			return this.List.IndexOf(lbl); 
		}

		/// <summary>
		/// Inserts the specified label into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Chart3DAxisLabel lbl)
		{
			this.List.Insert(index, lbl);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the Chart3DAxisLabelsCollection.
		/// </summary>
		public void Remove(Chart3DAxisLabel lbl)
		{
			// Removal uses CollectionBase defaults: no notification is raised and the removed
			// label keeps its owner.
			this.List.Remove(lbl);
		}
		#endregion
	}
}
