// The lengths of the print document's model (Unit, the base of the unit sets UnitSetBase, UnitChangedHandler). No part
// declares them: written from their callers (C1PrintDocument/UnitPoint.cs, UnitRectangle.cs, TableRowCollection.cs,
// TableColumnCollection.cs), with only the members these call.
using System;
using System.Globalization;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Called when a unit's value or type changes.
	/// </summary>
	public delegate void UnitChangedHandler(Unit sender, EventArgs e);

	/// <summary>
	/// A length: a value in a unit type (a percent of the container's length is not converted to other types).
	/// </summary>
	public class Unit
	{
		private double value = 0;
		private UnitTypeEnum type = UnitTypeEnum.Inch;
		private bool isSet = false;

		public Unit()
		{
		}

		public Unit(double value, UnitTypeEnum type)
		{
			this.type = type;
			this.value = value;
			this.isSet = true;
		}

		internal event UnitChangedHandler Changed;

		/// <summary>
		/// False until a value is given: the element's length is then worked out from its content.
		/// </summary>
		public bool IsSet
		{
			get { return isSet; }
		}

		/// <summary>
		/// The value in the unit's type.
		/// </summary>
		public double Value
		{
			get { return value; }
			set
			{
				this.value = value;
				isSet = true;
				OnChanged();
			}
		}

		/// <summary>
		/// The unit type; setting it converts the value to the new type.
		/// </summary>
		public UnitTypeEnum Type
		{
			get { return type; }
			set
			{
				if (type == value)
					return;
				if (isSet)
					this.value = Convert(this.value, type, value);
				type = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The value in another unit type.
		/// </summary>
		public double this[UnitTypeEnum unitType]
		{
			get { return Convert(value, type, unitType); }
			set { Value = Convert(value, unitType, type); }
		}

		/// <summary>
		/// The value with its unit, as "1.5in"; a text without a unit is in the unit's type.
		/// </summary>
		public string UnitValue
		{
			get { return value.ToString(CultureInfo.InvariantCulture) + Suffixes[(int)type]; }
			set
			{
				string t = value.Trim().ToLowerInvariant();
				for (int i = 0; i < Suffixes.Length; i++)
				{
					if (t.EndsWith(Suffixes[i]))
					{
						this.type = (UnitTypeEnum)i;
						Value = double.Parse(t.Substring(0, t.Length - Suffixes[i].Length), CultureInfo.InvariantCulture);
						return;
					}
				}
				Value = double.Parse(t, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The length in points, for the engine's sides.
		/// </summary>
		internal LengthInUnits GetCalculatedValue()
		{
			return new LengthInUnits((float)this[UnitTypeEnum.Point], LengthUnit.Units.Pt);
		}

		/// <summary>
		/// Takes a value from a Unit, a text with its unit or a number in the unit's type.
		/// </summary>
		internal void AssignFromObject(object value)
		{
			if (value is Unit)
			{
				Unit u = (Unit)value;
				type = u.type;
				isSet = u.isSet;
				Value = u.value;
			}
			else if (value is string)
				UnitValue = (string)value;
			else if (value is IConvertible)
				Value = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
			else
				throw new ArgumentException("A unit can't be made of " + (value == null ? "null" : value.GetType().Name) + ".");
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		// the suffixes of the unit types, in the enum's order
		private static readonly string[] Suffixes = { "cm", "em", "ex", "in", "mm", "%", "pc", "px", "pt", "tw", "doc" };

		// inches in one of each unit type (an em is taken as 12 points, an ex as 6); a percent has none
		private static readonly double[] Inches = { 1 / 2.54, 1 / 6.0, 1 / 12.0, 1, 1 / 25.4, double.NaN, 1 / 6.0, 1 / 96.0, 1 / 72.0, 1 / 1440.0, 1 / 300.0 };

		public static double Convert(double value, UnitTypeEnum from, UnitTypeEnum to)
		{
			if (from == to)
				return value;
			if (from == UnitTypeEnum.Percentage || to == UnitTypeEnum.Percentage)
				throw new InvalidOperationException("A percent is not converted to another unit type.");
			return value * Inches[(int)from] / Inches[(int)to];
		}
	}

	/// <summary>
	/// A set of units of one type (the coordinates of a point, the sides of a rectangle).
	/// </summary>
	public abstract class UnitSetBase
	{
		private readonly Unit[] units;
		private UnitTypeEnum type = UnitTypeEnum.Inch;
		private bool defaultType = false;

		protected UnitSetBase(int count)
		{
			units = new Unit[count];
			for (int i = 0; i < count; i++)
				units[i] = new Unit(0, type);
		}

		public Unit this[int index]
		{
			get { return units[index]; }
			set { units[index] = value; }
		}

		/// <summary>
		/// The type of all the set's units; setting it converts each.
		/// </summary>
		public UnitTypeEnum Type
		{
			get { return type; }
			set
			{
				type = value;
				foreach (Unit u in units)
					u.Type = value;
			}
		}

		/// <summary>
		/// True while the set keeps the type it was made with.
		/// </summary>
		public bool DefaultType
		{
			get { return defaultType; }
			set { defaultType = value; }
		}

		public int Count
		{
			get { return units.Length; }
		}

		/// <summary>
		/// Copies the values and the type of a set of the same size.
		/// </summary>
		protected void AssignFrom(object value)
		{
			UnitSetBase other = value as UnitSetBase;
			if (other == null || other.units.Length != units.Length)
				throw new ArgumentException();
			type = other.type;
			for (int i = 0; i < units.Length; i++)
				units[i].AssignFromObject(other.units[i]);
		}

		protected abstract string GetPropertyNameOfUnit(int unitIndex);

		internal void AttachHandler(int index, UnitChangedHandler handler)
		{
			units[index].Changed += handler;
		}

		internal void DetachHandler(int index, UnitChangedHandler handler)
		{
			units[index].Changed -= handler;
		}

		internal void AddEventHandler(int index, UnitChangedHandler handler)
		{
			AttachHandler(index, handler);
		}

		internal void RemoveEventHandler(int index, UnitChangedHandler handler)
		{
			DetachHandler(index, handler);
		}
	}
}
