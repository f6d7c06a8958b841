/*
 * Declares attribute classes that mark fields, properties or classes with serialization options.
 * Each one only stores the values given to its constructor and returns them through read-only
 * getters; reading and acting on them happens elsewhere. EditorBrowsableState.Never keeps these
 * types and members out of IntelliSense listings. Every attribute here sets AllowMultiple to
 * false, so a member or class carries at most one instance of each.
 */
using System;
using System.ComponentModel;
using XmlWriter = System.Xml.XmlWriter;

namespace C1.FenleVelClient.Serialization
{
	// tell external entities to ignore stuff we don't want to document
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	internal sealed class C1IgnoreTypeConverterAttribute: Attribute
	{
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1IgnoreTypeConverterAttribute()
		{
		}
	}

    /// <summary>
    /// Holds a single C1TypeSerializationEnum value, fixed at construction.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	internal sealed class C1TypeSerializationAttribute: Attribute
	{
		C1TypeSerializationEnum type;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1TypeSerializationAttribute(C1TypeSerializationEnum type)
		{
			this.type = type;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Returns the enum member's name, so the attribute prints as its serialization kind.
			return type.ToString();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1TypeSerializationEnum Type
		{
			get { return type; }
		}
	}

    /// <summary>
    /// Describes how a collection member's items are treated, and optionally a table of alias names
    /// paired with types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal sealed class C1CollectionSerializationAttribute : Attribute
	{
        /// <summary>
        /// Passing null for the params array leaves aliases and types null, so with this
        /// constructor both Aliases and Types read back as null.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1CollectionSerializationAttribute(bool itemsAreReferences, bool itemsAreReferencesDest)
			: this(itemsAreReferences, itemsAreReferencesDest, null)
		{
		}

        /// <summary>
        /// typesTable holds alternating alias and type entries, for example { "A", typeof(X), "B",
        /// typeof(Y) }.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1CollectionSerializationAttribute(bool itemsAreReferences, bool itemsAreReferencesDest, params object[] typesTable)
		{
			this.itemsAreReferences = itemsAreReferences;
			this.itemsAreReferencesDest = itemsAreReferencesDest;
			// A null or empty table leaves both arrays null rather than empty.
			if (typesTable != null && typesTable.Length > 0)
			{
				// An odd length cannot form whole alias and type pairs, so it is rejected with
				// ArgumentException.
				if (typesTable.Length % 2 != 0)
					throw new ArgumentException();
				// Each pair fills one slot, so both arrays get half the table length. The
				// four-entry example above gives two aliases and two types.
				aliases = new string[typesTable.Length / 2];
				types = new Type[typesTable.Length / 2];
				for (int i = 0; i < aliases.Length; i++)
				{
					// Even positions are cast to string and odd positions to Type. An entry of the
					// wrong kind throws InvalidCastException.
					aliases[i] = (string)typesTable[i * 2];
					types[i] = (Type)typesTable[i * 2 + 1];
				}
			}
		}

        /// <summary>
        /// Shorthand for a single pair with both reference flags false, producing one-element
        /// Aliases and Types arrays.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1CollectionSerializationAttribute(string alias, Type type)
			: this(false, false,
			alias,
			type)
		{
		}

		bool itemsAreReferences;
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ItemsAreReferences
		{
			get { return itemsAreReferences; }
		}

		bool itemsAreReferencesDest;
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ItemsAreReferencesDest
		{
			get { return itemsAreReferencesDest; }
		}
		string[] aliases;
		/// <summary>
		/// Aliases and Types share indices, so Aliases[i] names Types[i]. Both return the stored
		/// arrays themselves.
		/// </summary>
		public string[] Aliases
		{
			get { return aliases; }
		}

		private Type[] types;
		public Type[] Types
		{
			get { return types; }
		}
	}

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal sealed class C1ParentReferenceAttribute: Attribute
	{
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1ParentReferenceAttribute()
		{
		}
	}

    /// <summary>
    /// Applies to classes only. It carries three flags, and each defaults to false whenever a
    /// constructor leaves it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal sealed class C1ClassSerializationAttribute: Attribute
	{
		bool defaultSerializationOff = false;
		bool ignoreTypeConverter = false;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1ClassSerializationAttribute(bool defaultSerializationOff): base()
		{
			this.defaultSerializationOff = defaultSerializationOff;
		}

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1ClassSerializationAttribute(bool defaultSerializationOff, bool ignoreTypeConverter): base()
		{
			this.defaultSerializationOff = defaultSerializationOff;
			this.ignoreTypeConverter = ignoreTypeConverter;
		}

		// the form LayoutChangeBase names: a class whose properties may have protected setters
		bool allowProtectedPropertySetter = false;

        /// <summary>
        /// When a call supplies one or two arguments, C# prefers the earlier overloads, because
        /// this one would need a default filled in. It is therefore chosen for a call with no
        /// arguments, with three, or with named arguments that the earlier overloads cannot match.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1ClassSerializationAttribute(bool defaultSerializationOff = false, bool ignoreTypeConverter = false, bool allowProtectedPropertySetter = false): base()
		{
			this.defaultSerializationOff = defaultSerializationOff;
			this.ignoreTypeConverter = ignoreTypeConverter;
			this.allowProtectedPropertySetter = allowProtectedPropertySetter;
		}

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool AllowProtectedPropertySetter
		{
			get { return allowProtectedPropertySetter; }
		}

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool DefaultSerializationOff
		{
			get { return defaultSerializationOff; }
		}

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IgnoreTypeConverter
		{
			get { return ignoreTypeConverter; }
		}
	}

    /// <summary>
    /// A marker attribute with no data; only its presence on a field or property matters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal sealed class C1ReferenceAttribute: Attribute
	{
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1ReferenceAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the content of a member is serialized (joined from 109_C1's older copy of
	/// these attributes, C1SerializationAttributes.cs).
	/// </summary>
	[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false )]
	internal sealed class C1SerializeContentAttribute : Attribute
	{
		public C1SerializeContentAttribute()
		{
		}
	}
}
