/*
 * Serializes a tab strip, handling its own tab collection directly when items are added or the
 * collection is cleared during deserialization. Any other collection is passed to the base
 * serializer.
 */
using System;
using System.Web.UI;
using System.Web;
using C1.Web.UI.Controls.C1TabStrip;

namespace C1.Web.UI.Controls.C1TabStrip
{
	/// <summary>
	/// Server-Side Serializer for C1TabStrip Control.
	/// </summary>
    public class C1TabStripSerializer : C1BaseSerializer<C1TabStrip, C1Tab, C1TabCollection>
    {
		/// <summary>
		/// Contructor.
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		public C1TabStripSerializer(Object obj) : base(obj) {}

		protected override bool OnAddItem(object collection, object item)
		{
			// Returning true tells the base class the item has been added, so it should not try to
			// add it again.
			if (collection is C1TabCollection)
			{
				((C1TabCollection)collection).Add((C1Tab)item);
				return true; 
			}
			return base.OnAddItem(collection, item);
		}

		protected override bool OnClearItems(object collection)
		{
			if (collection is C1TabCollection)
			{
				((C1TabCollection)collection).Clear();
				return true;
			}
			return base.OnClearItems(collection);
		}
    }


}
