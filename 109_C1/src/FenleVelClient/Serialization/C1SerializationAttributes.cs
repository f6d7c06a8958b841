using System;

namespace C1.FenleVelClient.Serialization
{
	/// <summary>
	/// Specifies how a member should be serialized.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1TypeSerializationAttribute : Attribute
	{
		/// <summary>
		/// The serialization kind given to the constructor; it cannot be changed afterwards.
		/// </summary>
		private Types _sType;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TypeSerializationAttribute"/> class.
		/// </summary>
		/// <param name="type">How a member should be serialized.</param>
		public C1TypeSerializationAttribute( Types type )
		{
			this._sType = type;
		}

		/// <summary>
		/// Returns a human-readable text representation of the <see cref="C1TypeSerializationAttribute"/> object.
		/// </summary>
		/// <returns>Human-readable text representation of the <see cref="C1TypeSerializationAttribute"/> object.</returns>
		public override string ToString()
		{
			return _sType.ToString();
		}
		/// <summary>
		/// Gets stored <see cref="Types"/> value passed to constructor.
		/// </summary>
		public Types Type
		{
			get
			{
				return _sType;
			}
		}
	}

	/// <summary>
	/// Specifies how a collection or array should be serialized.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1CollectionSerializationAttribute : Attribute
	{
		/// <summary>
		/// Whether each item is written as a reference rather than as its own content.
		/// </summary>
		private bool _itemsAreReferences;
		/// <summary>
		/// Whether items of this collection are the targets that references elsewhere point to.
		/// </summary>
		private bool _itemsAreReferencesDest;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CollectionSerializationAttribute"/> class.
		/// </summary>
		/// <param name="itemsAreReferences">whether or not elements of a collection or an array should be serialize as references.</param>
		/// <param name="itemsAreReferencesDest">whether or not elements of this collection or array are referenced.</param>
		public C1CollectionSerializationAttribute( bool itemsAreReferences, bool itemsAreReferencesDest )
		{
			this._itemsAreReferences = itemsAreReferences;
			this._itemsAreReferencesDest = itemsAreReferencesDest;
		}

		/// <summary>
		/// Gets whether or not elements of a collection or an array should be serialize as references.
		/// </summary>
		public bool ItemsAreReferences
		{
			get
			{
				return _itemsAreReferences;
			}
		}

		/// <summary>
		/// Gets whether or not elements of this collection or array are referenced.
		/// </summary>
		public bool ItemsAreReferencesDest
		{
			get
			{
				return _itemsAreReferencesDest;
			}
		}
	}

	/// <summary>
	/// Specifies that a member is parent of an object.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1ParentReferenceAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ParentReferenceAttribute"/> class.
		/// </summary>
		public C1ParentReferenceAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies how a class should be serialized.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
	internal sealed class C1ClassSerializationAttribute : Attribute
	{
		/// <summary>
		/// When true, the class is not turned into a single string by default.
		/// </summary>
		private bool _defaultSerializationOff;
		/// <summary>
		/// Left false by the one-argument constructor, so the TypeConverter attribute is honoured
		/// unless a caller opts out.
		/// </summary>
		private bool _bIgnoreTypeConverter;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ClassSerializationAttribute"/> class.
		/// </summary>
		/// <param name="defaultSerializationOff">if <c>true</c>, default serialization is turned off for the class (cannot be serialized to string).</param>
		public C1ClassSerializationAttribute( bool defaultSerializationOff )
		{
			this._defaultSerializationOff = defaultSerializationOff;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ClassSerializationAttribute"/> class.
		/// </summary>
		/// <param name="defaultSerializationOff">if <c>true</c>, default serialization is turned off for the class (cannot be serialized to string).</param>
		/// <param name="ignoreTypeConverter">if <c>true</c>, ignore <see cref="System.ComponentModel.TypeConverter"/> attribute for the class.</param>
		public C1ClassSerializationAttribute( bool defaultSerializationOff, bool ignoreTypeConverter )
		{
			this._defaultSerializationOff = defaultSerializationOff;
			this._bIgnoreTypeConverter = ignoreTypeConverter;
		}

		/// <summary>
		/// Gets a value indicating if default serialization is turned off for the class (cannot be serialized to string).
		/// </summary>
		public bool DefaultSerializationOff
		{
			get
			{
				return _defaultSerializationOff;
			}
		}

		/// <summary>
		/// Gets a value indicating if <see cref="System.ComponentModel.TypeConverter"/> attribute should be ignored for the class.
		/// </summary>
		public bool IgnoreTypeConverter
		{
			get
			{
				return _bIgnoreTypeConverter;
			}
		}
	}

	/// <summary>
	/// Specifies that a member is serialized as reference and should be deserialized last of all.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1ReferenceAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ReferenceAttribute"/> class.
		/// </summary>
		public C1ReferenceAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that this object is referenced and should be deserialized last of all.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1ReferenceDestAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ReferenceDestAttribute"/> class.
		/// </summary>
		public C1ReferenceDestAttribute()
		{
		}
	}

	/// <summary>
	/// Indicates that a member should be serialized as simple type (normal property or attribute)
	/// even if <see cref="C1TypeSerializationAttribute"/> is specified for this member.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1SerializeContentAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1SerializeContentAttribute"/> class.
		/// </summary>
		public C1SerializeContentAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that a member should be checked for serializability. If it is not serializable, a <see cref="System.Reflection.TargetException"/>
	/// is thrown. The member should be of any reference type.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1CheckSerializableAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CheckSerializableAttribute"/> class.
		/// </summary>
		public C1CheckSerializableAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that exceptions occured while member deserialization should be ignored and loading should continue.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1IgnoreDeserializeErrorAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1IgnoreDeserializeErrorAttribute"/> class.
		/// </summary>
		public C1IgnoreDeserializeErrorAttribute()
		{
		}
	}
}
