/*
 * Adapts the base serializer for grid fields. When the target collection is a
 * C1BaseFieldCollection, items are added and cleared through its own Add and Clear, so its insert
 * hooks set owners and change handlers, and the method returns true. Any other collection goes to
 * the base class.
 */
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;

namespace C1.Web.UI.Controls.C1GridView
{
	class C1GridViewSerializer : C1BaseSerializer<C1GridView, C1BaseField, IFooOwnerCollection>
	{
		public C1GridViewSerializer(object serializableObject)
			: base(serializableObject)
		{
		}

		protected override bool OnAddItem(object collection, object item)
		{
			C1BaseFieldCollection col = collection as C1BaseFieldCollection;
			if (col != null)
			{
				col.Add((C1BaseField)item);
				return true;
			}
			return base.OnAddItem(collection, item);
		}

		protected override bool OnClearItems(object collection)
		{
			C1BaseFieldCollection col = collection as C1BaseFieldCollection;
			if (col != null)
			{
				col.Clear();
				return true;
			}
			return base.OnClearItems(collection);
		}
	}
}
