using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// A collection of <see cref="ValueLabel"/>s. 
	/// </summary>
	[Editor(typeof(C1.Win.DorviRo.ValueLabelsCollectionEditor), typeof(UITypeEditor))]
	public class ValueLabelsCollection : CollectionBase
	{
		/// <summary>
		/// Gets the number of ValueLabels in the collection
		/// </summary>
		[C1Description("Gets the number of ValueLabels in the collection")]
		public int Count
		{
			get
			{
				return List.Count;
			}
		}
		internal iNotifyChanges owner;

		/// <summary>
		/// Initializes a new instance of the ValueLabelsCollection class.
		/// </summary>
		public ValueLabelsCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ValueLabelsCollection class.
		/// </summary>
		/// <param name="owner">the object notified of changes</param>
		public ValueLabelsCollection(iNotifyChanges owner)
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
		internal void CopyFrom(ValueLabelsCollection from)
		{
			if (from != null)
			{
				// The existing labels are dropped only when a source is given; a null source
				// leaves the collection untouched.
				this.Clear();
				foreach (ValueLabel lbl in from)
				{
					// Clones carry no owner, so the insert hook attaches them to this collection's
					// owner.
					ValueLabel newlbl = (ValueLabel)((ICloneable)lbl).Clone();
					this.Add(newlbl);
				}
			}
		}
		/// <summary>
		/// Returns the distinct sorted values within the range
		/// Min and Max whose labels are not empty
		/// </summary>
		/// <param name="Min">the lower bound of the range</param>
		/// <param name="Max">the upper bound of the range</param>
		/// <returns>the values, or null if none lies within the range</returns>
		internal double[] GetValuesInRange(double Min, double Max)
		{
			// Produces parallel arrays: the values are returned and their texts are kept in
			// _labels for GetTextAt.
			int c = Count;
			int i;
			/* We create sorting array that is dynamically sorted with the
				* values array */
			double[] sorted_values = (double[])Array.CreateInstance(typeof(double), c);
			string[] new_labels = (string[])Array.CreateInstance(typeof(String), c);

			for (i = 0; i < c; i++)
			{
				ValueLabel lbl = this[i];
				sorted_values[i] = lbl.doubleVal;
				new_labels[i] = lbl.Text;
			}
			// Sorts values and carries each text along with its value.
			Array.Sort(sorted_values, new_labels);

			// First pass counts entries to drop: out of [Min, Max], empty text, or equal to a
			// previous value whose text is non-empty. Example: values 1,2,2,9 with Max 5 and all
			// texts set gives count 2.
			int count = 0;
			if (sorted_values.Length > 0)
			{
				if (sorted_values[0] < Min || sorted_values[0] > Max
						|| new_labels[0].Length == 0)
					count++;
			}
			for (i = 1; i < c; i++)
			{
				if ((new_labels[i - 1].Length > 0 && sorted_values[i]
						== sorted_values[i - 1])
						|| sorted_values[i] < Min
						|| sorted_values[i] > Max
						|| new_labels[i].Length == 0)
					count++;
			}
			// copy the remaining values ...
			if (count > 0)
			{
				// Upper bound on the kept entries; the second pass can keep fewer, leaving
				// trailing zeros and null texts.
				count = c - count;
				double[] newSorted = (double[])Array.CreateInstance
									 (typeof(double), count);
				string[] newLabels = (string[])Array.CreateInstance
									 (typeof(String), count);
				int startindex = 0;
				/* index of the first element not below the minimum of the axis range 
				 * that has a non-empty label */
				while (startindex < c && (sorted_values[startindex] < Min
											   || new_labels[startindex].Length == 0))
					startindex++;
				// No value in range has text, so no labels apply and the cache is cleared too.
				if (startindex >= c || sorted_values[startindex] > Max)
				{
					_labels = null;
					return null;
				}
				newSorted[0] = sorted_values[startindex];
				newLabels[0] = new_labels[startindex];
				count = 0;
				for (i = startindex + 1; i < c; i++)
				{
					// Since the values are sorted, comparing with the last kept value is enough to
					// skip duplicates; the first text kept for a value wins.
					if (sorted_values[i] <= Max
							&& sorted_values[i] != newSorted[count]
							&& new_labels[i].Length > 0)
					{
						count++;
						newSorted[count] = sorted_values[i];
						newLabels[count] = new_labels[i];
					}
				}
				sorted_values = newSorted;
				new_labels = newLabels;
			}
			_labels = new_labels;
			return sorted_values;
		}
		/// <summary>
		/// the labels that correspond directly to the values
		/// </summary>
		private string[] _labels = null;
		/// <summary>
		/// retrieve the labels that correspond directly to the distinct values
		/// </summary>
		/// <returns>the labels</returns>
		internal string[] GetLabelTexts()
		{
			return _labels;
		}
		/// <summary>
		/// returns the label corresponding to a distinct value
		/// </summary>
		/// <param name="index">the index of the distinct value</param>
		/// <returns>the label, or an empty string</returns>
		internal string GetTextAt(int index)
		{
			// A negative index is not guarded and throws from the array access.
			if (_labels == null || index >= _labels.Length)
			{
				return "";
			}
			return _labels[index];
		}
		/// <summary>
		/// Creates a new ValueLabel with its owner property set to this collection
		/// and add it to the collection. The ValueLabel has to be set before drawing
		/// </summary>
		/// <returns>the new ValueLabel</returns>
		public ValueLabel AddNewLabel()
		{
			ValueLabel label = new ValueLabel(owner);
			List.Add(label);
			return label;
		}
		/// <summary>
		/// Gets the specified value label by index
		/// </summary>
		[C1Description("Gets the specified value label by index")]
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
		[C1Description("Gets the specified value label with the matching numeric value")]
		public ValueLabel this[double dval]
		{
			get { return FindByValue(dval, true); }
		}
		internal ValueLabel FindByValue(double dval, bool bisInternal)
		{
			if (double.IsInfinity(dval) || double.IsNaN(dval))
				return null;
			int nCount = List.Count;
			ValueLabel value = null;
			for (int i = 0; i < nCount; i++)
			{
				ValueLabel lbl = (ValueLabel)List[i];
				double numericValue = lbl.doubleVal;
				// Public lookups skip labels with empty text; internal lookups accept any label.
				if (bisInternal || lbl.Text.Length != 0)
				{
					if (!double.IsInfinity(numericValue) && !double.IsNaN(numericValue) && numericValue.Equals(dval))
					{
						// The internal lookup returns the first match; the public one keeps
						// scanning and returns the last match.
						if (bisInternal)
							return lbl;
						value = lbl;
					}
				}
			}
			return value;
		}
		/// <summary>
		/// Gets the specified value label with the matching DateTime value
		/// </summary>
		
		[C1Description("Gets the specified value label with the matching DateTime value")]
		public ValueLabel this[DateTime dval]
		{
			get
			{
				DorviRoDataConverter conv = new DorviRoDataConverter((object)dval);
				return this[conv.DoubleVal];
			}
		}
		/// <summary>
		/// Gets the specified value label with the matching text
		/// </summary>
		[C1Description("Gets the specified value label with the matching text")]
		public ValueLabel this[String text]
		{
			get
			{
				int nCount = List.Count;
				for (int i = 0; i < nCount; i++)
				{
					ValueLabel lbl = (ValueLabel)List[i];
					// Case-sensitive; a label whose Text is null throws here.
					if (lbl.Text.Equals(text))
						return lbl;
				}
				return null;
			}
		}
		/// <summary>
		/// Adds a ValueLabel to the collection
		/// </summary>
		/// <param name="label">the label to add</param>
		/// <returns>the index of the added label</returns>
		public Int32 Add(ValueLabel label)
		{
			return List.Add(label);
		}
		/// <summary>
		/// Adds the label value pair to the collection
		/// </summary>
		/// <param name="val">a numeric value or a DateTime</param>
		/// <param name="text">the desired label</param>
		/// <returns>the index of the added label</returns>
		public int Add(object val, String text)
		{
			ValueLabel lbl = new ValueLabel(owner);
			// A boxed double is used directly; every other type, DateTime included, goes through
			// the chart's data converter.
			if (val is double)
			{
				// Value is set before Text, so ValueChanged handlers still see the empty text.
				lbl.Value = (double)val;
			}
			else
			{
				DorviRoDataConverter conv = new DorviRoDataConverter(val);
				lbl.Value = conv.DoubleVal;
			}
			lbl.Text = text;
			return List.Add(lbl);
		}
		/// <summary>
		/// set a label at given position, resetting the old value to the new one
		/// </summary>
		/// <param name="cvtx">the position, also used as the value</param>
		/// <param name="str">the label text</param>
		/// <returns>the position</returns>
		internal int SetLabel(int cvtx, String str)
		{
			ValueLabel lbl;
			// Only one label is appended when cvtx is at or past Count, so the label's index
			// equals cvtx only if callers fill positions in order.
			if (cvtx < Count)
			{
				lbl = this[cvtx];
			}
			else
			{
				lbl = new ValueLabel(owner);
				// InnerList bypasses the insert hooks: no owner check, no tracking count, no
				// notification.
				InnerList.Add(lbl);
			}
			if (lbl.Value != cvtx)
			{
				lbl.Value = cvtx;
			}
			if (lbl.Text != str)
			{
				lbl.Text = str;
			}
			return cvtx;
		}
		internal void ClearLabels()
		{
			// Clearing InnerList skips the remove hooks, so owners are not reset and the
			// mouse-tracking count of moveable labels is not reduced.
			InnerList.Clear();
		}
		/// <summary>
		/// sets the owner before inserting the new label
		/// </summary>
		/// <param name="index">the insert position</param>
		/// <param name="value">the label to insert</param>
		protected override void OnInsert(int index, object value)
		{
			ValueLabel lbl = value as ValueLabel;
			if (lbl != null)
			{
				// A label without an owner is adopted; one owned by another axis is rejected so it
				// cannot be shared between axes.
				if (lbl.owner == null)
				{
					lbl.owner = this.owner;
				}
				else if (lbl.owner != this.owner)
				{
					throw new ArgumentException(LocalizationStrings.GetString("The value label can not be inserted because it belongs to another axis."));
				}
				// Items that are not ValueLabels skip the base hook.
				base.OnInsert(index, value);
			}
		}
		/// <summary>
		/// notify change on insertion
		/// </summary>
		/// <param name="index">the insert position</param>
		/// <param name="value">the inserted label</param>

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			ValueLabel vlabel = value as ValueLabel;
			if (vlabel != null)
			{
				// Matches the decrement in OnRemoveComplete so the axis count equals the moveable
				// labels it holds.
				if (vlabel.Moveable)
				{
					Axis2 axispx = this.owner as Axis2;
					if(axispx != null)
					{
						axispx.SetMouseTracking(axispx.MouseTrackingState() + 1);
					}
				}
			}
			NotifyChanges();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			ValueLabel vlabel = value as ValueLabel;
			if (vlabel != null)
			{
				if (vlabel.Moveable)
				{
					Axis2 axispx = this.owner as Axis2;
					if(axispx != null)
					{
						axispx.SetMouseTracking(axispx.MouseTrackingState() - 1);
					}
				}
				// Releasing the owner lets the label be inserted into another axis later.
				vlabel.owner = null;
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Unlike OnInsert, replacement takes the label from any owner and does not adjust the
			// mouse-tracking count for moveable labels.
			if (newValue is ValueLabel)
				((ValueLabel)newValue).owner = this.owner;
			if (oldValue is ValueLabel)
				((ValueLabel)oldValue).owner = null;
			base.OnSet(index, oldValue, newValue);
			NotifyChanges();
		}
	}
}
