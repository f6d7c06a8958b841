using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Contains paired value and label.
	/// </summary>
	public class LabeledValue
	{
		object _value;
		string _label;

		/// <summary>
		/// Initializes a new instance of the <see cref="LabeledValue"/> class.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="label">Label.</param>
		public LabeledValue(object value, string label)
		{
			_value = value;
			_label = label;
		}

		/// <summary>
		/// Value.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Label.
		/// </summary>
		public string Label
		{
			get { return _label; }
		}
	}

	/// <summary>
	/// Collection of <see cref="LabeledValue"/>s.
	/// </summary>
	public class LabeledValues : ReadOnlyCollection<LabeledValue>
	{
		/// <summary>
		/// Static instance of empty <see cref="LabeledValues"/> collection.
		/// </summary>
		public static readonly LabeledValues Empty = new LabeledValues(new LabeledValue[0]);

		/// <summary>
		/// Initializes a new instance of the <see cref="LabeledValues"/> class.
		/// </summary>
		/// <param name="items">List that is wrapped by the new collection.</param>
		public LabeledValues(IList<LabeledValue> items) : base(items) { }

		/// <summary>
		/// Searches for the specified value and returns the zero-based index of the first occurrence within the <see cref="LabeledValues"/> collection
		/// </summary>
		/// <param name="value">Value to be compared with the item in the collection.</param>
		/// <returns>The zero-based index of the first occurrence of value within the value collection, if found; otherwise, –1.</returns>
		public int IndexOfValue(object value)
		{
			// Comparison goes through Utils.AreObjectsEqual, not a direct equality check, and the
			// lowest index wins when values repeat. An empty collection returns -1.
			for (int i = 0; i < Count; i++)
			{
				if (Utils.AreObjectsEqual(this[i].Value, value)) return i;
			}
			return -1;
		}
	}
}
