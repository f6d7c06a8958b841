namespace C1.FenleVel.NativeSerialization
{
	// INTERNAL
	internal interface IC1NativeSerializable
	{
		/// <summary>
		/// Deserialize must read the items back in the same order Serialize wrote them.
		/// </summary>
		void Serialize(C1WriterBase writer);
		void Deserialize(C1ReaderBase reader);
	}
}
