/*
 * Describes one page column as a width and a spacing Unit, with defaults of auto width and 5 mm
 * spacing. The binary ILayoutChangeTarget path writes each field only when it differs from its
 * default, and reads tagged fields back until the reader signals the end. The Width and Spacing
 * setters and XML attributes serve property-based use, and the nested TypeConverter2 lets designer
 * code recreate an instance through the two-string constructor. Clone and AssignFrom copy both
 * fields, and Compare tests both for equality.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using System.Xml.Serialization;
using App.Serialization;
using Reporting.Serialization.Pairs;

namespace C1.FenleVelClient
{
    [Serializable]
	[ClassOptions(true, true)]
	[TypeConverter(typeof(TypeConverter2))]
	internal class PageColumnDef : ICloneable, ILayoutChangeTarget
	{
		#region Constructors, assignment

		public PageColumnDef()
		{
		}

		/// <summary>
		/// Parses both strings through Unit's string constructor and assigns the fields directly,
		/// so the setters' unit checks do not run here.
		/// </summary>
		public PageColumnDef(string width, string spacing)
		{
			_width = new Unit(width);
			_spacing = new Unit(spacing);
		}

		public PageColumnDef(Unit width, Unit spacing)
		{
			_width = width;
			_spacing = spacing;
		}

		#endregion

		#region ILayoutChangeTarget implementation

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1;
		private const int c_pidWidth   = 1;
		private const int c_pidSpacing = 2;

		internal virtual void NS_Serialize(ObjectWriter writer)
		{
			// Each field is written with its id only when it differs from its default, and
			// NS_DeserializeProp switches on that same id.
			writer.WriteFieldIfChanged<Unit>(c_pidWidth, _width, c_DefWidth);
			writer.WriteFieldIfChanged<Unit>(c_pidSpacing, _spacing, c_DefSpacing);
		}

		internal virtual void NS_Deserialize(ReaderBase reader)
		{
			// Each true from ReadBool announces one more property record, and a false ends the
			// loop.
			while (reader.ReadBool())
				NS_DeserializeProp(reader);
		}

		internal virtual void NS_DeserializeProp(ReaderBase reader)
		{
			// Ids other than width and spacing fall through the switch without reading a value
			// here.
			switch (reader.Flags())
			{
				case c_pidWidth:
					reader.ReadSerializable<Unit>(ref _width);
					break;
				case c_pidSpacing:
					reader.ReadSerializable<Unit>(ref _spacing);
					break;
			}
		}

		// Trick to eliminate serialization of constant values:
		internal static LengthAuto c_DefWidth = LengthBase.Auto;
		internal static LengthAbs  c_DefSpacing = new LengthAbs(5, UnitTypeEnum.Mm);

		protected bool ShouldSerializeWidth()
		{
			return !_width.Equals(c_DefWidth);
		}
		protected bool ShouldSerializeSpacing()
		{
			return !_spacing.Equals(c_DefSpacing);
		}

		#endregion

		#region ICloneable implementation

		/// <exclude/>
		public PageColumnDef Clone()
		{
			PageColumnDef clone = new PageColumnDef();
			clone.AssignFrom(this);
			return clone;
		}

		/// <exclude/>
		public void AssignFrom(PageColumnDef source)
		{
			_width = source._width;
			_spacing = source._spacing;
		}

		/// <exclude/>
		public bool Compare(PageColumnDef other)
		{
			return _width == other._width &&
				_spacing == other._spacing;
		}

		/// <exclude/>
		[XmlAttribute("Width")]
		public Unit Width
		{
			get { return _width; }
			set 
			{ 
				// An auto width or an absolute value passes, while any other value throws before
				// the field changes.
				if (!(value.IsAbs || value.IsAuto))
					throw new ArgumentException("The column's width should be specified as auto or in absolute units.");
				_width = value; 
			}
		}
		private Unit _width = c_DefWidth;

		/// <exclude/>
		[XmlAttribute("Spacing")]
		public Unit Spacing
		{
			get { return _spacing; }
			set {
				if (!value.IsAbs)
					throw new ArgumentException("The column's spacing should be specified in absolute units.");
				_spacing = value; 
			}
		}
		private Unit _spacing = c_DefSpacing;

		object ICloneable.Clone()
		{
			return Clone();
		}

		void ILayoutChangeTarget.Serialize(ObjectWriter writer)
		{
			NS_Serialize(writer);
		}

		void ILayoutChangeTarget.Deserialize(ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
		#endregion
        
		#region TypeConverter

		public class TypeConverter2 : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo (context, type);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				if (type == typeof(InstanceDescriptor))
				{
					PageColumnDef pcd = (PageColumnDef)value;
					// Looks up the (string, string) constructor so that designer-generated code
					// can rebuild the object from the Width and Spacing text; if it is not found,
					// the base converter handles the request.
					ConstructorInfo ci = typeof(PageColumnDef).GetConstructor(new Type[] {typeof(string), typeof(string)});
					if (ci != null)
						return new InstanceDescriptor(ci, new object[] {pcd.Width.ToString(), pcd.Spacing.ToString()});
				}
				return base.ConvertTo (context, culture, value, type);
			}
		}
		#endregion
	}
}
