using System;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The base of a tag's input settings (text, number, date, list, check box), in the form its
	/// subclasses in Internals_Foo.cs and TagNumericInputParams.cs override: native serialization of
	/// their properties and AssignFrom. 102_C1's copy (ICloneable and AssignFrom only) and 292_C1's
	/// (another serializer's ObjectWriter/ReaderBase) are older versions; written from the callers.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal abstract class TagInputParams : ICloneable, IC1NativeSerializable
	{
		public TagInputParams()
		{
		}

		/// <summary>Writes the properties (the base has none of its own).</summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		/// <summary>Reads the property the reader stands on; the base knows none.</summary>
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
		}

		/// <summary>Copies the settings from source; each subclass copies its own.</summary>
		public virtual void AssignFrom(TagInputParams source)
		{
		}

		/// <summary>A new object of the same type with the same settings.</summary>
		public TagInputParams Clone()
		{
			TagInputParams inst = (TagInputParams)GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
			inst.AssignFrom(this);
			return inst;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}
}
