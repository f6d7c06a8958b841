/*
 * Keeps an ordered list of C1GaugeCapCircle items for one C1GaugeCap and keeps each item's owner
 * link in step with its membership. Adds, inserts and replacements made through List run the
 * CollectionBase hooks. Those hooks attach the cap as owner and ask it to redraw, and removals and
 * clears detach the owner. An item that already has an owner is refused, so a circle can sit in
 * only one collection at a time.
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
	internal class CapCircleCollection : System.Collections.CollectionBase {
		private C1GaugeCap _owner;
		
		internal CapCircleCollection(C1GaugeCap owner) {
			_owner = owner;
		}
		
		/// <summary>
		/// Reads go straight to InnerList, while the setter goes through List so that OnValidate
		/// and OnSetComplete run and the owner links are swapped.
		/// </summary>
		public C1GaugeCapCircle this[int index] {
			get { return (C1GaugeCapCircle)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		
		public bool Contains(C1GaugeCapCircle item) { return InnerList.Contains(item); }
		public int IndexOf(C1GaugeCapCircle item) { return InnerList.IndexOf(item); }
		public int Add(C1GaugeCapCircle item) { return List.Add(item); }

		/// <summary>
		/// Writes to InnerList directly and skips the per-item hooks. Each item is therefore
		/// validated and given an owner here, and the cap redraws once after the loop instead of
		/// once per item.
		/// </summary>
		public void AddRange(C1GaugeCapCircle[] items) {
			ArrayList list = this.InnerList;

			foreach (C1GaugeCapCircle item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}

			_owner.Redraw();
		}
		
		public void Insert(int index, C1GaugeCapCircle item) { List.Insert(index, item); }
		public void Remove(C1GaugeCapCircle item) { List.Remove(item); }

		/// <summary>
		/// Moving 0 to 2 in [A,B,C,D] removes A to give [B,C,D], then inserts it at 2, giving
		/// [B,C,A,D]. No hook runs and owners stay as they are.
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
				C1GaugeCapCircle item = (C1GaugeCapCircle)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
                item.Redraw();
			}
		}
		
		protected override void OnInsertComplete(int index, object value) {
			this.SetItemOwner(value);
            _owner.Redraw();
		}

        protected override void OnRemoveComplete(int index, object value) {
			this.ClearItemOwner(value);
            _owner.Redraw();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			this.ClearItemOwner(oldValue);
			this.SetItemOwner(newValue);
            _owner.Redraw();
		}

		protected override void OnClear() {
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++) {
				this.ClearItemOwner(list[i]);
			}
		}

		protected override void OnClearComplete() {
            _owner.Redraw();
		}

		protected override void OnValidate(object value) {
			if (!(value is C1GaugeCapCircle)) {
				throw new ArgumentException("Item does not derive from 'C1GaugeCapCircle'.");
			}
		}

		private void ClearItemOwner(object value) {
			((C1GaugeCapCircle)value).SetOwner(null);
		}

		private void SetItemOwner(object value) {
			C1GaugeCapCircle item = (C1GaugeCapCircle)value;
			if (item.Owner != null) {
				throw new ApplicationException("This C1GaugeCapCircle has already been added to another collection.");
			}
			item.SetOwner(_owner);
		}

	}
}
