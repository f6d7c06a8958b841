/*
 * Holds the ordered C1GaugeBase items of one GaugeContainer and keeps each gauge's GaugeContainer
 * property set to that container while it is a member. Gauges can be looked up by index, name or
 * ViewTag, reordered, or removed and disposed together. When a gauge joins through the hooks or
 * AddRange, it is also registered with the container's IContainer under a unique name, provided it
 * has no Site yet and the container is not initializing. Every hook-driven change then redraws the
 * container with Redraw(true).
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Resources;
using System.CodeDom;

namespace C1.Shared.Design.C1Gauge {
	internal class GaugeCollection : System.Collections.CollectionBase {
		private GaugeContainer _owner;
		
		internal GaugeCollection(GaugeContainer owner) {
			_owner = owner;
		}

		internal GaugeContainer GaugeContainer {
			get { return _owner; }
		}

		public C1GaugeBase this[int index] {
			get { return (C1GaugeBase)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Null when the name is null, empty or not found; the first gauge with that name wins.
		/// </summary>
		public C1GaugeBase this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (C1GaugeBase)InnerList[i] : null;
			}
		}
		
		/// <summary>
		/// Returns the first gauge in list order whose ViewTag equals viewTag, or null on an empty
		/// list or no match.
		/// </summary>
		internal C1GaugeBase SearchByViewTag(long viewTag) {
			foreach (C1GaugeBase item in this.InnerList) {
				if (item.ViewTag == viewTag) {
					return item;
				}
			}
			return null;
		}

		public bool Contains(C1GaugeBase gauge) { return InnerList.Contains(gauge); }
		public bool Contains(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((C1GaugeBase)list[i]).Name)) {
					    return true;
				    }
                }
			}
			return false;
		}

		public int IndexOf(C1GaugeBase gauge) { return InnerList.IndexOf(gauge); }
		public int IndexOf(string name) {
			if (!string.IsNullOrEmpty(name)) {
                ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++) {
                    if (string.Equals(name, ((C1GaugeBase)list[i]).Name)) {
					    return i;
				    }
                }
			}
			return -1;
		}
		
		public int Add(C1GaugeBase gauge) { return List.Add(gauge); }

		/// <summary>
		/// Each gauge is validated, stored and attached here, including any IContainer
		/// registration. The container redraws once at the end rather than per gauge.
		/// </summary>
		public void AddRange(C1GaugeBase[] gauges) {
			ArrayList list = this.InnerList;

			foreach (C1GaugeBase item in gauges) {
				this.OnValidate(item);
				list.Add(item);
				this.SetGaugeOwner(item);
			}

			_owner.Redraw(true);
		}
		
		public void Insert(int index, C1GaugeBase gauge) { List.Insert(index, gauge); }
		public void Remove(C1GaugeBase gauge) { List.Remove(gauge); }

		/// <summary>
		/// Copies the list before Clear so the gauges can still be disposed after Clear has
		/// detached them from the container.
		/// </summary>
		public void ClearAndDispose() {
			if (this.Count > 0) {
				ArrayList clone = (ArrayList)(this.InnerList.Clone());
				this.Clear();
				for (int i = 0; i < clone.Count; i++) {
					((C1GaugeBase)clone[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Unlike the item collections, the moved gauge redraws with Redraw(true), and equal
		/// indexes only need fromIndex to be in range. Moving 2 to 0 in [A,B,C] gives [C,A,B].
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
				C1GaugeBase gauge = (C1GaugeBase)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, gauge);
                gauge.Redraw(true);
			}
		}

		protected override void OnInsertComplete(int index, object value) {
			this.SetGaugeOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnRemoveComplete(int index, object value) {
			this.ClearGaugeOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			this.ClearGaugeOwner(oldValue);
			this.SetGaugeOwner(newValue);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Runs while InnerList still holds the gauges, clearing each gauge's container link before
		/// the list is emptied.
		/// </summary>
		protected override void OnClear() {
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++) {
				this.ClearGaugeOwner(list[i]);
			}
		}

		protected override void OnClearComplete() {
			_owner.Redraw(true);
		}

		protected override void OnValidate(object value) {
			if (!(value is C1GaugeBase)) {
				throw new ArgumentException("Item does not derive from 'C1GaugeBase'.");
			}
		}

		private void ClearGaugeOwner(object value) {
			((C1GaugeBase)value).GaugeContainer = null;
		}

		/// <summary>
		/// Throws ApplicationException for a gauge that already has a container, which also blocks
		/// adding the same gauge twice. Through Add or Insert, CollectionBase then removes the item
		/// again.
		/// </summary>
		private void SetGaugeOwner(object value) {
			C1GaugeBase gauge = (C1GaugeBase)value;
			if (gauge.GaugeContainer != null) {
				throw new ApplicationException("The Gauge has already been added to some container.");
			}
			gauge.GaugeContainer = _owner;

			//  オーナーに関連づけても、現状 Site はセットされない模様。
			//  OnComponentAdding/OnComponentAdded をオーバーライドしないデザイナの場合
			//  Container 側で Add を呼び出さないと、 Site = null のままになる。
			//  つまり、非表示コンポーネントの設定が無視される。
			if (gauge.Site == null && !_owner.Initializing) {
				// GaugeUtil.CreateUniqueName derives the name passed to Add from the container and
				// the gauge's StoredName. Nothing is registered while the owner is initializing or
				// has no IContainer.
				IContainer container = _owner.Container;
				if (container != null) {
					container.Add(gauge, GaugeUtil.CreateUniqueName(container, gauge.StoredName));
				}
			}
		}


	}
}
