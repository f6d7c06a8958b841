/*
 * Narrows CommonItemCollection to CommonShadow items with typed index and name lookup, typed add,
 * insert and remove, and a type check. Ownership and redraws are left to the base hooks.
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
	internal class CommonShadowCollection : CommonItemCollection {
		internal CommonShadowCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonShadow this[int index] {
			get { return (CommonShadow)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// A missing, null or empty name produces null. With repeated names, the first shadow in
		/// list order is returned.
		/// </summary>
		public CommonShadow this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonShadow)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonShadow item) { return InnerList.Contains(item); }
		public int IndexOf(CommonShadow item) { return InnerList.IndexOf(item); }
		public int Add(CommonShadow item) { return List.Add(item); }

		/// <summary>
		/// Writes straight to InnerList, so each shadow is validated and owned in the loop and one
		/// redraw follows.
		/// </summary>
		public void AddRange(CommonShadow[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonShadow item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonShadow item) { List.Insert(index, item); }
		public void Remove(CommonShadow item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonShadow)) {
				throw new ArgumentException("The type of the given value is not 'CommonShadow'.");
			}
		}
	}
}
