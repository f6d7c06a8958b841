// Written from its callers (ColumnPropertyDictionary, LookupItemLoader): stands in no part.
namespace C1.C1DataExtender
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// The item list of a view column that a grid shows in its editor: value and display pairs, gathered
	/// by the subclass on first use.
	/// </summary>
	internal abstract class ItemCollectionBase : IEnumerable
	{
		private readonly C1ViewColumn _column;
		private List<DictionaryEntry> _items;

		internal ItemCollectionBase(C1ViewColumn column)
		{
			_column = column;
		}

		/// <summary>The column whose items these are.</summary>
		internal C1ViewColumn Column
		{
			get { return _column; }
		}

		/// <summary>The number of items.</summary>
		public int Count
		{
			get { return Items.Count; }
		}

		/// <summary>The item at the index: its value (Key) and display text (Value).</summary>
		public DictionaryEntry this[int index]
		{
			get { return Items[index]; }
		}

		/// <summary>Whether an editor may accept values that are not in the list.</summary>
		public bool AllowCustomValues
		{
			get { return SupportsCustomValues(); }
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		/// <summary>Adds a value with its display text.</summary>
		protected void AddItem(object value, object display)
		{
			_items.Add(new DictionaryEntry(value, display));
		}

		protected abstract void PopulateItems();

		protected virtual bool SupportsCustomValues()
		{
			return true;
		}

		private List<DictionaryEntry> Items
		{
			get
			{
				if (_items == null)
				{
					_items = new List<DictionaryEntry>();
					PopulateItems();
				}
				return _items;
			}
		}
	}

	/// <summary>
	/// The items of a foreign-key column: the parent key values of the rows of the column's lookup view.
	/// </summary>
	internal class ForeignItems : ItemCollectionBase
	{
		internal ForeignItems(C1ViewColumn column) : base(column)
		{
		}

		protected override void PopulateItems()
		{
			if (Column.DataView == null || Column.DataView.ViewSet == null || Column.DataColumn == null)
				return;
			C1DataView lookupView = Column.DataView.ViewSet.GetLookupView(Column);
			System.Data.DataColumn parentColumn = DataUtils.GetParentColumn(Column.DataColumn);
			if (lookupView == null || parentColumn == null)
				return;
			C1ViewColumn keyColumn = lookupView.Columns[parentColumn.ColumnName];
			if (keyColumn == null)
				return;
			foreach (C1ViewRow row in lookupView)
			{
				object value = row[keyColumn];
				AddItem(value, value);
			}
		}

		protected override bool SupportsCustomValues()
		{
			return false;
		}
	}
}
