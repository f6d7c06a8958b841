/*
 * Narrows CommonItemCollection to CommonColorMap items, with typed index, name and ViewTag lookups
 * plus typed add, insert and remove. Owner links and redraws are handled by the base hooks.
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
	internal class CommonColorMapCollection : CommonItemCollection {
		internal CommonColorMapCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonColorMap this[int index] {
			get { return (CommonColorMap)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Returns null for a null, empty or absent name; duplicate names resolve to the earliest
		/// match.
		/// </summary>
		public CommonColorMap this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonColorMap)InnerList[i] : null;
			}
		}
		
		/// <summary>
		/// Scans in list order and returns the first map whose ViewTag equals viewTag, or null when
		/// none match or the list is empty.
		/// </summary>
		internal CommonColorMap SearchByViewTag(long viewTag) {
			foreach (CommonColorMap item in this.InnerList) {
				if (item.ViewTag == viewTag) {
					return item;
				}
			}
			return null;
		}

		public bool Contains(CommonColorMap item) { return InnerList.Contains(item); }
		public int IndexOf(CommonColorMap item) { return InnerList.IndexOf(item); }
		public int Add(CommonColorMap item) { return List.Add(item); }

		/// <summary>
		/// Writes InnerList directly, so it does its own validation and owner setup and redraws
		/// once after the loop.
		/// </summary>
		public void AddRange(CommonColorMap[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonColorMap item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonColorMap item) { List.Insert(index, item); }
		public void Remove(CommonColorMap item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonColorMap)) {
				throw new ArgumentException("The type of the given value is not 'CommonColorMap'.");
			}
		}
	}
}
