/*
 * Restricts CommonItemCollection to CommonGradient items and adds typed lookup by index or name
 * along with typed add, insert and remove. Ownership and redraws flow through the base
 * collection's hooks.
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
	internal class CommonGradientCollection : CommonItemCollection {
		internal CommonGradientCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonGradient this[int index] {
			get { return (CommonGradient)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Resolves the name with the base IndexOf. A miss, including a null or empty name, returns
		/// null, and a repeated name yields its first holder.
		/// </summary>
		public CommonGradient this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonGradient)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonGradient item) { return InnerList.Contains(item); }
		public int IndexOf(CommonGradient item) { return InnerList.IndexOf(item); }
		public int Add(CommonGradient item) { return List.Add(item); }

		/// <summary>
		/// Because InnerList is written directly, each gradient is checked and owned here and the
		/// owner is redrawn only once at the end.
		/// </summary>
		public void AddRange(CommonGradient[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonGradient item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonGradient item) { List.Insert(index, item); }
		public void Remove(CommonGradient item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonGradient)) {
				throw new ArgumentException("The type of the given value is not 'CommonGradient'.");
			}
		}
	}
}
