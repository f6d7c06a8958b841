namespace C1.FenleVel.NativeSerialization
{
	// INTERNAL
	internal interface IC1NativeSerializable
	{
		/// <summary>
		/// Deserialize must read the items back in the same order Serialize wrote them.
		/// </summary>
#if PRINT_CORE
		// the engine's classes (019, 519) implement the binary form over 019's writer and reader
		void Serialize(NativeWriter writer);
		void Deserialize(NativeReader reader);
#else
		void Serialize(C1WriterBase writer);
		void Deserialize(C1ReaderBase reader);
#endif
	}
}
