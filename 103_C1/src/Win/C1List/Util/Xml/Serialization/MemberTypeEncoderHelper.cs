/*
 * Maps types to short names and back through a two-column table, where column 0 holds a Type and
 * column 1 its name. Both lookups scan the rows in order, return the first match, and return null
 * when nothing matches.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Resources;
using System.ComponentModel.Design.Serialization;
using System.Xml.Schema;

namespace C1.Win.C1List.Util.Xml.Serialization
{
    public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		private object[,] _namedTypes;
		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
		}

		// we don't want names of assemblies therefore rewrite this part
		public string TypeToString(object o)
		{
			// Only the exact runtime type matches, so a subclass of a listed type yields null.
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
				if (((Type)_namedTypes[i,0]) == o.GetType())
					return (string)_namedTypes[i,1];
			return null;
		}
        
		public Type StringToType(string str)
		{
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
				if (((string)_namedTypes[i,1]) == str)
					return (Type)_namedTypes[i,0];
			return null;
		}
    }
}
