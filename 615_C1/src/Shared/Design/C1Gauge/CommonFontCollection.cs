/*
 * Typed CommonFont view over CommonItemCollection: it adds lookups by index and by name, typed
 * add, insert and remove, and a check that rejects other types. The base class keeps owner links
 * and triggers redraws.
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
	internal class CommonFontCollection : CommonItemCollection {
		internal CommonFontCollection(IGaugeElementOwner owner) : base(owner) {}
		
		public CommonFont this[int index] {
			get { return (CommonFont)(InnerList[index]); }
			set { this.List[index] = value; }
		}
		/// <summary>
		/// A null, empty or unmatched name gives null rather than an exception, and the first of
		/// any duplicate names is chosen.
		/// </summary>
		public CommonFont this[string name] {
			get {
				int i = IndexOf(name);
				return (i >= 0) ? (CommonFont)InnerList[i] : null;
			}
		}
		
		public bool Contains(CommonFont item) { return InnerList.Contains(item); }
		public int IndexOf(CommonFont item) { return InnerList.IndexOf(item); }
		public int Add(CommonFont item) { return List.Add(item); }

		/// <summary>
		/// Stores into InnerList without hooks, so validation and owner setup happen per font here,
		/// followed by a single redraw.
		/// </summary>
		public void AddRange(CommonFont[] items) {
			ArrayList list = this.InnerList;

			foreach (CommonFont item in items) {
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			this.OwnerInner.Redraw(true);
		}
		
		public void Insert(int index, CommonFont item) { List.Insert(index, item); }
		public void Remove(CommonFont item) { List.Remove(item); }

		protected override void OnValidate(object value) {
			if (!(value is CommonFont)) {
				throw new ArgumentException("The type of the given value is not 'CommonFont'.");
			}
		}
	}
}
