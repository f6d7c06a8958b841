// Finds a type by its full name, for the form class a dialog is asked to show (the print document's C1BaseDialog and
// the preview's find dialog, C1FindTextForm). No part declares it under C1.Util, where its callers name it: written
// from those callers (077_C1 holds another in C1.Win.CalviNix, which also loads the executing assembly's references).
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
