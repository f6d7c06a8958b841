/*
 * Derives from C1Stack and encodes item types for XML serialization by mapping each item's
 * TypeName to a tag and back.
 */
using System;
using C1.Util.Xml;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class DictDivItems : C1.Util.C1Stack,Util.Xml.Serialization.IMemberTypeEncoder
	{
		#region IMemberTypeEncoder implementation
		public string TypeToString(object dictItem)
		{
			DictItem d = (DictItem)dictItem;
			return d.TypeName;
		}
		public Type StringToType(string dictItemType)
		{
			switch(dictItemType)
			{
				case "im": return typeof(DictItemImage);
				// Any tag other than "im" resolves to null.
				default: return null;
			}
		}
		#endregion
		public DictDivItems()
		{
		}

	}
}
