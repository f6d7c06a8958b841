/*
 * Type descriptor context and service provider that also exposes its Serializer.
 */
using System;
using System.ComponentModel;

namespace C1.FenleVel.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1SerializeContext: ITypeDescriptorContext, IServiceProvider
	{
		Serializer Serializer {get;}
	}
}
