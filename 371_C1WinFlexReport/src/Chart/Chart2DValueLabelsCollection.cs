/*
 * Holds a chart's custom value labels and keeps each label's Parent pointing at the collection
 * that holds it, so a label can sit in only one collection at a time. Public Add, Remove, RemoveAt
 * and Clear forward to the internal base operations.
 */
namespace C1.Win.FlexReport.Chart
{
	using System;
	using C1.Win.BeldaTor.Serialization;

	public class Chart2DValueLabelsCollection : ChartObjectCollection<Chart2DValueLabel>
	{
		internal override void SerializeAdd(object obj)
		{
			Chart2DValueLabel label = (Chart2DValueLabel)obj;
			InternalAdd(label);
		}

		internal override void OnInsertComplete(int index, Chart2DValueLabel label)
		{
			// A label that is still owned elsewhere is rejected. Remove it from its old collection
			// first; OnRemove then clears its Parent.
			if (label.Parent != null)
				throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong,
					"Chart2DValueLabel"));
			base.OnInsertComplete(index, label);
			label.Parent = this;
		}

		internal override void OnRemove(int index, Chart2DValueLabel label)
		{
			base.OnRemove(index, label);
			label.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			foreach (Chart2DValueLabel label in this)
			{
				label.Parent = null;
			}
		}

		public void Add(Chart2DValueLabel label)
		{
			InternalAdd(label);
		}

		public Chart2DValueLabel AddNewLabel()
		{
			Chart2DValueLabel label = new Chart2DValueLabel();
			Add(label);
			return label;
		}

		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		public void Remove(Chart2DValueLabel label)
		{
			// A label that is not in the collection is ignored rather than causing an error.
			int index = this.IndexOf(label);
			if (index >= 0)
				RemoveAt(index);
		}

		public void Clear()
		{
			InternalClear();
		}
	}
}
