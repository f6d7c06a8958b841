using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// TagListInputParamsItem class.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class TagListInputParamsItem : NamedCollectionItem
	{
		#region Constants and variables

		/// <summary>
		/// Redeclared with "new" so that this class's property ids start at 1001 and stay apart
		/// from the ids the base class reads and writes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		private const int c_pidValue = c_pidFirst;

		/// <summary>
		/// Value
		/// </summary>
		[XmlElement("Value")]
		[C1CheckSerializable]
		[C1IgnoreDeserializeError]
		[C1TypeSerializationAttribute(C1TypeSerializationEnum.Default)]
		private object _value;
		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the TagListInputParamsItem class.
		/// </summary>
		internal TagListInputParamsItem()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the TagListInputParamsItem class.
		/// </summary>
		/// <param name="name">The key name of the TagListInputParamsItem.</param>
		/// <param name="value">The value name of the TagListInputParamsItem.</param>
		public TagListInputParamsItem(string name, object value)
			: base()
		{
			this.Name = name;
			this._value = value;
		}

		#endregion

		#region overrides

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// A null value is not written at all, so after loading it stays at the field default,
			// which is null.
			writer.WriteObjectPropIfNotNull(c_pidValue, _value);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			int pid = reader.PropId;

			// Any id other than the value's own goes to the base class, so the base properties are
			// still read from the same stream.
			if (pid == c_pidValue)
				this._value = reader.ReadObject();
			else
				base.NS_DeserializeProp(reader);
		}

		/// <summary>
		/// Assigns this <see cref="TagListInputParamsItem"/> instance
		/// from another <see cref="NamedCollectionItem"/> instance.
		/// </summary>
		/// <param name="source">The <see cref="NamedCollectionItem"/> to assign from.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source of any other type is ignored and leaves the value unchanged. The name is
			// not copied here.
			TagListInputParamsItem tsrc = source as TagListInputParamsItem;
			if (tsrc != null)
				_value = tsrc._value;
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="Object"/>.
		/// </summary>		
		/// <returns>The name of the <see cref="TagListInputParamsItem"/> instance, or string representation of the value 
		/// if the name is empty.</returns>
		public override string ToString()
		{
			// Null and empty names both fall back to the value's text, and to an empty string when
			// the value is null too.
			if (string.IsNullOrEmpty(Name))
				return (_value != null) ? _value.ToString() : string.Empty;

			return Name;
		}

		#endregion

		#region public
		/// <summary>
		/// The value contained in the TagListInputParamsItem object.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				this._value = value;
			}
		}

		#endregion

	}
}
