/*
 * Holds one colour per side of a box and converts to and from a list of colour names. The string
 * constructor expands one to four names in top, right, bottom, left order, and the string operator
 * writes the shortest list that reads back to the same sides. The nested TypeConverter reuses both
 * directions. Unset sides are black.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.C1PrintDocument.Util
{
	[TypeConverter(typeof(C1DColors.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class C1DColors
	{
		#region ** constructors

		public C1DColors()
		{}

		public C1DColors(Color top, Color right, Color bottom, Color left)
		{
			this.top	= top;
			this.right	= right;
			this.bottom	= bottom;
			this.left	= left;
		}

		public C1DColors(string str)
		{
			// str must not be null; an empty string leaves all four sides black.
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
				top = right = bottom = left = Color.FromName(items[0]);
				break;

			// Two names give top and bottom from the first and the sides from the second:
			// "Red,Blue" makes top and bottom Red, right and left Blue.
			case 2:
				top		= bottom = Color.FromName(items[0]);
				right	= left	 = Color.FromName(items[1]);
				break;

			// Three names are top, the shared right and left, then bottom.
			case 3:
				top		= Color.FromName(items[0]);
				right	= left	 = Color.FromName(items[1]);
				bottom	= Color.FromName(items[2]);
				break;

			case 4:
				top		= Color.FromName(items[0]);
				right	= Color.FromName(items[1]);
				bottom	= Color.FromName(items[2]);
				left	= Color.FromName(items[3]);
				break;

			// More than four items throw ArgumentOutOfRangeException.
			default:
				throw(new ArgumentOutOfRangeException());
			}
		}
		#endregion

		#region ** string conversion

		public static implicit operator C1DColors(string str)
		{
			return(new C1DColors(str));
		}

		/// <summary>
		/// Sets all four sides to the given colour, keeping its components.
		/// </summary>
		public static implicit operator C1DColors(Color color)
		{
			return(new C1DColors(color, color, color, color));
		}

		public static implicit operator string(C1DColors colors)
		{
			// Collapses in reverse of the constructor: Top Red, Right Blue, Bottom Green, Left
			// Blue gives "Red,Blue,Green", and four equal sides give one name.
			if (colors.Left == colors.Right)
			{
				if (colors.Top == colors.Bottom)
				{
					if (colors.Left == colors.Top)
					{
						return(colors.Left.Name);
					}
					return(colors.Top.Name + ',' + colors.Left.Name);
				}
				return(colors.Top.Name + ',' + colors.Right.Name + ',' + colors.Bottom.Name);
			}
			return(colors.Top.Name + ',' + colors.Right.Name + ',' + colors.Bottom.Name + ',' + colors.Left.Name);
		}
		#endregion

		#region ** object model

		public Color	Top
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

		public Color	Right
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

		public Color	Bottom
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

		public Color	Left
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

		#region ** utils

		public override bool Equals(object o)
		{
			if (o == null) {return(false);}
			// Any non-null argument is cast directly, so it must be a C1DColors; sides compare
			// with Color equality.
			C1DColors	oc = (C1DColors)o;
			return
				(oc.Left == Left &&
				 oc.Top == Top &&
				 oc.Right == Right &&
				 oc.Bottom == Bottom);
		}

		#endregion

		#region ** fields

		Color	top		= Color.Black;
		Color	right	= Color.Black;
		Color	bottom	= Color.Black;
		Color	left	= Color.Black;

		#endregion

		#region ** inner types

		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
			{
				return(new C1DColors(str));
			}

			protected override string StringFromObj(object o)
			{
				return((string)((C1DColors)o));
			}
		}

		#endregion
	}
}
