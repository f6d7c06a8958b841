/*
 * An ApplicationException subclass that adds no state of its own and offers the usual message,
 * inner-exception and serialization constructors.
 */
using System;

namespace C1.C1Zip.ZLib
{
[Serializable()]
public class ZStreamException : System.ApplicationException
{
	public ZStreamException() : base()
	{
	}

	public ZStreamException(String msg) : base(msg)
	{
	}

	public ZStreamException (String msg, System.Exception x) : base(msg, x)
	{
	}

	/// <summary>
	/// The serializer calls this when rebuilding an instance, as the Serializable attribute
	/// requires.
	/// </summary>
	protected ZStreamException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc) : base(si, sc)
	{
	}

}

}
