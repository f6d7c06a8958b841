using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Represents the collection of <see cref="ReportParameter"/> objects.
	/// </summary>
	public class ReportParameterCollection : ParameterCollection
	{
		/// <summary>
		/// Counts nested BeginUpdate calls; change notifications are suppressed while it is
		/// non-zero.
		/// </summary>
		int _updateCounter;

		bool Updating { get { return _updateCounter != 0; } }

		internal void OnCollectionChanged()
		{
			// Suppressed during bulk updates so a batch of edits does not raise one notification
			// per item.
			if (Updating)
				return;
			if (Report != null)
				Report.OnReportDefinitionChanged();
		}

		/// <inheritdoc />
		protected override void ClearItems()
		{
			base.ClearItems();

			// Each mutating override notifies after the base change so listeners see the new
			// contents.
			OnCollectionChanged();
		}

		/// <inheritdoc />
		protected override void InsertItem(int index, Parameter item)
		{
			base.InsertItem(index, item);

			OnCollectionChanged();
		}

		/// <inheritdoc />
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			OnCollectionChanged();
		}

		/// <inheritdoc />
		protected override void SetItem(int index, Parameter item)
		{
			base.SetItem(index, item);

			OnCollectionChanged();
		}

		/// <summary>
		/// Gets the <see cref="BraneLia"/> object this object belongs to.
		/// </summary>
		public BraneLia Report
		{
			get { return Owner as BraneLia; }
		}

		/// <summary>
		/// Gets the <see cref="ReportParameter"/> object at the specified index from this collection.
		/// </summary>
		/// <param name="index">The index of object to return.</param>
		/// <returns>Returns <see cref="ReportParameter"/> object at the specified index.</returns>
		public new ReportParameter this[int index]
		{
			// Cast assumes every item is a ReportParameter; any other Parameter type here throws
			// InvalidCastException.
			get { return (ReportParameter)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// Gets the <see cref="ReportParameter"/> object with the specified name from this collection.
		/// </summary>
		/// <param name="name">The name of object to return.</param>
		/// <returns>Returns <see cref="ReportParameter"/> object with the specified name.</returns>
		public new ReportParameter this[string name]
		{
			get { return (ReportParameter)base[name]; }
		}

		/// <summary>
		/// Calls must be paired with EndUpdate; an unmatched call leaves notifications off
		/// permanently.
		/// </summary>
		internal void BeginUpdate()
		{
			_updateCounter++;
		}

		internal void EndUpdate()
		{
			_updateCounter--;
		}

		/// <summary>
		/// Clears without raising a change notification for the report definition.
		/// </summary>
		internal void ClearInt()
		{
			BeginUpdate();
			Clear();
			EndUpdate();
		}
	}
}
