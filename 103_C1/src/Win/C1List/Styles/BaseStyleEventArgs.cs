/*
 * Carries the BaseStyle that an event concerns, in a read-only field.
 */
using System;

namespace C1.Win.C1List.Styles
{
	internal class BaseStyleEventArgs : EventArgs 
	{
		internal readonly BaseStyle style;
		internal BaseStyleEventArgs(BaseStyle s)  
		{
			style = s;
		}
	}
}
