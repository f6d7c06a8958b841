/*
 * An owner reports its HostType, receives an ExpressionHostBase through SetHost, and lists child
 * owners of the same interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IScriptHostOwner
	{
		Type HostType { get; }
		void SetHost(ExpressionHostBase host);
		IEnumerable<IScriptHostOwner> GetChildren();
	}
}
