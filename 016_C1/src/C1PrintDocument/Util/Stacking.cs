/*
 * Holds a stacking strategy and direction and converts them to and from a "strategy,direction"
 * string built from the Names enum member names, with a TypeConverter that reuses both
 * conversions. A fresh instance, or one built from an empty string, is block stacking top to
 * bottom.
 */
using System;
using System.ComponentModel;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument.Util
{
	[TypeConverter(typeof(Stacking.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Stacking
	{
		#region ** fields

		Names.StackStrategy		strategy	= Names.StackStrategy.block;
		Names.StackDirection	direction	= Names.StackDirection.ttb;

		#endregion

		#region ** constructors

		public Stacking()
		{}

		public Stacking(Names.StackStrategy strategy, Names.StackDirection direction)
		{
			this.strategy	= strategy;
			this.direction	= direction;
		}

		public Stacking(string str)
		{
			// str must not be null; an empty string keeps the block, ttb defaults.
			if (str.Length == 0)
			{
				return;
			}

			string[]	items	= str.Split(StringUtils.CommaSep);
			if (items.Length == 0)
			{
				strategy	= Names.StackStrategy.none;
			}
			else
			{
				// Enum.Parse is case-sensitive here and throws on a name not in
				// Names.StackStrategy.
				strategy = (Names.StackStrategy)Enum.Parse(typeof(Names.StackStrategy), items[0]);
			}

			// A single item resets direction to none rather than keeping ttb, so "block" gives
			// block, none; items after the second are ignored.
			if (items.Length < 2)
			{
				direction	= Names.StackDirection.none;
			}
			else
			{
				direction = (Names.StackDirection)Enum.Parse(typeof(Names.StackDirection), items[1]);
			}
		}

		#endregion

		#region ** string conversion

		public static implicit operator Stacking(string str)
		{
			return(new Stacking(str));
		}

		public static implicit operator string(Stacking s)
		{
			// Always writes both parts, so the defaults print as "block,ttb".
			return(s.Strategy.ToString() + ',' + s.Direction.ToString());
		}

		#endregion

		#region ** object model

		public Names.StackStrategy Strategy
		{
			get
			{
				return(strategy);
			}
			set
			{
				strategy = value;
			}
		}

		public Names.StackDirection	Direction
		{
			get
			{
				return(direction);
			}
			set
			{
				direction = value;
			}
		}
		#endregion

		#region ** inner types

		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
			{
				return(new Stacking(str));
			}

			protected override string StringFromObj(object o)
			{
				return((string)((Stacking)o));
			}
		}

		#endregion
	}
}
