/*
 * Holds the ordered C1GaugeClipping items of one IGaugeElementOwner and keeps each item's
 * OwnerInner pointing at that owner while it is a member. Changes made through List trigger the
 * CollectionBase hooks, which set or clear OwnerInner and call Redraw(true) on the owner. Setting
 * the owner fails for an item that already has one, which blocks sharing a clipping between
 * collections or adding it twice.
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
	internal class ClippingCollection : System.Collections.CollectionBase {
		private IGaugeElementOwner _owner;
		
		internal ClippingCollection(IGaugeElementOwner owner) {
			_owner = owner;
		}
		
		public C1GaugeClipping this[int index] {
			get { return (C1GaugeClipping)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		
		public bool Contains(C1GaugeClipping item) { return InnerList.Contains(item); }
		public int IndexOf(C1GaugeClipping item) { return InnerList.IndexOf(item); }
		public int Add(C1GaugeClipping item) { return List.Add(item); }

		public void AddRange(C1GaugeClipping[] items) {
			ArrayList list = this.InnerList;

			foreach (C1GaugeClipping item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}

			_owner.Redraw(true);
		}
		
		public void Insert(int index, C1GaugeClipping item) { List.Insert(index, item); }
		public void Remove(C1GaugeClipping item) { List.Remove(item); }

		/// <summary>
		/// When both indexes match, the call does nothing, so only fromIndex is range-checked.
		/// Moving index 3 to 1 in [A,B,C,D] yields [A,D,B,C].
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
				C1GaugeClipping item = (C1GaugeClipping)list[fromIndex];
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

		protected override void OnClear() {
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++) {
				this.ClearItemOwner(list[i]);
			}
		}

		protected override void OnClearComplete() {
            _owner.Redraw(true);
		}

		/// <summary>
		/// A null value is not a C1GaugeClipping either, so null items are refused with
		/// ArgumentException here rather than stored.
		/// </summary>
		protected override void OnValidate(object value) {
			if (!(value is C1GaugeClipping)) {
				throw new ArgumentException("Item does not derive from 'C1GaugeClipping'.");
			}
		}

		private void ClearItemOwner(object value) {
			((C1GaugeClipping)value).OwnerInner = null;
		}

		/// <summary>
		/// CollectionBase removes the just-inserted item again when OnInsertComplete throws. A
		/// failed owner check through Add or Insert therefore leaves the list as it was.
		/// </summary>
		private void SetItemOwner(object value) {
			C1GaugeClipping item = (C1GaugeClipping)value;
			if (item.OwnerInner != null) {
				throw new ApplicationException("This C1GaugeClipping has already been added to another collection.");
			}
			item.OwnerInner = _owner;
		}

	}
}
