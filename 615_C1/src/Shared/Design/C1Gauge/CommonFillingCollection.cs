/*
 * Narrows CommonItemCollection to CommonFilling items with typed indexers and typed add, insert
 * and remove. A type check guards every write made through List. Owner links and redraws stay with
 * the base class.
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
	internal class CommonFillingCollection : CommonItemCollection {
		internal CommonFillingCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonFilling this[int index] {
			get { return (CommonFilling)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// Gives null when the base IndexOf finds nothing, including for a null or empty name. When
		/// names repeat, the first match is returned.
		/// </summary>
		public CommonFilling this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonFilling)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonFilling item) { return InnerList.Contains(item); }
		public int IndexOf(CommonFilling item) { return InnerList.IndexOf(item); }
		public int Add(CommonFilling item) { return List.Add(item); }

		/// <summary>
		/// Skips the base insert hooks, so each filling is validated and owned here, and the owner
		/// redraws once after the last item.
		/// </summary>
		public void AddRange(CommonFilling[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonFilling item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonFilling item) { List.Insert(index, item); }
		public void Remove(CommonFilling item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonFilling)) {
				throw new ArgumentException("The type of the given value is not 'CommonFilling'.");
			}
		}
	}
}
