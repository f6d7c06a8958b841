/*
 * Supplies the shared behavior of the named-item collections: name lookup, ordered moves, disposal
 * of all items, and the hooks that keep each CommonItem's OwnerInner set to the collection's
 * IGaugeElementOwner. Subclasses add typed members and a type check. Their AddRange reuses
 * SetItemOwner and OwnerInner, which is why those are internal. Every hook-driven change ends with
 * Redraw(true) on the owner.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Resources;
using System.CodeDom;

namespace C1.Shared.Design.C1Gauge {
	internal class CommonItemCollection : System.Collections.CollectionBase {
		private IGaugeElementOwner _owner;
		
		internal CommonItemCollection(IGaugeElementOwner owner) {
			_owner = owner;
		}
		
		/// <summary>
		/// Null or empty names are never matched. Otherwise the comparison is ordinal and
		/// case-sensitive, so "Rim" does not match "rim".
		/// </summary>
		public bool Contains(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((CommonItem)list[i]).Name)) {
					    return true;
				    }
                }
			}
			return false;
		}

		public int IndexOf(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((CommonItem)list[i]).Name)) {
					    return i;
				    }
                }
			}
			return -1;
		}
		
		/// <summary>
		/// The items are copied first because Clear empties InnerList. Each copied item is disposed
		/// only after Clear has detached the owners and redrawn. An empty collection is left alone
		/// and not redrawn.
		/// </summary>
		public void ClearAndDispose() {
			if (this.Count > 0) {
				ArrayList clone = (ArrayList)(this.InnerList.Clone());
				this.Clear();
				for (int i = 0; i < clone.Count; i++) {
					((CommonItem)clone[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Reorders InnerList without running hooks, so only the moved item redraws. Moving 0 to 2
		/// in [A,B,C] gives [B,C,A].
		/// </summary>
		public void Move(int fromIndex, int toIndex) {
			ArrayList list = this.InnerList;

			if (fromIndex < 0 || fromIndex >= list.Count) {
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex) {
				if (toIndex < 0 || toIndex >= list.Count) {
					throw new ArgumentOutOfRangeException("toIndex");
				}
				CommonItem item = (CommonItem)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
                item.Redraw();
			}
		}

		protected override void OnInsertComplete(int index, object value) {
			this.SetItemOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnRemoveComplete(int index, object value) {
			this.ClearItemOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			this.ClearItemOwner(oldValue);
			this.SetItemOwner(newValue);
			_owner.Redraw(true);
		}

		/// <summary>
		/// OnClear runs before InnerList is emptied, which is why it can still walk the items to
		/// detach them.
		/// </summary>
		protected override void OnClear() {
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++) {
				this.ClearItemOwner(list[i]);
			}
		}

		protected override void OnClearComplete() {
			_owner.Redraw(true);
		}

		internal IGaugeElementOwner OwnerInner {
			get { return _owner; }
		}
		
		internal void ClearItemOwner(object value) {
			((CommonItem)value).OwnerInner = null;
		}

		internal void SetItemOwner(object value) {
			CommonItem item = (CommonItem)value;
			if (item.OwnerInner != null) {
				throw new ApplicationException("This CommonItem has already been added to another collection.");
			}
			item.OwnerInner = _owner;
		}

		/// <summary>
		/// Appends names in list order and skips items whose name is empty, so items named "A", "",
		/// "A" add "A" twice.
		/// </summary>
		internal void AddItemNames(IList list) {
			ArrayList items = this.InnerList;

			for (int i = 0; i < items.Count; i++) {
				CommonItem item = (CommonItem)items[i];
				if (item.Name.Length > 0) {
					list.Add(item.Name);
				}
			}
		}

	}
}
