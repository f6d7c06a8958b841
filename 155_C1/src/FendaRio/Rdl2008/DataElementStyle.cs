using System;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Auto is zero. The members match C1.FendaRio.DataElementStyle.
	/// </summary>
	public enum DataElementStyle
	{
		Auto,
		Attribute,
		Element
	}
}
