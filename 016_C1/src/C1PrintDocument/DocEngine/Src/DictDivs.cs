/*
 * Derives from C1Stack and encodes member types for XML serialization, writing every element under
 * the fixed tag "dv".
 */
using System;
using C1.Util.Xml.Serialization;
using Util_Util = C1.Util.Util;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class DictDivs : C1.Util.C1Stack,Util.Xml.Serialization.IMemberTypeEncoder
	{
		#region IMemberTypeEncoder implementation
		public string TypeToString(object dictDiv)
		{
			return "dv";
		}
		public Type StringToType(string dictItemType)
		{
			if (dictItemType=="dv") return typeof(DictDiv);
			// Only "dv" maps back to DictDiv; other tags give null.
			return null;
		}
		#endregion
		public DictDivs()
		{
		}

	}
}
