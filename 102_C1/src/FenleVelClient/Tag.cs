using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	#region TagBase class.
	/// <summary>
	/// Base tag class.
	/// </summary>
	[C1ClassSerialization(true)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal abstract class TagBase : NamedCollectionItem
	{
		#region Service protected methods.
		/// <summary>
		/// Constructs <see cref="Tag"/> object.
		/// </summary>
		internal TagBase()
		{
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets the <see cref="C1PrintDocument"/> document.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				// A tag that is not in a collection has no document, so null is returned instead
				// of throwing.
				if(Owner == null)
					return null;

				// The collection's owner is cast with "as", so an owner that is not a
				// C1PrintDocument also yields null.
				return Owner.Owner as C1PrintDocument;
			}
		}
		/// <summary>
		/// Gets or sets the value of the tag.
		/// </summary>
		public abstract object Value
		{
			get;
			set;
		}
		#endregion
	}
	#endregion

	#region TagSys class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal abstract class TagSys : TagBase
	{
		/// <summary>
		/// Constructs <see cref="TagSys"/> object.
		/// </summary>
		internal TagSys()
		{
			// The name is set through SetNameInt rather than the Name setter, because SetName
			// below always throws for system tags.
			SetNameInt(GetName());
		}

		#region Protected mothods.
		/// <summary>
		/// Throws exception.
		/// </summary>
		protected override void SetName(string newName)
		{
			// System tag names are fixed by GetName, so any later rename is rejected.
			throw new Exception(string.Format("Name of system tag [{0}] can not be changed.", GetName()));
		}
		/// <summary>
		/// Returns name of tag.
		/// </summary>
		/// <returns></returns>
		protected abstract string GetName();
		#endregion

		#region Public mothods.
		/// <summary>
		/// Do nothing.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(NamedCollectionItem source)
		{
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Throws exception on set.
		/// </summary>
		public override object Value
		{
			get
			{
				// System tags hold no stored value, so reading always returns null.
				return null;
			}
			set
			{
				// Assigning any value, even null, throws.
				throw new Exception(string.Format("Value of system tag [{0}] can not be changed.", GetName()));
			}
		}
		#endregion
	}
	#endregion

	#region TagPage class.
	/// <summary>
	/// System tag for page tags.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal abstract class TagPage : TagSys
	{
		/// <summary>
		/// Constructs <see cref="TagPage"/> object
		/// </summary>
		internal TagPage()
		{
		}
	}
	#endregion

	#region TagPageNo class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageNo : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageNo"/> object.
		/// </summary>
		internal TagPageNo()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageNo".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageNo";
		}
		#endregion
	}
	#endregion

	#region TagPageCount class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageCount : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageCount"/> object.
		/// </summary>
		internal TagPageCount()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageCount".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageCount";
		}
		#endregion
	}
	#endregion

	#region TagPageX class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageX : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageX"/> object.
		/// </summary>
		internal TagPageX()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageX".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageX";
		}
		#endregion
	}
	#endregion

	#region TagPageXCount class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageXCount : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageXCount"/> object.
		/// </summary>
		internal TagPageXCount()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageXCount".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageXCount";
		}
		#endregion
	}
	#endregion

	#region TagPageY class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageY : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageY"/> object.
		/// </summary>
		internal TagPageY()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageY".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageY";
		}
		#endregion
	}
	#endregion

	#region TagPageYCount class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPageYCount : TagPage
	{
		/// <summary>
		/// Constructs <see cref="TagPageYCount"/> object.
		/// </summary>
		internal TagPageYCount()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PageYCount".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PageYCount";
		}
		#endregion
	}
	#endregion

	#region TagHyperlinkPageNo class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagHyperlinkPageNo : TagSys
	{
		/// <summary>
		/// Constructs <see cref="TagHyperlinkPageNo"/> object.
		/// </summary>
		internal TagHyperlinkPageNo()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "HyperlinkPageNo".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "HyperlinkPageNo";
		}
		#endregion
	}
	#endregion

	#region TagUsageInfo class.
	/// <summary>
	/// System tag for usage info tags.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal abstract class TagUsageInfo : TagSys
	{
		/// <summary>
		/// Constructs <see cref="TagUsageInfo"/> object.
		/// </summary>
		internal TagUsageInfo()
		{
		}
	}
	#endregion

	#region TagGeneratedDateTime class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagGeneratedDateTime : TagUsageInfo
	{
		/// <summary>
		/// Constructs <see cref="TagGeneratedDateTime"/> object.
		/// </summary>
		internal TagGeneratedDateTime()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "GeneratedDateTime".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "GeneratedDateTime";
		}
		#endregion
	}
	#endregion

	#region TagPrintedDateTime class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagPrintedDateTime : TagUsageInfo
	{
		/// <summary>
		/// Constructs <see cref="TagPrintedDateTime"/> object.
		/// </summary>
		internal TagPrintedDateTime()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "PrintedDateTime".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "PrintedDateTime";
		}
		#endregion
	}
	#endregion

	#region TagLastFileName class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagLastFileName : TagUsageInfo
	{
		/// <summary>
		/// Constructs <see cref="TagLastFileName"/> object.
		/// </summary>
		internal TagLastFileName()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "LastFileName".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "LastFileName";
		}
		#endregion
	}
	#endregion

	#region TagLastPrinterName class.
	/// <summary>
	/// System tag.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagLastPrinterName : TagUsageInfo
	{
		/// <summary>
		/// Constructs <see cref="TagLastPrinterName"/> object.
		/// </summary>
		internal TagLastPrinterName()
		{
		}

		#region Protected mothods.
		/// <summary>
		/// Returns "LastPrinterName".
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "LastPrinterName";
		}
		#endregion
	}
	#endregion

	#region Tag class.
	/// <summary>
	/// User document tag.
	/// </summary>
	[TypeConverter(typeof(Tag.TagConverter))]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class Tag : TagBase
	{
		#region Fields.
		/// <summary>
		/// The flag values are bit masks combined in the single _flags byte; each must stay a
		/// distinct power of two.
		/// </summary>
		internal const byte c_flgShowInDialog = 1;
		internal const byte c_flgCalculated = 2;
		/// <summary>
		/// This bit is stored inverted: when set, the value is not serialized, so the default of
		/// zero means "serialize".
		/// </summary>
		internal const byte c_flgNotSerializeValue = 4;
		
		
		/// <summary>
		/// The default is ShowInDialog only, so a new tag is shown in the dialog, is not
		/// calculated, and has its value serialized.
		/// </summary>
		internal const byte c_DefFlags = 1;

		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[XmlElement("Value")]
		[C1IgnoreDeserializeError()]
		[C1CheckSerializable()]
		private object _value;
		[XmlAttribute("Description")]
		private string _description;
		[XmlElement("InputParams")]
		[C1IgnoreDeserializeError()]
		[C1CheckSerializable()]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		private TagInputParams _inputParams;
		/// <summary>
		/// Because of DefaultValue, flags equal to 1 are left out of the XML, and a missing
		/// attribute reads back as 1.
		/// </summary>
		[XmlAttribute("Flags")]
		[DefaultValue(c_DefFlags)]
		private byte _flags = c_DefFlags;

		/// <summary>
		/// The type has no attribute of its own; it is written and read through the SerializeType
		/// property below as an assembly-qualified name.
		/// </summary>
		private Type _type;
		#endregion

		#region Service protected methods.
		/// <summary>
		/// Constructs <see cref="Tag"/> object.
		/// </summary>
		internal Tag()
		{
		}
		/// <summary>
		/// Constructs <see cref="Tag"/> object.
		/// </summary>
		/// <param name="name">Name of tag.</param>
		/// <param name="value"></param>
		public Tag(string name, object value) : this(name, value, null)
		{
		}
		/// <summary>
		/// Constructs <see cref="Tag"/> object.
		/// </summary>
		/// <param name="name">Name of tag.</param>
		public Tag(string name) : this(name, null, null)
		{
		}
		/// <summary>
		/// Constructs <see cref="Tag"/> object.
		/// </summary>
		/// <param name="name">Name of tag.</param>
		/// <param name="value"></param>
		/// <param name="type"></param>
		public Tag(string name, object value, Type type)
		{
			// Setting Name goes through SetName, so a null or empty name throws at construction.
			Name = name;
			_value = value;
			_type = type;
		}

		/// <summary>
		/// Gets or sets the type of the tag.
		/// </summary>
		[XmlAttribute("Type")]
		private string SerializeType
		{
			get
			{
				if(_type == null)
				{
					return null;
				}
				else
				{
					return Serializer.GetAssemblyQualifiedTypeName(_type);
				}
			}
			set
			{
				// A type name that cannot be resolved leaves whatever FindType returns for it, and
				// no exception is raised here.
				_type = Utils.FindType(value);
			}
		}

		#region ShouldSerialize*/Reset* methods.
		[DoNotObfuscate()]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeValue()
		{
			// Both conditions must hold: a null value is never written, and the NotSerializeValue
			// flag suppresses a non-null one.
			return _value != null && SerializeValue;
		}
		#endregion
		#endregion

		/// <summary>
		/// Sets name of tag.
		/// </summary>
		protected override void SetName(string newName)
		{
			// An empty string is rejected as well as null.
			if(newName == null || newName.Length == 0)
				{
					throw new Exception("Name of tag can't be null or empty.");
				}
				
				base.SetName(newName);
		}
		/// <summary>
		/// Copies tag from source.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			Tag src = source as Tag;
			if(src != null)
			{
				// The value is shared by reference, not deep-copied; only the input parameters are
				// cloned.
				_value = src._value;
				_description = src._description;
				_flags = src._flags;
				_type = src._type;
				if(src._inputParams == null)
				{
					_inputParams = null;
				}
				else
				{
					// The input parameters are cloned so that editing the copy does not change the
					// source tag.
					_inputParams = src._inputParams.Clone();
				}
			}
		}

		#region Public properties.
		#region Flags.
		/// <summary>
		/// Gets or sets whether the tag will be serialized.
		/// </summary>
		public bool SerializeValue 
		{ 
			// The stored bit means "do not serialize", so the getter negates it and the setter
			// passes !value.
			get {return !Utils.GetFlag(_flags, c_flgNotSerializeValue);}
			set {Utils.SetFlag(ref _flags, c_flgNotSerializeValue, !value);}
		}
		/// <summary>
		/// Gets or sets whether the tag will be shown in the dialog.
		/// </summary>
		public bool ShowInDialog 
		{ 
			get {return Utils.GetFlag(_flags, c_flgShowInDialog);}
			set {Utils.SetFlag(ref _flags, c_flgShowInDialog, value);}
		}
		/// <summary>
		/// Gets or sets whether the tag will be calculated.
		/// </summary>
		public bool Calculated 
		{ 
			get {return Utils.GetFlag(_flags, c_flgCalculated);}
			set {Utils.SetFlag(ref _flags, c_flgCalculated, value);}
		}
		#endregion

		/// <summary>
		/// Gets or sets the description of the tag.
		/// </summary>
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of the tag.
		/// </summary>
		[Browsable(false)]
		public Type Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}
		/// <summary>
		/// Gets or sets the value of the tag.
		/// </summary>
		[TypeConverter(typeof(TagValueConverter))]
		public override object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		/// <summary>
		/// Gets or sets the input parameters used to edit the value of the tag.
		/// </summary>
		[Browsable(false)]
		public TagInputParams InputParams
		{
			get
			{
				return _inputParams;
			}
			set
			{
				_inputParams = value;
			}
		}
		#endregion

		/// <summary>
		/// Constructs a Tag converter.
		/// </summary>
		public class TagConverter : TypeConverter
		{
			/// <summary>
			/// Determines whether this converter can convert an object in the given source type to the specified type.
			/// </summary>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				// Only designer code generation through InstanceDescriptor is supported;
				// conversion to string is disabled so the property grid does not show a text form
				// of the tag.
				if(type == typeof(InstanceDescriptor))
				{
					return true;
				}
				else if(type == typeof(string))
				{
					return false; 
				}
				else
				{
					return base.CanConvertTo(context, type);
				}
			}
			/// <summary>
			/// Converts the given value object to the specified type, using the specified context and culture information.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
			{
				if(type == typeof(InstanceDescriptor))
				{
					// The descriptor uses the (string, object) constructor, so only Name and Value
					// reach generated code; description, flags, type and input parameters are not
					// carried over.
					ConstructorInfo ci = 
						typeof(Tag).GetConstructor(new Type[] {typeof(string), typeof(object)});

					if(ci != null)
					{
						Tag tag = (Tag)value;
						return new InstanceDescriptor(ci, new object[] {tag.Name, tag.Value});
					}
				}
				
				// If the constructor lookup failed, or the target type is something else, the base
				// converter decides.
				return base.ConvertTo(context, culture, value, type);
			}
		}

		#region Inner classes.
		/// <summary>
		/// Provides a value converter.
		/// </summary>
		public class TagValueConverter : System.ComponentModel.StringConverter 
		{
			/// <summary>
			/// Enables returning null value when editing tag dialog.
			/// </summary>
			/// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
			/// <param name="value">The System.Object to convert.</param>
			/// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
			{
				// An empty edit in the dialog is turned into a null value rather than an empty
				// string, so such a value is then also not serialized.
				if( value is System.String &&
					((System.String) value).Length == 0) 
				{
					return null;
				}

				return base.ConvertFrom(context, culture, value);
			}
		}
		#endregion
	}
	#endregion
}
