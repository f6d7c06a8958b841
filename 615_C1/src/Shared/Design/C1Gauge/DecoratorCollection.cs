/*
 * Holds the ordered C1GaugeDecorator items of one C1GaugeBase, which it also exposes as Gauge.
 * Decorators can be found by index, name or ViewTag, reordered with Move, or removed and disposed
 * together. CollectionBase hooks call SetOwner on each decorator as it enters or leaves and then
 * redraw the gauge with Redraw(true). A decorator that already has an owner is refused, so it
 * belongs to one gauge at a time.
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
	internal class DecoratorCollection : System.Collections.CollectionBase {
		private C1GaugeBase _owner;
		
		internal DecoratorCollection(C1GaugeBase owner) {
			_owner = owner;
		}

		internal C1GaugeBase Gauge {
			get { return _owner; }
		}

		public C1GaugeDecorator this[int index] {
			get { return (C1GaugeDecorator)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Uses IndexOf(string), so a missing, null or empty name gives null. If two decorators
		/// share a name, the earlier one is returned.
		/// </summary>
		public C1GaugeDecorator this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (C1GaugeDecorator)InnerList[i] : null;
			}
		}
		
		/// <summary>
		/// Linear scan that returns the first decorator whose ViewTag equals viewTag, or null if
		/// none does.
		/// </summary>
		internal C1GaugeDecorator SearchByViewTag(long viewTag) {
			foreach (C1GaugeDecorator item in this.InnerList) {
				if (item.ViewTag == viewTag) {
					return item;
				}
			}
			return null;
		}

		public bool Contains(C1GaugeDecorator decorator) { return InnerList.Contains(decorator); }
		public bool Contains(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((C1GaugeDecorator)list[i]).Name)) {
					    return true;
				    }
                }
			}
			return false;
		}

		public int IndexOf(C1GaugeDecorator decorator) { return InnerList.IndexOf(decorator); }
		/// <summary>
		/// Matches Name ordinally and case-sensitively. Null or empty names return -1 without
		/// scanning.
		/// </summary>
		public int IndexOf(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((C1GaugeDecorator)list[i]).Name)) {
					    return i;
				    }
                }
			}
			return -1;
		}

		public int Add(C1GaugeDecorator decorator) { return List.Add(decorator); }

		/// <summary>
		/// Validation, storage and owner setup run per item here because InnerList is written
		/// directly. The gauge redraws once after the loop.
		/// </summary>
		public void AddRange(C1GaugeDecorator[] decorators) {
			ArrayList list = this.InnerList;

			foreach (C1GaugeDecorator item in decorators) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}

			_owner.Redraw(true);
		}
		
		public void Insert(int index, C1GaugeDecorator decorator) { List.Insert(index, decorator); }
		public void Remove(C1GaugeDecorator decorator) { List.Remove(decorator); }

		/// <summary>
		/// Clear detaches every decorator and redraws the gauge, and only then is the copied list
		/// used to dispose the decorators. Nothing happens when the collection is already empty.
		/// </summary>
		public void ClearAndDispose() {
			if (this.Count > 0) {
				ArrayList clone = (ArrayList)(this.InnerList.Clone());
				this.Clear();
				for (int i = 0; i < clone.Count; i++) {
					((C1GaugeDecorator)clone[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Reorders InnerList without hooks, so owners stay as they are and only the moved
		/// decorator redraws. Moving 1 to 3 in [A,B,C,D] gives [A,C,D,B].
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
				C1GaugeDecorator item = (C1GaugeDecorator)list[fromIndex];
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

		protected override void OnValidate(object value) {
			if (!(value is C1GaugeDecorator)) {
				throw new ArgumentException("Item does not derive from 'C1GaugeDecorator'.");
			}
		}

		private void ClearItemOwner(object value) {
			((C1GaugeDecorator)value).SetOwner(null);
		}

		/// <summary>
		/// The owner check also catches a second add of the same decorator. Through Add or Insert,
		/// CollectionBase then takes the item out again.
		/// </summary>
		private void SetItemOwner(object value) {
			C1GaugeDecorator decorator = (C1GaugeDecorator)value;
			if (decorator.Owner != null) {
				throw new ApplicationException("This C1GaugeDecorator is already used in some Gauge.");
			}
			decorator.SetOwner(_owner);
		}

	}
}
