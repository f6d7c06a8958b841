/*
 * Narrows CommonItemCollection to CommonImageMap items, providing typed index, name and ViewTag
 * lookups and typed add, insert and remove. The base class keeps owner links and redraws the owner
 * on change.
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
	internal class CommonImageMapCollection : CommonItemCollection {
		internal CommonImageMapCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonImageMap this[int index] {
			get { return (CommonImageMap)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Returns null for an unknown, null or empty name; if names repeat, the first map in list
		/// order is returned.
		/// </summary>
		public CommonImageMap this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonImageMap)InnerList[i] : null;
			}
		}

		/// <summary>
		/// Walks the list front to back and returns the first map with a matching ViewTag, or null
		/// if none has it.
		/// </summary>
		internal CommonImageMap SearchByViewTag(long viewTag) {
			foreach (CommonImageMap item in this.InnerList) {
				if (item.ViewTag == viewTag) {
					return item;
				}
			}
			return null;
		}

		public bool Contains(CommonImageMap item) { return InnerList.Contains(item); }
		public int IndexOf(CommonImageMap item) { return InnerList.IndexOf(item); }
		public int Add(CommonImageMap item) { return List.Add(item); }

		/// <summary>
		/// Adds through InnerList, so each map is validated and owned here and the owner redraws
		/// once when all are in.
		/// </summary>
		public void AddRange(CommonImageMap[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonImageMap item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonImageMap item) { List.Insert(index, item); }
		public void Remove(CommonImageMap item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonImageMap)) {
				throw new ArgumentException("The type of the given value is not 'CommonImageMap'.");
			}
		}
	}
}
