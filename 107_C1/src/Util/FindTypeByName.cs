// Finds a type by its full name, for the find dialog's form class (FindDialog). No part declares it under C1.Util,
// where its caller names it: written from that caller (077_C1 holds another in C1.Win.CalviNix, which also loads the
// executing assembly's references).
using System;
using System.Reflection;

namespace C1.Util
{
	internal static class FindTypeByName
	{
		internal static Type Find(string typeName)
		{
			Type type = Type.GetType(typeName, false);
			if (type != null)
				return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = a.GetType(typeName, false);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
