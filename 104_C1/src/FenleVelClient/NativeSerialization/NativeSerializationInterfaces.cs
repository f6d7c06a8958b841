/*
 * Objects write themselves to a writer and read themselves back from a reader; the delegates set a
 * referenced object and create objects, one of them from a string.
 */
using System;

namespace C1.FenleVelClient.NativeSerialization
{
	#region Interface (2) 

	internal interface IC1NativeSerializable
	{
		void Serialize(C1WriterBase writer);
		void Deserialize(C1ReaderBase reader);
	}

	#endregion Interface
	#region Delegate (3) 

	internal delegate void SetReferencedObjectDelegate(object v);
	internal delegate object CreateMagicObjectDelegate(string magicInfo);
	internal delegate object CreateObjectDelegate( );
	#endregion Delegate
}
