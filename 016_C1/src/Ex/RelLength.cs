// Lengths of the print document's engine (C1.C1PrintDocument.DocEngine.Src: Units, LengthUnit, RelLength,
// RelativeLength). No part declares them: written from their callers (DocEngine/DocDoc.cs, Src/DrawelNewPage.cs).
// The engine lays out in twips ("lpix"), RelLength.ToLpix converts a length given in
// a drawel's units (or in its own unit, or as a percent of the parent) to it.
using System;
using Units = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units;

namespace C1.C1PrintDocument.DocEngine.Src
{
	public sealed class LengthUnit
	{
		private LengthUnit()
		{
		}

		/// <summary>
		/// The units of lengths; twips is the unit of the layout's own values (lpix).
		/// </summary>
		public enum Units
		{
			twips = 0,
			pt,
			inch,
			mm,
			cm
		}

		internal static float ToTwips(float value, Units units)
		{
			switch (units)
			{
				case Units.twips: return value;
				case Units.pt: return value * 20f;
				case Units.inch: return value * 1440f;
				case Units.mm: return value * 1440f / 25.4f;
				case Units.cm: return value * 1440f / 2.54f;
				default: throw new ArgumentOutOfRangeException("units");
			}
		}
	}

	/// <summary>
	/// A length in the drawel's units, in a unit of its own, or in percent of the parent's length.
	/// </summary>
	public class RelLength
	{
		private readonly float value;
		private readonly bool hasUnits;
		private readonly Units units;
		private readonly bool percent;

		public RelLength(float value)
		{
			this.value = value;
		}

		public RelLength(float value, Units units)
		{
			this.value = value;
			this.units = units;
			this.hasUnits = true;
		}

		private RelLength(float value, bool percent)
		{
			this.value = value;
			this.percent = percent;
		}

		public static RelLength Percent(float value)
		{
			return new RelLength(value, true);
		}

		public static explicit operator RelLength(float value)
		{
			return new RelLength(value);
		}

		public float Value
		{
			get { return value; }
		}

		public bool IsPercent
		{
			get { return percent; }
		}

		/// <summary>
		/// Converts to lpix; a length without its own unit is in defaultUnits.
		/// </summary>
		public float ToLpix(Units defaultUnits)
		{
			if (percent)
				throw new InvalidOperationException("A percent length needs the parent's length.");
			return LengthUnit.ToTwips(value, hasUnits ? units : defaultUnits);
		}

		/// <summary>
		/// As ToLpix(Units); a percent length is taken of parentLpix.
		/// </summary>
		public float ToLpix(Units defaultUnits, float parentLpix)
		{
			return percent ? parentLpix * value / 100f : ToLpix(defaultUnits);
		}
	}

	/// <summary>
	/// A length in a given unit.
	/// </summary>
	public class RelativeLength : RelLength
	{
		public static readonly RelativeLength Zero = new RelativeLength(0, Units.twips);

		public RelativeLength(float value, Units units)
			: base(value, units)
		{
		}
	}
}
