/*
 * Defines named tags and a typed list of them. TagBase gives every tag a Name and a Value. The
 * TagSys subclasses are fixed system tags: each reports a constant name from GetName, shares one
 * static instance, returns an empty Value and throws on any write. Tag is a user tag with a
 * checked name and any object value. Its converters let the designer rebuild a tag through its
 * two-argument constructor and turn an empty string into a null value.
 */
namespace C1.FenleVelClient {
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.FenleVelClient.Serialization;

	[C1ClassSerialization(true)]
	internal abstract class TagBase
	{
		internal TagBase(){}

		public abstract string Name
		{
			get;
			set;
		}
		public abstract object Value
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Системный тэг - базовый класс.
	/// </summary>
	internal abstract class TagSys : TagBase
	{
		/// <summary>
		/// Each subclass returns its constant name here; both the Name getter and the error
		/// messages read it.
		/// </summary>
		protected abstract string GetName();

		internal TagSys(){}

		public override string Name
		{
			get
			{
				return this.GetName();
			}
			set
			{
				throw new Exception(string.Format("Name of system tag [{0}] can not be changed.", this.GetName()));
			}
		}

		public override object Value
		{
			get
			{
				// A system tag holds no value, so this getter returns an empty string for every
				// subclass.
				return string.Empty;
			}
			set
			{
				throw new Exception(string.Format("Value of system tag [{0}] can not be changed.", this.GetName()));
			}
		}

		/// <summary>
		/// Each system tag type has one shared instance, created when TagSys is first initialized;
		/// use these properties instead of new instances.
		/// </summary>
		public static TagPageNo PageNo{get{return TagSys._pageno;}}
		private static TagPageNo _pageno = new TagPageNo();
		public static TagPageCount PageCount{get{return TagSys._pageCount;}}
		private static TagPageCount _pageCount = new TagPageCount();
		public static TagPageX PageX{get{return TagSys._pageX;}}
		private static TagPageX _pageX = new TagPageX();
		public static TagPageXCount PageXCount{get{return TagSys._pageXCount;}}
		private static TagPageXCount _pageXCount = new TagPageXCount();
		public static TagPageY PageY{get{return TagSys._pageY;}}
		private static TagPageY _pageY = new TagPageY();
		public static TagPageYCount PageYCount{get{return TagSys._pageYcount;}}
		private static TagPageYCount _pageYcount = new TagPageYCount();
	}

	/// <summary>
	/// Системный тэг возвращающий номер текущей страницы.
	/// </summary>
	internal class TagPageNo : TagSys
	{
		internal TagPageNo(){}

		protected override string GetName()
		{
			return "PageNo";
		}
	}

	/// <summary>
	/// Системный тэг возвращающий полное количество страниц.
	/// </summary>
	internal class TagPageCount : TagSys
	{
		internal TagPageCount(){}

		protected override string GetName()
		{
			return "PageCount";
		}
	}

	/// <summary>
	/// Системный тэг возвращающий номер текущей колонки.
	/// </summary>
	internal class TagPageX : TagSys
	{
		internal TagPageX(){}

		protected override string GetName()
		{
			return "PageX";
		}
	}

	/// <summary>
	/// Системный тэг возвращающий полное количество колонок на одном странице.
	/// </summary>
	internal class TagPageXCount : TagSys
	{
		internal TagPageXCount(){}

		protected override string GetName()
		{
			return "PageXCount";
		}
	}

	/// <summary>
	/// Системный тэг возвращающий номер текущей полосы.
	/// </summary>
	internal class TagPageY : TagSys
	{
		internal TagPageY(){}

		protected override string GetName()
		{
			return "PageY";
		}
	}

	/// <summary>
	/// Системный тэг возвращающий полное количество полос на одном странице.
	/// </summary>
	internal class TagPageYCount : TagSys
	{
		internal TagPageYCount(){}

		protected override string GetName()
		{
			return "PageYCount";
		}
	}

	/// <summary>
	/// Пользовательский тег
	/// </summary>
	[TypeConverter(typeof(Tag.TagConverter))]
	internal class Tag : TagBase
	{
		[XmlAttribute("Name")]
		private string _name;
		/// <summary>
		/// The value is written as an XML element and goes through C1 class serialization, because
		/// it can be any object.
		/// </summary>
		[C1TypeSerialization(SerializationMode.UseC1ClassSerialization)]
		[XmlElement("Value")]
		private object _value;//Значение.

		/// <summary>
		/// Конструктор по-умолчанию.
		/// Необходим для сериализации.
		/// </summary>
		internal Tag(){}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="strName">Имя пользовательского тэга.</param>
		public Tag(string strName)
		{
			// Assigning through the property runs its check, so new Tag(null) or new Tag("")
			// throws before the value is set.
			this.Name = strName;
			this._value = null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="strName">Имя пользовательского тэга.</param>
		/// <param name="oValue">Значение пользовательского тэга.</param>
		public Tag(string strName, object oValue)
		{
			this.Name = strName;
			this._value = oValue;
		}

		/// <summary>
		/// Имя пользовательского тэга.
		/// </summary>
		public override string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// Only null and "" are rejected; a name such as " " is accepted.
				if (value==null || value.Length==0)
					throw new Exception("Name of tag can't be null or empty.");
				this._name = value;
			}
		}

		/// <summary>
		/// Значение пользовательского тэга.
		/// </summary>
		[TypeConverter(typeof(TagValueConverter))]
		public override object Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}

		/// <summary>
		/// Класс конвертер для типа Tag.
		/// </summary>
		public class TagConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				// The designer may emit constructor code for a tag, but conversion to a string is
				// refused outright.
				if (type==typeof(InstanceDescriptor))
					return true;

				if (type==typeof(System.String))
					return false;

				return base.CanConvertTo(context, type);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{

				// The descriptor points at the public Tag(string, object) constructor and carries
				// the current Name and Value. If that constructor cannot be found, the call falls
				// through to the base converter.
				if (type==typeof(InstanceDescriptor))
				{
					Type tp = typeof(Tag);
					ConstructorInfo ci;
					ci = tp.GetConstructor(new Type[]{typeof(string), typeof(object)});
					if (ci!=null)
					{
						// This cast assumes the value is a Tag; any other object throws
						// InvalidCastException.
						Tag tag = (Tag)value;
						return new InstanceDescriptor(ci, new object[]{tag.Name, tag.Value});
					}
				}

				return base.ConvertTo (context, culture, value, type);
			}
		}

		/// <summary>
		/// Класс конвертер для значения тега.
		/// </summary>
		public class TagValueConverter : System.ComponentModel.StringConverter
		{
			public override object ConvertFrom(
				ITypeDescriptorContext context,
				CultureInfo info,
				Object source
				)
			{
				// An empty string becomes null rather than "", so clearing the field resets the
				// value. Any other input goes to StringConverter.
				if (source is string && ((string)source).Length==0)
					return null;
				return base.ConvertFrom (context, info, source);
			}
		}
	}

	/// <summary>
	/// A typed wrapper over InnerList; it makes no checks for null or duplicate tags.
	/// </summary>
	internal class TagCollection : CollectionBase
	{
		public TagCollection()
		{
		}

		public int Add(Tag tag)
		{
			return this.InnerList.Add(tag);
		}

		public void Remove(Tag tag)
		{
			// Tag does not override Equals, so this removes by reference, and a tag not in the
			// list is ignored.
			this.InnerList.Remove(tag);
		}

		public int IndexOf(Tag tag)
		{
			// Returns -1 when the tag is not in the list; the match is by reference.
			return this.InnerList.IndexOf(tag);
		}

		public Tag this[int i]
		{
			get
			{
				return (Tag)this.InnerList[i];
			}
			set
			{
				this.InnerList[i] = value;
			}
		}
	}
}
