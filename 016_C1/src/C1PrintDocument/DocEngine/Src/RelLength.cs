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
			cm,
			/// <summary>The unit of the drawel (its LengthUnits), as the HTML exporter names it.</summary>
			Unit,
			Pt = pt,
			Point = pt,
			/// <summary>A screen pixel, 1/96 inch, as the control printers measure their images.</summary>
			Pixel = Unit + 1,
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
				case Units.Pixel: return value * 15f;
				default: throw new ArgumentOutOfRangeException("units");
			}
		}

		/// <summary>A length given in one unit in another.</summary>
		public static float Convert(float value, Units from, Units to)
		{
			return ToTwips(value, from) / ToTwips(1f, to);
		}
	}

	/// <summary>
	/// A length in the drawel's units, in a unit of its own, in percent of the parent's length, or in percent of a
	/// dimension of another box (the parent's content, the page's body).
	/// </summary>
	public class RelLength
	{
		private readonly float value;
		private readonly bool hasUnits;
		private readonly Units units;
		private readonly bool percent;
		private readonly Names.RefSource refSource = Names.RefSource.none;
		private readonly Names.RefDim refDim = Names.RefDim.none;
		private readonly long refId = 0;
		private readonly float alignment = -1;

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

		public RelLength(float value, Names.RefSource refSource, Names.RefDim refDim)
		{
			this.value = value;
			this.refSource = refSource;
			this.refDim = refDim;
		}

		/// <summary>
		/// A percent of a dimension of the drawel with the id (RefSource.id).
		/// </summary>
		public RelLength(float value, Names.RefSource refSource, long refId, Names.RefDim refDim)
			: this(value, refSource, refDim)
		{
			this.refId = refId;
		}

		/// <summary>
		/// A position aligned in the room the parent leaves ("align-left", "align-hcenter", "align-right", "align-top",
		/// "align-vcenter", "align-bottom"); another text is a length as the string conversion reads it.
		/// </summary>
		public RelLength(string text)
		{
			int i = Array.IndexOf(AlignmentNames, text.Trim().ToLowerInvariant());
			if (i >= 0)
				alignment = (i % 3) / 2f;
			else
			{
				RelLength l = (RelLength)text;
				value = l.value;
				hasUnits = l.hasUnits;
				units = l.units;
				percent = l.percent;
			}
		}

		private static readonly string[] AlignmentNames = { "align-left", "align-hcenter", "align-right", "align-top", "align-vcenter", "align-bottom" };

		/// <summary>
		/// True for a position aligned in the parent's room.
		/// </summary>
		public bool IsAlignment
		{
			get { return alignment >= 0; }
		}

		/// <summary>
		/// The part of the room before the aligned drawel: 0 left or top, 0.5 centered, 1 right or bottom.
		/// </summary>
		public float AlignmentFactor
		{
			get { return alignment; }
		}

		public long RefId
		{
			get { return refId; }
		}

		/// <summary>
		/// A length as written in a document: a number with an optional unit (tw, pt, in, mm, cm) or a percent.
		/// </summary>
		public static explicit operator RelLength(string text)
		{
			string t = text.Trim().ToLowerInvariant();
			if (t.EndsWith("%parent"))
				t = t.Substring(0, t.Length - 6);
			if (t.EndsWith("%"))
				return Percent(ParseNumber(t.Substring(0, t.Length - 1)));
			string[] names = { "tw", "pt", "in", "mm", "cm", "pixel", "px" };
			Units[] unitsOf = { Units.twips, Units.pt, Units.inch, Units.mm, Units.cm, Units.Pixel, Units.Pixel };
			for (int i = 0; i < names.Length; i++)
				if (t.EndsWith(names[i]))
					return new RelLength(ParseNumber(t.Substring(0, t.Length - names[i].Length)), unitsOf[i]);
			return new RelLength(ParseNumber(t));
		}

		private static float ParseNumber(string s)
		{
			return float.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture);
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
		/// As ToLpix(Units); a length that refers to a box is taken of that box's dimension on the page, a percent one
		/// of the parent's content width (horizontal) or height.
		/// </summary>
		public float ToLpix(Units defaultUnits, float parentWidth, float parentHeight, PageInfo pg, bool horizontal)
		{
			if (refSource == Names.RefSource.none)
				return ToLpix(defaultUnits, horizontal ? parentWidth : parentHeight);
			bool width = refDim == Names.RefDim.none ? horizontal
				: refDim == Names.RefDim.width || refDim == Names.RefDim.left || refDim == Names.RefDim.right;
			float of;
			switch (refSource)
			{
				case Names.RefSource.parent: of = width ? parentWidth : parentHeight; break;
				case Names.RefSource.page: of = width ? pg.CurrPageWidth : pg.CurrPageHeight; break;
				default: throw new NotSupportedException("A length referring to " + refSource + " is not laid out.");
			}
			return of * value / 100f;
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

		public RelativeLength(float value, Names.RefSource refSource, long refId, Names.RefDim refDim)
			: base(value, refSource, refId, refDim)
		{
		}
	}
}

