/*
 * Typed CommonImage collection on top of CommonItemCollection, offering index and name lookup,
 * typed add, insert and remove, and a type check. Owner tracking and redraws come from the base
 * hooks.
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
	internal class CommonImageCollection : CommonItemCollection {
		internal CommonImageCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonImage this[int index] {
			get { return (CommonImage)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Null is returned when no image carries the name, or the name is null or empty. The
		/// earliest matching image wins.
		/// </summary>
		public CommonImage this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonImage)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonImage item) { return InnerList.Contains(item); }
		public int IndexOf(CommonImage item) { return InnerList.IndexOf(item); }
		public int Add(CommonImage item) { return List.Add(item); }

		/// <summary>
		/// Validation and owner assignment run per image here since the hooks are bypassed, and a
		/// single redraw follows the loop.
		/// </summary>
		public void AddRange(CommonImage[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonImage item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonImage item) { List.Insert(index, item); }
		public void Remove(CommonImage item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonImage)) {
				throw new ArgumentException("The type of the given value is not 'CommonImage'.");
			}
		}
	}
}
