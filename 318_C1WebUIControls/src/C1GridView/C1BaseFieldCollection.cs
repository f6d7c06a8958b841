/*
 * Holds the grid's top-level fields as a state-managed collection; a band has its own Columns
 * list, so together they form a tree. Add, Insert and RemoveAt go through the base IList. The
 * insert and remove hooks then set each field's Owner and attach or detach a change handler that
 * raises ColumnsChanged. Traverse walks the tree depth-first and backs the name and index lookups.
 * Known-type indexes and short type names rebuild fields from view state and JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Collections;
using C1.Web.UI.Controls.C1GridView.Data;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Contains a collection of bound and/or template
	/// fields that make up a column.
	/// </summary>
	public class C1BaseFieldCollection : StateManagedCollection, C1.Web.UI.Controls.C1GridView.Data.IColumnInfoContainerCollection, IOwnerable, ICloneable, IJsonRestore
	{
		private EventHandler _columnsChanged;
		/// <summary>
		/// Order must match the cases in CreateKnownType and the names in _knownStringTypes, since
		/// all three share an index.
		/// </summary>
		private static readonly Type[] _knownTypes = new Type[]
			{
				typeof(C1Band),
				typeof(C1BoundField),
				typeof(C1ButtonField),
				typeof(C1CheckBoxField),
				typeof(CalviNixField),
				typeof(C1HyperLinkField),
				typeof(C1ImageField),
				typeof(C1TemplateField),
				typeof(C1RowHeaderField),
			};
		internal static readonly List<string> _knownStringTypes = new List<string>()
			{
				typeof(C1Band).Name,
				typeof(C1BoundField).Name,
				typeof(C1ButtonField).Name,
				typeof(C1CheckBoxField).Name,
				typeof(CalviNixField).Name,
				typeof(C1HyperLinkField).Name,
				typeof(C1ImageField).Name,
				typeof(C1TemplateField).Name,
				typeof(C1RowHeaderField).Name,
			};

		private IList _list;
		private IOwnerable _owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1BaseFieldCollection"/> class.
		/// </summary>
		public C1BaseFieldCollection()
		{
			// Routes calls through the base IList so the insert and remove hooks run.
			_list = this;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1BaseFieldCollection(IOwnerable owner)
			: this()
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets a <see cref="C1BaseField" /> object at the specified
		/// index location within the collection.
		/// </summary>
		public C1BaseField this[int index]
		{
			get { return (C1BaseField)_list[index]; }
			// Setting a slot also makes this collection the field's Owner.
			set { _list[index] = value; value.Owner = this; }
		}

		#region Methods

		/// <summary>
		/// Adds a column object to the end of the collection.
		/// </summary>
		public virtual void Add(C1BaseField gridColumn)
		{
			_list.Add(gridColumn);
		}
		
		/// <summary>
		/// Finds a column in the collection by name or by its header text value.
		/// </summary>
		public C1BaseField ColumnByName(string name)
		{
			// Compares lowercased text across the whole tree in Traverse order, checking a bound
			// field's DataField before any field's HeaderText. The first match wins, and no match
			// throws ArgumentException.
			string lname = name.ToLower();
			foreach (C1BaseField column in Traverse())
			{
				C1BoundField boundColumn = column as C1BoundField;
				
				if (boundColumn != null && boundColumn.DataField.ToLower() == lname)
				{
					return boundColumn;
				}
				
				if (column.HeaderText.ToLower() == lname)
				{
					return column;
				}
			}
			
			throw new ArgumentException(C1Localizer.GetString("Invalid Column Name"), "name");
		}
		
		public int IndexOf(C1BaseField col)
		{
			return _list.IndexOf(col);
		}
		
		public virtual void Insert(int index, C1BaseField col)
		{
			_list.Insert(index, col);
		}

		public virtual void Remove(C1BaseField col)
		{
			// Throws ArgumentException when the field is not in this top-level list.
			int inx = _list.IndexOf(col);
			if (inx < 0)
				throw new ArgumentException();
			RemoveAt(inx);
		}


		#region RemoveAt methods

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		#endregion RemoveAt methods

		#endregion Methods

		#region utilities
		/// <summary>
		/// Pre-order walk, where each field comes before its band's descendants. Example: [A(f1,
		/// f2), f3] yields A, f1, f2, f3.
		/// </summary>
		public IEnumerable<C1BaseField> Traverse()
		{
			for (int i = 0; i < Count; ++i)
			{
				C1BaseField cur = this[i];
				yield return cur;
				C1Band band = cur as C1Band;
				if (band != null)
				{
					foreach(C1BaseField field in band.Columns.Traverse())
						yield return field;
				}
			}
		}

		internal IEnumerable<C1BaseField> TraverseReverse()
		{
			// Only the top level runs backwards; a band's descendants still follow it in forward
			// order, so the example gives f3, A, f1, f2.
			for (int i = Count - 1; i >= 0; --i)
			{
				C1BaseField cur = this[i];
				yield return cur;
				C1Band band = cur as C1Band;
				if (band != null)
				{
					foreach (C1BaseField field in band.Columns.Traverse())
						yield return field;
				}
			}
		}

		/// <summary>
		/// Counts in Traverse order; returns null when index is negative or past the last field.
		/// </summary>
		internal C1BaseField ColumnByTraverseIndex(int index)
		{
			int idx = 0;
			
			foreach (C1BaseField col in Traverse())
			{
				if (idx++ == index)
				{
					return col;
				}
			}
			
			return null;
		}
		#endregion utilities

		#region Events
		internal event EventHandler ColumnsChanged
		{
			// A handler is attached only when none is, so at most one is kept.
			add { if (_columnsChanged == null) _columnsChanged += value; }
			remove { _columnsChanged -= value; }
		}
		#endregion Events

		#region StateManagedCollection
		private void OnColumnChanged(object sender, EventArgs e)
		{
			OnColumnsChanged();
		}

		private void OnColumnsChanged()
		{
			if (_columnsChanged != null)
				_columnsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Case numbers follow _knownTypes; other indexes go to the base class.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			switch (index)
			{
				default:
					return base.CreateKnownType(index);
				case 0:
					return new C1Band();
				case 1:
					return new C1BoundField();
				case 2:
					return new C1ButtonField();
				case 3:
					return new C1CheckBoxField();
				case 4:
					return new CalviNixField();
				case 5:
					return new C1HyperLinkField();
				case 6:
					return new C1ImageField();
				case 7:
					return new C1TemplateField();
				case 8:
					return new C1RowHeaderField();
			}
		}

		protected override Type[] GetKnownTypes()
		{
			return _knownTypes;
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			C1BaseField field = value as C1BaseField;
			if (field != null)
			{
				field.Owner = this;
				// Lets any change in a field raise this collection's ColumnsChanged.
				field.ColumnChanged += new EventHandler(OnColumnChanged);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			C1BaseField field = value as C1BaseField;
			if (field != null)
			{
				field.Owner = null;
				field.ColumnChanged -= new EventHandler(OnColumnChanged);
			}
		}
		#endregion StateManagedCollection

		#region IOwnerable
		internal IOwnerable Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		IOwnerable IOwnerable.Owner
		{
			get { return Owner; }
			set { Owner = value; }
		}

		/// <summary>
		/// Sets Owner on each top-level field to this collection.
		/// </summary>
		internal void Reown()
		{
			for (int i = 0, n = Count; i < n; ++i)
				this[i].Owner = this;
		}
		#endregion IOwnerable

		#region ICloneable Members

		protected override void SetDirtyObject(object o)
		{
			((C1BaseField)o).SetDirty();
		}

		/// <summary>
		/// Clones each top-level field with its own Clone; the copy gets no owner.
		/// </summary>
		object ICloneable.Clone()
		{
			C1BaseFieldCollection clone = new C1BaseFieldCollection();
			for (int i = 0; i < Count; ++i)
			{
				clone.Add(this[i].Clone());
			}
			return clone;
		}

		#endregion

		#region IColumnInfoContainerCollection Members

		void IColumnInfoContainerCollection.AddWithColumnInfo(ColumnInfo columnInfo)
		{
			C1BoundField field = columnInfo.ColumnType == typeof(bool)
				? new C1CheckBoxField(columnInfo)
				: new C1BoundField(columnInfo);
			field.ColumnState = ColumnState.Autogenerated;
			this.Add(field);
		}

		#endregion

		#region IJsonRestore Members

		Hashtable IJsonRestore.InnerState
		{
			get { return null; }
		}

		void IJsonRestore.RestoreStateFromJson(object state)
		{
			// Clears before rebuilding, so a null state leaves the collection empty.
			Clear();
			if (state != null)
			{
				ArrayList states = (ArrayList)state;
				for (int i = 0; i < states.Count; ++i)
				{
					Hashtable fieldState = (Hashtable)states[i];
					C1BaseField field = null;
					// ClientType is split on ':'. An empty second part means a known short name:
					// for example "C1BoundField:" maps to index 1 and a new C1BoundField.
					// Otherwise the second part is loaded with Type.GetType and rejected with
					// InvalidCastException unless it derives from C1BaseField.
					string[] types = ((string)fieldState["ClientType"]).Split(':');
					if (types[1].Length == 0)
					{
						field = (C1BaseField)CreateKnownType(_knownStringTypes.IndexOf(types[0]));
					}
					else
					{
						Type fieldType = Type.GetType(types[1]);
						if (fieldType == null || !typeof(C1BaseField).IsAssignableFrom(fieldType))
						{
							throw new InvalidCastException();
						}
						field = (C1BaseField)Activator.CreateInstance(fieldType);
					}
					((IJsonRestore)field).RestoreStateFromJson(fieldState);
					this.Add(field);
				}
			}
		}

		#endregion
	}
}
