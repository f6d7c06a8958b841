/*
 * Narrows CommonItemCollection to CommonBorder items by adding typed index and name lookups, typed
 * add, insert and remove, and a type check. Owner tracking and redraws come from the base hooks.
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
	internal class CommonBorderCollection : CommonItemCollection {
		internal CommonBorderCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonBorder this[int index] {
			get { return (CommonBorder)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Looks up by name through the base IndexOf. A null, empty or unknown name yields null
		/// instead of throwing, and with duplicate names the first one wins.
		/// </summary>
		public CommonBorder this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonBorder)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonBorder item) { return InnerList.Contains(item); }
		public int IndexOf(CommonBorder item) { return InnerList.IndexOf(item); }
		public int Add(CommonBorder item) { return List.Add(item); }

		/// <summary>
		/// Bypasses the insert hooks, so it validates and sets owners itself and redraws the shared
		/// owner once at the end.
		/// </summary>
		public void AddRange(CommonBorder[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonBorder item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonBorder item) { List.Insert(index, item); }
		public void Remove(CommonBorder item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonBorder)) {
				throw new ArgumentException("The type of the given value is not 'CommonBorder'.");
			}
		}
	}
}
