/*
 * Ordered list of named global column styles with a name-to-style dictionary kept in step through
 * the CollectionBase hooks. On insert, an unnamed style receives a generated "ColumnStyleN" name,
 * duplicates are rejected, and the style is indexed and attached. Removal and clearing detach
 * styles and drop them from the index. Renames go through CheckRenameStyle, called from the
 * style's Name setter. Base-style lookups for the ColumnStyleOwner interface are delegated to two
 * abstract methods that subclasses supply.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;

namespace C1.C1DataExtender
{
	public abstract class GlobalColumnStyleCollectionBase : CollectionBase, ColumnStyleOwner
	{
		#region Utility

		const string _UniqueNamePrefix = "ColumnStyle";

		/// <summary>
		/// Index by Name. Dictionary's default comparer is case-sensitive, so "A" and "a" are
		/// distinct keys. OnInsert, OnRemove, OnClear and CheckRenameStyle keep it updated.
		/// </summary>
		readonly Dictionary<string, GlobalColumnStyleBase> _byName = new Dictionary<string, GlobalColumnStyleBase>();

		/// <summary>
		/// Counts up from 1 and returns the first free name. If ColumnStyle1 and ColumnStyle2 are
		/// in use, the loop tries 1, then 2, and returns "ColumnStyle3". It ends because the
		/// dictionary holds a finite number of names.
		/// </summary>
		string GetUniqueName()
		{
			int index = 1;
			while (true)
			{
				string name = _UniqueNamePrefix + index.ToString();
				if (!_byName.ContainsKey(name))
					return name;
				index++;
			}
		}

		#endregion Utility

		#region Fields

		readonly ColumnStyleContainer _owner;

		#endregion Fields

		#region Constructors

		internal GlobalColumnStyleCollectionBase(ColumnStyleContainer owner)
		{
			if (owner == null)
				throw new ArgumentNullException();
			_owner = owner;
		}

		#endregion Constructors

		#region Public members

		internal GlobalColumnStyleBase this[int index]
		{
			get { return (GlobalColumnStyleBase)this.List[index]; }
		}

		internal GlobalColumnStyleBase this[string name]
		{
			get
			{
				GlobalColumnStyleBase result = null;
				// A missing name returns null instead of throwing; a null name makes Dictionary
				// throw ArgumentNullException.
				_byName.TryGetValue(name, out result);
				return result;
			}
		}

		public int Add(GlobalColumnStyleBase style)
		{
			return base.List.Add(style);
		}

		public void Insert(int index, GlobalColumnStyleBase style)
		{
			base.List.Insert(index, style);
		}

		#endregion Public members

		#region Internal utilities

		internal ColumnStyleContainer Host
		{
			get { return _owner; }
		}

		internal void CheckRenameStyle(GlobalColumnStyleBase style, string from, string to)
		{
			// Returns before the empty and duplicate checks when the name is unchanged.
			if (from == to)
				return;
			if (NullHelper.IsEmptyObject(to))
				throw new ArgumentException("Column style can't have an empty Name.");
			if (_byName.ContainsKey(to))
				throw new ArgumentException("The specified column style name is not unique.");
			// The old key is removed before the new one is added, so the style is never indexed
			// twice.
			_byName.Remove(from);
			_byName.Add(to, style);
		}

		#endregion Internal utilities

		#region CollectionBase overrides

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is GlobalColumnStyleBase))
				throw new ArgumentException();
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			GlobalColumnStyleBase style = (GlobalColumnStyleBase)value;
			// The style is not attached yet (SetCollection runs below), so this Name assignment
			// skips CheckRenameStyle. The name is indexed a few lines later instead.
			if (!style.IsNameDefined)
				style.Name = GetUniqueName();
			// CollectionBase calls OnInsert before storing the item, so this exception also
			// cancels the insertion into the list.
			if (_byName.ContainsKey(style.Name))
				throw new ArgumentException("The specified column style name is not unique.");
			_byName.Add(style.Name, style);
			style.SetCollection(this);
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			GlobalColumnStyleBase style = (GlobalColumnStyleBase)value;
			// Detaches before removing the index entry. CollectionBase calls OnRemove while the
			// item is still in the list.
			style.SetCollection(null);
			_byName.Remove(style.Name);
		}

		protected override void OnClear()
		{
			base.OnClear();
			// OnClear runs before CollectionBase empties the list, so every current style can
			// still be enumerated and detached here.
			foreach (GlobalColumnStyleBase style in this)
				style.SetCollection(null);
			_byName.Clear();
		}

		#endregion CollectionBase overrides

		#region ColumnStyleOwner

		ColumnStyleBase ColumnStyleOwner.GetBaseColumnStyle(ColumnStyleBase forStyle)
		{
			return this.GetBaseStyle(forStyle);
		}

		string[] ColumnStyleOwner.GetStyleNames()
		{
			return this.GetBaseStyleNames();
		}

		/// <summary>
		/// Supplies the base style for forStyle; may return null when there is none.
		/// </summary>
		protected abstract ColumnStyleBase GetBaseStyle(ColumnStyleBase forStyle);

		protected abstract string[] GetBaseStyleNames();

		#endregion ColumnStyleOwner
	}
}
