using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	#region PageColumnDef
	/// <summary>
	/// Structure containing definition of the page's column.
	/// </summary>
	[TypeConverter(typeof(PageColumnDef.PageColumnDefConverter))]
	[C1ClassSerialization(true, true)]
	[Serializable]
	internal class PageColumnDef : ICloneable
	{
		#region Constant values
		/// <summary>
		/// Default width of the page's column.
		/// </summary>
		internal static LengthBase DefaultWidth = LengthBase.Auto;

		/// <summary>
		/// Default spacing of the page's column.
		/// </summary>
		internal static LengthAbs DefaultSpacing = new LengthAbs(5, UnitTypeEnum.Mm);
		#endregion

		#region Column PageColumnDef converter, used to generate InstanceDescriptor objects
		/// <summary>
		/// Type converter for the <see cref="PageColumnDef"/> type.
		/// </summary>
		public class PageColumnDefConverter : TypeConverter
		{
			/// <summary>
			/// Only InstanceDescriptor is added, so designer code serialization can emit a call to
			/// the (string, string) constructor.
			/// </summary>
			public override bool CanConvertTo(ITypeDescriptorContext provider, Type sourceType)
			{
				if (sourceType == typeof (InstanceDescriptor))
					return true;
				return base.CanConvertTo(provider, sourceType);
			}

			public override object ConvertTo(ITypeDescriptorContext provider, CultureInfo culture, object value, Type sourceType)
			{
				if (sourceType == typeof (InstanceDescriptor))
				{
					PageColumnDef cellFormat = (PageColumnDef) value;
					// Width and spacing are written as strings and re-parsed by new Unit(string)
					// when the object is rebuilt.
					System.Reflection.ConstructorInfo constructor = typeof(PageColumnDef).GetConstructor(
						new Type[] { typeof(string), typeof(string)} );
					if (constructor != null)
					{
						return new InstanceDescriptor(
							constructor, new object[] { 
														  cellFormat.Width.ToString(), 
														  cellFormat.Spacing.ToString()} );
					}
				}
				return base.ConvertTo(provider, culture, value, sourceType);
			}
		}
		#endregion

		#region Fields
		private Unit width = new Unit(DefaultWidth);
		private Unit spacing = new Unit(DefaultSpacing);
		#endregion

		#region Construction
		public PageColumnDef()
		{
		}

		/// <summary>
		/// These constructors bypass the property setter checks, so a width or spacing that is not
		/// absolute can get in this way.
		/// </summary>
		public PageColumnDef(string width, string spacing)
		{
			this.width = new Unit(width); this.spacing = new Unit(spacing);
		}

		public PageColumnDef(Unit width, Unit spacing)
		{
			this.width = width; this.spacing = spacing;
		}
		#endregion

		#region My property persistence
		[XmlAttribute("Width")]
		public Unit Width
		{
			set 
			{
				// The width must be Auto or absolute, and the spacing must be absolute.
				if (!value.IsAbs && !value.IsAuto)
					throw new ArgumentException("The column's width should be specified as auto or in absolute units.");
				width = value; 
			}
			get { return width; }
		}

		[XmlAttribute("Spacing")]
		public Unit Spacing
		{
			set 
			{
				if (!value.IsAbs)
					throw new ArgumentException("The column's spacing should be specified in absolute units.");
				spacing = value;
			}
			get { return spacing; }
		}

		protected bool ShouldSerializeWidth()
		{
			// Auto is the default width, so only an explicit width is persisted.
			return !width.IsAuto;
		}

		protected bool ShouldSerializeSpacing()
		{
			// The default spacing is 5 mm. Any other value is persisted.
			return !spacing.Equals(DefaultSpacing);
		}
		#endregion

		#region EqualsAndCopy
		public PageColumnDef Clone()
		{
			PageColumnDef a = new PageColumnDef();
			a.CloneFrom(this);
			return a; 
		}

		public void CloneFrom(PageColumnDef src)
		{
			// Unit values are assigned directly, with no setter validation.
			this.width = src.width; this.spacing = src.spacing;
		}

		public bool EqualsTo(PageColumnDef other)
		{
			return Unit.StaticEqual(width, other.width) && 
				   Unit.StaticEqual(spacing, other.spacing);
		}
		#endregion

		object ICloneable.Clone()
		{
			return Clone();
		}
	}
	#endregion

	#region PageColumnDefCollection
	/// <summary>
	/// A collection class containing information about the page's columns.
	/// </summary>
	[Serializable]
	internal class PageColumnDefCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Append a column <see cref="PageColumnDef"/> object to the collection.
		/// </summary>
		/// <param name="format">A <see cref="PageColumnDef"/> object appended to the collection.</param>
		public int Add(PageColumnDef format)
		{
			return InnerList.Add(format);
		}

		public int Add(Unit width, Unit spacing)
		{
			return Add(new PageColumnDef(width, spacing));
		}

		public int Add()
		{
			return Add(new PageColumnDef());
		}

		/// <summary>
		/// Insert item at the specified position.
		/// </summary>
		/// <param name="index">A zero-based position within the collection where the item will be inserted.</param>
		/// <param name="format">A <see cref="PageColumnDef"/> object to be put inside the collection.</param>
		public void Insert(int index, PageColumnDef format)
		{
			InnerList.Insert(index, format);
		}

		/// <summary>
		/// Remove an item from the collection.
		/// </summary>
		/// <param name="format">A <see cref="PageColumnDef"/> object to be removed from the collection.</param>
		public void Remove(PageColumnDef format)
		{
			InnerList.Remove(format);
		}

		/// <summary>
		/// Return position of the specified item.
		/// </summary>
		/// <param name="format">A <see cref="PageColumnDef"/> that we intend to locate in the collection.</param>
		public int IndexOf(PageColumnDef format)
		{
			return InnerList.IndexOf(format);
		}

		public bool EqualsTo(PageColumnDefCollection aOther)
		{
			// Collections are equal only when they have the same count and are equal item by item
			// in the same order.
			if (Count != aOther.Count)
				return false;
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].EqualsTo(aOther[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Obtain a reference to the item at the specified position.
		/// </summary>
		public PageColumnDef this[int index]
		{
			get 
			{
				return (PageColumnDef)InnerList[index]; 
				
			}
			set 
			{
				// No null or type check is made, so a null entry makes EqualsTo throw later.
				InnerList[index] = value; 
				
			}
		}
	}
	#endregion
}
