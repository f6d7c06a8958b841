using System;
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
	#region Interface (3) 

	#region IC1SerializeContext
	/// <summary>
	/// 	Provides the interface for the context of System.ComponentModel.TypeConverter.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface IC1SerializeContext : ITypeDescriptorContext
	{
		/// <summary>
		/// Lets a type converter that is given this context reach the serializer doing the work.
		/// </summary>
		Serializer Serializer { get; }
	}
	#endregion

	#region IC1SerializableObject
	/// <summary>
	/// 	Provides the interface of serializable object. Such object implements ISerializable interface or  
	///		implements Load/Save methods that process serialization data.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface IC1SerializableObject
	{
		/// <summary>
		/// Under C1TypeSerializationEnum.Default this runs before the serialization data is loaded,
		/// together with SetFaults.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void SetParent(object parent);
		/// <summary>
		/// Invokes after the serialization data is loaded.
		/// </summary>
		/// <param name="serializer">The deserializer object.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void AfterDeserialization(SerializerBase serializer);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		string Text { get; set; }
	}
	#endregion

	#endregion Interface
	#region Enum (1) 

	/// <summary>
	/// 	The C1 type serialization enum.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal enum C1TypeSerializationEnum
	{
		/// <summary>
		/// None is 0, so default(C1TypeSerializationEnum) is None rather than Default, which is 1.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		None, //## not defined
		/// <summary>
		/// SetParent, SetFaults invoke before the serialization data loads.
		/// Then SerializeXXX, DeserializeXXX. AfterDeserialization invoke after the serialization data is loaded.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		Default,
		/// <summary>
		/// AfterDeserialization invokes will not invoke. In expected SerializeContent, DeserializeContent
		/// methods process whole serialization data.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		Content
	}

	#endregion Enum
}
