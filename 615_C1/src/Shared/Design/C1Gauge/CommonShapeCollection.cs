/*
 * Typed CommonShape view of CommonItemCollection that adds index and name lookups, typed add,
 * insert and remove, and rejects other types. The base class handles owner links and redraws.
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
	internal class CommonShapeCollection : CommonItemCollection {
		internal CommonShapeCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonShape this[int index] {
			get { return (CommonShape)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Null comes back for an absent, null or empty name, and the first of any same-named
		/// shapes is returned.
		/// </summary>
		public CommonShape this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonShape)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonShape item) { return InnerList.Contains(item); }
		public int IndexOf(CommonShape item) { return InnerList.IndexOf(item); }
		public int Add(CommonShape item) { return List.Add(item); }

		/// <summary>
		/// Hooks are bypassed here, so validation and owner setup run per shape, and the owner is
		/// redrawn once afterwards.
		/// </summary>
		public void AddRange(CommonShape[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonShape item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonShape item) { List.Insert(index, item); }
		public void Remove(CommonShape item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonShape)) {
				throw new ArgumentException("The type of the given value is not 'CommonShape'.");
			}
		}
	}
}
