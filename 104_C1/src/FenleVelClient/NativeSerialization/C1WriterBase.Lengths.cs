namespace C1.FenleVelClient.NativeSerialization
{
	/// <summary>
	/// The writer's member for the length classes (written from C1BinaryWriter, which overrides it, and
	/// the object model's sizes); kept apart so that the bases compile without the object model.
	/// </summary>
	internal abstract partial class C1WriterBase
	{
		/// <summary>A length: its kind, then its value, units, references or expression elements.</summary>
		public abstract void WriteLength(LengthBase v);
	}
}
