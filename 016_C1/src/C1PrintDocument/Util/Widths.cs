/*
 * Holds a LengthInUnits per side of a box and converts to and from a list using the same shorthand
 * as C1DColors. One value covers all sides, two give top/bottom and right/left, three give top,
 * right/left and bottom, and four run top, right, bottom, left. Each item is parsed by the
 * LengthInUnits string conversion, and the nested TypeConverter reuses both directions.
 */
using System;
using System.ComponentModel;

namespace C1.C1PrintDocument.Util
{
	[TypeConverter(typeof(Widths.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Widths
	{
		#region ** constructors

		public Widths()
		{}

		public Widths(LengthInUnits top, LengthInUnits right, LengthInUnits bottom, LengthInUnits left)
		{
			this.top	= top;
			this.right	= right;
			this.bottom	= bottom;
			this.left	= left;
		}

		public Widths(string str)
		{
			// str must not be null; an empty string leaves every side at a zero-length default.
			if (str.Length == 0)
			{
				return;
			}

			string[]	items	= str.Split(StringUtils.CommaSep);
			switch (items.Length)
			{
			case 0:
				break;

			case 1:
				// The cast goes through the implicit string operator of LengthInUnits, so each
				// item is a qualified length parsed by LengthUnit.
				top = right = bottom = left = (LengthInUnits)items[0];
				break;

			case 2:
				top		= bottom = (LengthInUnits)items[0];
				right	= left	 = (LengthInUnits)items[1];
				break;

			case 3:
				top		= (LengthInUnits)items[0];
				right	= left	 = (LengthInUnits)items[1];
				bottom	= (LengthInUnits)items[2];
				break;

			case 4:
				top		= (LengthInUnits)items[0];
				right	= (LengthInUnits)items[1];
				bottom	= (LengthInUnits)items[2];
				left	= (LengthInUnits)items[3];
				break;

			default:
				// More than four items throw ArgumentOutOfRangeException.
				throw(new ArgumentOutOfRangeException());
			}
		}

		#endregion

		#region ** string conversion

		public static implicit operator string(Widths widths)
		{
			// Sides compare by length and unit through the struct's field-wise Equals, so equal
			// lengths in different units count as different and are written out separately.
			if (widths.left.Equals(widths.right))
			{
				if (widths.top.Equals(widths.bottom))
				{
					if (widths.left.Equals(widths.top))
					{
						return((string)widths.left);
					}
					return((string)widths.top + ',' + (string)widths.left);
				}
				return((string)widths.top + ',' + (string)widths.right + ',' + (string)widths.bottom);
			}
			return((string)widths.top + ',' + (string)widths.right + ',' + (string)widths.bottom + ',' + (string)widths.left);
		}

		public static implicit operator Widths(string str)
		{
			return(new Widths(str));
		}

		#endregion

		#region ** object model

		public LengthInUnits	Top
		{
			get
			{
				return(top);
			}
			set
			{
				top = value;
			}
		}

		public LengthInUnits	Right
		{
			get
			{
				return(right);
			}
			set
			{
				right = value;
			}
		}

		public LengthInUnits	Bottom
		{
			get
			{
				return(bottom);
			}
			set
			{
				bottom = value;
			}
		}

		public LengthInUnits	Left
		{
			get
			{
				return(left);
			}
			set
			{
				left = value;
			}
		}
		#endregion

		#region ** fields

		/// <summary>
		/// Each side starts as a default LengthInUnits, zero length with the zero unit value.
		/// </summary>
		LengthInUnits	top		= new LengthInUnits();
		LengthInUnits	right	= new LengthInUnits();
		LengthInUnits	bottom	= new LengthInUnits();
		LengthInUnits	left	= new LengthInUnits();

		#endregion

		#region ** inner types

		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
			{
				return(new Widths(str));
			}

			protected override string StringFromObj(object o)
			{
				return((string)((Widths)o));
			}
		}

		#endregion
	}
}
