/*
 * Records which primary keys of a rowset's rows are pending as added, deleted or modified, and how
 * keys were renamed, so changes can later be accepted or rejected per row or as a batch. Each of
 * the three state lists is kept sorted so BinarySearch can locate a KeyValue. Accepting mostly
 * sets an entry's Accepted flag rather than removing the entry. ChangeKey rewrites keys in place
 * across the lists, while keyChanges and keyMap remember the first and last accepted key;
 * RejectKeyChange and RejectKeyChanges use these to roll keys back. Every tracking call does
 * nothing while the rowset has no key columns.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace C1.Data
{
	internal class ChangeTracker
	{
		private RowsetBase rowset;

		/// <summary>
		/// Sorted by KeyValue order. AddKey inserts at the complement of the BinarySearch result,
		/// which keeps the order that every lookup in this class relies on.
		/// </summary>
		private ArrayList addedKeys = new ArrayList();

		/// <summary>
		/// Keys of rows marked for deletion. An entry here outranks added and modified in
		/// GetRowState.
		/// </summary>
		private ArrayList deletedKeys = new ArrayList();

		/// <summary>
		/// Keys of rows whose values changed. TrackModified leaves out rows that are already added
		/// or deleted.
		/// </summary>
		private ArrayList modifiedKeys = new ArrayList();

		/// <summary>
		/// Maps each key's current value to a two-slot array. Slot 0 holds the last accepted key or
		/// null, and slot 1 holds the key the row had before its first change.
		/// </summary>
		private SortedList keyChanges = new SortedList();

		/// <summary>
		/// Maps a row's first key to its current key, so a chain A to B to C stays a single entry A
		/// to C.
		/// </summary>
		private SortedList keyMap = new SortedList();

		public ChangeTracker(RowsetBase rowset)
		{
			this.rowset = rowset;
		}

		[SpecialName]
		internal RowsetBase GetRowset()
		{
			return this.rowset;
		}

		[SpecialName]
		private bool HasKeyColumns()
		{
			RowsetField[] array = this.GetRowset().GetColumns();
			return array != null && array.Length > 0;
		}

		public void TrackAdded(DataItem item)
		{
			// Re-adding a key that is already in the list is ignored, because AddKey refuses
			// duplicates.
			if (this.HasKeyColumns() && item != null)
			{
				this.AddKey(this.CreateKey(item), this.addedKeys);
			}
		}

		public void TrackBeforeDelete(DataItem item)
		{
			// The key comes from the values captured before deletion, since the row may no longer
			// hold them.
			if (!this.HasKeyColumns() || item == null || item.PKBeforeDelete == null)
			{
				return;
			}
			KeyValue keyValue = new KeyValue(item.PKBeforeDelete, this.GetRowset());
			// For a row added earlier and not yet accepted or rejected, the deleted values are
			// kept on the added entry's RowValues.
			KeyValue keyValue2 = this.FindKey(keyValue, this.addedKeys);
			if (keyValue2 != null)
			{
				keyValue2.RowValues = item.ValuesBeforeDelete;
			}
			this.AddKey(keyValue, this.deletedKeys);
		}

		public void TrackModified(DataItem item)
		{
			if (!this.HasKeyColumns() || item == null)
			{
				return;
			}
			KeyValue keyValue = this.CreateKey(item);
			// A row pending as added or deleted keeps that state, so a later edit does not also
			// list it as modified.
			if (this.addedKeys.BinarySearch(keyValue) < 0 && this.deletedKeys.BinarySearch(keyValue) < 0)
			{
				this.AddKey(keyValue, this.modifiedKeys);
			}
		}

		public void UntrackRow(DataItem item)
		{
			if (!this.HasKeyColumns() || item == null)
			{
				return;
			}
			KeyValue keyValue = this.CreateKey(item);
			// Accepts the row's pending state, then fixes its current key as the accepted baseline
			// for any recorded key change.
			this.AcceptKey(keyValue);
			int num = this.keyChanges.IndexOfKey(keyValue);
			if (num >= 0)
			{
				this.AcceptKeyChangeAt(num);
			}
		}

		public void ForgetRow(DataItem item)
		{
			if (!this.HasKeyColumns() || item == null)
			{
				return;
			}
			KeyValue keyValue = this.CreateKey(item);
			// Drops only entries not yet accepted, then rolls the key back to its accepted or
			// first value.
			this.RejectKey(keyValue);
			this.RejectKeyChange(keyValue);
		}

		public void AcceptAll()
		{
			if (!this.HasKeyColumns())
			{
				return;
			}
			// Deleted keys go first because accepting a deletion also settles any matching added
			// entry. A row added and deleted before acceptance therefore leaves no trace in either
			// list.
			this.ProcessPending(this.deletedKeys, true);
			this.ProcessPending(this.addedKeys, true);
			this.ProcessPending(this.modifiedKeys, true);
			// After the lists, every recorded key change takes its current key as the new
			// baseline.
			this.AcceptKeyChanges();
		}

		public void RejectAll()
		{
			if (!this.HasKeyColumns())
			{
				return;
			}
			// Unaccepted entries are removed from all three lists before keys are rolled back.
			this.ProcessPending(this.deletedKeys, false);
			this.ProcessPending(this.addedKeys, false);
			this.ProcessPending(this.modifiedKeys, false);
			this.RejectKeyChanges();
		}

		public void ChangeKey(object[] oldValues, object[] newValues)
		{
			if (oldValues == null || newValues == null || oldValues.Length == 0 || newValues.Length == 0)
			{
				return;
			}
			KeyValue k0 = new KeyValue(oldValues, this.GetRowset());
			KeyValue k1 = new KeyValue(newValues, this.GetRowset());
			// Equal old and new keys are ignored. Otherwise list entries are rewritten first, and
			// the change is then recorded for rollback.
			if (k0.CompareTo(k1) != 0)
			{
				this.ReplaceKeyEverywhere(k0, k1);
				this.RecordKeyChange(k0, k1);
			}
		}

		public DataRowStateEnum GetRowState(KeyValue key)
		{
			// Checks deleted, then added, then modified, so a key found in several lists reports
			// the first match. For example, a key in both addedKeys and deletedKeys reads as
			// Deleted. Accepted entries still count, and null or empty keys read as Unchanged.
			DataRowStateEnum result = DataRowStateEnum.Unchanged;
			if (key != null && key.Values.Length > 0)
			{
				if (this.deletedKeys.BinarySearch(key) >= 0)
				{
					result = DataRowStateEnum.Deleted;
				}
				else if (this.addedKeys.BinarySearch(key) >= 0)
				{
					result = DataRowStateEnum.Added;
				}
				else if (this.modifiedKeys.BinarySearch(key) >= 0)
				{
					result = DataRowStateEnum.Modified;
				}
			}
			return result;
		}

		public DataRowStateEnum GetRowStateByValues(object[] values)
		{
			if (values != null && values.Length > 0)
			{
				return this.GetRowState(new KeyValue(values, this.GetRowset()));
			}
			return DataRowStateEnum.Unchanged;
		}

		public ArrayList GetAddedRows()
		{
			ArrayList arrayList = new ArrayList();
			foreach (KeyValue keyValue in this.addedKeys)
			{
				if (this.GetRowState(keyValue) == DataRowStateEnum.Added)
				{
					arrayList.Add(keyValue);
				}
			}
			return arrayList;
		}

		public object[] GetOriginalValues(object[] values)
		{
			// SortedList returns null for an unknown key. In that case the values are not a
			// recorded first key, and a copy of them is returned unchanged.
			object obj = this.keyMap[new KeyValue(values, this.GetRowset())];
			if (obj == null)
			{
				return (object[])values.Clone();
			}
			// Returns a copy of the key the first key now maps to. For example, after A changed to
			// B, passing A yields B.
			return (object[])((KeyValue)obj).Values.Clone();
		}

		public void ClearAll()
		{
			// Discards all tracked state without accepting or rejecting it.
			this.addedKeys.Clear();
			this.deletedKeys.Clear();
			this.modifiedKeys.Clear();
			this.keyChanges.Clear();
			this.keyMap.Clear();
		}

		private KeyValue CreateKey(DataItem item)
		{
			return new KeyValue(item, this.GetRowset().GetColumns());
		}

		private bool AddKey(KeyValue key, ArrayList list)
		{
			// Empty keys are never stored.
			if (key.Count == 0)
			{
				return false;
			}
			int num = list.BinarySearch(key);
			bool result = num < 0;
			if (result)
			{
				// A negative BinarySearch result is the complement of the insertion point; for
				// example, -3 means index 2. A non-negative result means the key is already
				// present, so nothing is added.
				list.Insert(~num, key);
			}
			return result;
		}

		private bool RemoveKey(KeyValue key, ArrayList list)
		{
			int num = list.BinarySearch(key);
			bool result = num >= 0;
			if (result)
			{
				list.RemoveAt(num);
			}
			return result;
		}

		private bool ReplaceKey(KeyValue oldKey, KeyValue newKey, ArrayList list)
		{
			int num = list.BinarySearch(oldKey);
			bool result = num >= 0;
			if (result)
			{
				// The stored entry is changed in place, keeping its Accepted flag and RowValues.
				// The list is re-sorted because the new values may belong at another position.
				KeyValue keyValue = (KeyValue)list[num];
				keyValue.Values = newKey.Values;
				list.Sort();
			}
			return result;
		}

		private KeyValue FindKey(KeyValue key, ArrayList list)
		{
			KeyValue result = null;
			int num = list.BinarySearch(key);
			if (num >= 0)
			{
				result = (KeyValue)list[num];
			}
			return result;
		}

		private void ReplaceKeyEverywhere(KeyValue oldKey, KeyValue newKey)
		{
			// Applied to all three lists, since a row can sit in more than one, such as added and
			// deleted.
			this.ReplaceKey(oldKey, newKey, this.addedKeys);
			this.ReplaceKey(oldKey, newKey, this.modifiedKeys);
			this.ReplaceKey(oldKey, newKey, this.deletedKeys);
		}

		private void AcceptKey(KeyValue key)
		{
			// An unaccepted deletion decides the outcome in three ways. If the matching added
			// entry is also unaccepted, both entries are removed. If the added entry is accepted,
			// only it is removed and the deletion is marked accepted. With no added entry, the
			// deletion is marked accepted and any modified entry is dropped.
			int num = this.deletedKeys.BinarySearch(key);
			if (num >= 0)
			{
				KeyValue keyValue = (KeyValue)this.deletedKeys[num];
				if (!keyValue.Accepted)
				{
					int num2 = this.addedKeys.BinarySearch(keyValue);
					if (num2 >= 0)
					{
						bool accepted = ((KeyValue)this.addedKeys[num2]).Accepted;
						this.addedKeys.RemoveAt(num2);
						if (accepted)
						{
							keyValue.Accepted = true;
						}
						else
						{
							this.deletedKeys.RemoveAt(num);
						}
					}
					else
					{
						keyValue.Accepted = true;
						this.RemoveKey(keyValue, this.modifiedKeys);
					}
				}
			}
			else
			{
				// Without a deletion, an added entry takes precedence over a modified one.
				KeyValue keyValue2 = this.FindKey(key, this.addedKeys);
				if (keyValue2 != null)
				{
					keyValue2.Accepted = true;
				}
				else
				{
					keyValue2 = this.FindKey(key, this.modifiedKeys);
					if (keyValue2 != null)
					{
						keyValue2.Accepted = true;
					}
				}
			}
		}

		private void RejectKey(KeyValue key)
		{
			// Accepted entries survive a reject; only pending entries in each list are removed.
			int num = this.deletedKeys.BinarySearch(key);
			if (num >= 0 && !((KeyValue)this.deletedKeys[num]).Accepted)
			{
				this.deletedKeys.RemoveAt(num);
			}
			num = this.addedKeys.BinarySearch(key);
			if (num >= 0 && !((KeyValue)this.addedKeys[num]).Accepted)
			{
				this.addedKeys.RemoveAt(num);
			}
			num = this.modifiedKeys.BinarySearch(key);
			if (num >= 0 && !((KeyValue)this.modifiedKeys[num]).Accepted)
			{
				this.modifiedKeys.RemoveAt(num);
			}
		}

		private void ProcessPending(ArrayList list, bool accept)
		{
			// Works over a copy because AcceptKey and RejectKey remove entries from the list being
			// enumerated, which would otherwise make the foreach throw.
			list = new ArrayList(list);
			foreach (KeyValue keyValue in list)
			{
				if (!keyValue.Accepted)
				{
					if (accept)
					{
						this.AcceptKey(keyValue);
					}
					else
					{
						this.RejectKey(keyValue);
					}
				}
			}
		}

		private void RecordKeyChange(KeyValue oldKey, KeyValue newKey)
		{
			// When the old key is itself the current key of a recorded change, that entry moves
			// under the new key and keeps its slots. Example: A to B gives keyChanges {B: [null,
			// A]} and keyMap {A: B}. Then B to C gives {C: [null, A]} and {A: C}.
			int num = this.keyChanges.IndexOfKey(oldKey);
			if (num >= 0)
			{
				object[] array = (object[])this.keyChanges.GetByIndex(num);
				this.keyChanges.RemoveAt(num);
				this.keyChanges.Add(new KeyValue(newKey.Values, this.GetRowset()), array);
				KeyValue key = (KeyValue)array[1];
				this.keyMap[key] = new KeyValue(newKey.Values, this.GetRowset());
				return;
			}
			// Otherwise, a new entry is created only if the new key is not already the current key
			// of another recorded change.
			if (this.keyChanges.IndexOfKey(newKey) < 0)
			{
				object[] entry = new object[2];
				entry[1] = new KeyValue(oldKey.Values, this.GetRowset());
				this.keyChanges.Add(new KeyValue(newKey.Values, this.GetRowset()), entry);
				this.keyMap.Add(new KeyValue(oldKey.Values, this.GetRowset()), new KeyValue(newKey.Values, this.GetRowset()));
			}
		}

		private void AcceptKeyChangeAt(int index)
		{
			KeyValue keyValue = (KeyValue)this.keyChanges.GetKey(index);
			object[] array = (object[])this.keyChanges.GetByIndex(index);
			// Stores a new KeyValue for the current key, so later rejects roll back to this point
			// instead of to the first key.
			array[0] = new KeyValue(keyValue.Values, this.GetRowset());
		}

		private void AcceptKeyChanges()
		{
			for (int i = 0; i < this.keyChanges.Count; i++)
			{
				this.AcceptKeyChangeAt(i);
			}
		}

		private void RejectKeyChange(KeyValue key)
		{
			// With no accepted slot, the change is dropped and the row returns to its first key;
			// otherwise the entry is re-keyed under the accepted key. Example: A to B is accepted,
			// then B to C gives {C: [B, A]}. Rejecting C re-keys the entry as B, sets keyMap[A] to
			// B and rewrites C to B in the lists.
			int num = this.keyChanges.IndexOfKey(key);
			if (num >= 0)
			{
				object[] array = (object[])this.keyChanges.GetByIndex(num);
				KeyValue keyValue = array[0] as KeyValue;
				KeyValue keyValue2 = (KeyValue)array[1];
				if (keyValue == null)
				{
					this.keyChanges.RemoveAt(num);
					this.keyMap.Remove(keyValue2);
				}
				else
				{
					this.keyChanges.RemoveAt(num);
					this.keyChanges.Add(new KeyValue(keyValue.Values, this.GetRowset()), array);
					this.keyMap[keyValue2] = new KeyValue(keyValue.Values, this.GetRowset());
				}
				// The key the row returns to: the accepted one if present, else the first key.
				KeyValue keyValue3 = (keyValue != null) ? keyValue : keyValue2;
				if (key.CompareTo(keyValue3) != 0)
				{
					this.ReplaceKeyEverywhere(key, keyValue3);
				}
			}
		}

		private void RejectKeyChanges()
		{
			if (this.keyChanges.Count == 0)
			{
				return;
			}
			// Builds a new table holding only entries that have an accepted slot, each keyed by
			// that slot. Entries never accepted are dropped, and their keyMap mapping is removed.
			SortedList sortedList = new SortedList(this.keyChanges.Capacity);
			for (int i = 0; i < this.keyChanges.Count; i++)
			{
				KeyValue keyValue = (KeyValue)this.keyChanges.GetKey(i);
				object[] array = (object[])this.keyChanges.GetByIndex(i);
				KeyValue keyValue2 = array[0] as KeyValue;
				KeyValue keyValue3 = (KeyValue)array[1];
				if (keyValue2 != null)
				{
					sortedList.Add(new KeyValue(keyValue2.Values, this.GetRowset()), array);
					this.keyMap[keyValue3] = new KeyValue(keyValue2.Values, this.GetRowset());
				}
				else
				{
					this.keyMap.Remove(keyValue3);
				}
				KeyValue keyValue4 = (keyValue2 != null) ? keyValue2 : keyValue3;
				// List entries still carry the current key, so they are rewritten to the restored
				// key when the two differ.
				if (keyValue.CompareTo(keyValue4) != 0)
				{
					this.ReplaceKeyEverywhere(keyValue, keyValue4);
				}
			}
			this.keyChanges = sortedList;
		}
	}
}
