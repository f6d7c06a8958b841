/*
 * A read-only list of blend points, each a position and a factor, that converts to and from the
 * GDI+ Blend. Construction from a Blend copies the paired arrays. ToBlend requires every value to
 * resolve and pads the ends to 0 and 1, and Valid checks that all values are in range. The
 * implicit operators map null to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeBlend : ThemeCollection<ThemeBlendItem>
	{
		public ThemeBlend() { }
		public ThemeBlend(params ThemeBlendItem[] items) : base(items) { }
		public ThemeBlend(IEnumerable<ThemeBlendItem> items) : base(items) { }

		public ThemeBlend(System.Drawing.Drawing2D.Blend blend)
		{
			// Null arrays count as length 0, so a Blend with both arrays null gives an empty
			// collection, while unequal lengths throw.
			int pc = blend.Positions == null ? 0 : blend.Positions.Length;
			int fc = blend.Factors == null ? 0 : blend.Factors.Length;
			if (pc != fc)
				throw new ArgumentException();
			for (int i = 0; i < pc; i++)
				Add(new ThemeBlendItem(new ThemeFloatValue(blend.Positions[i]), new ThemeFloatValue(blend.Factors[i])));
		}

		/// <summary>
		/// Default is the straight ramp from factor 0 at position 0 to factor 1 at position 1.
		/// </summary>
		public static readonly ThemeBlend Default = new ThemeBlend(new ThemeBlendItem[]{
			new ThemeBlendItem(0, 0), new ThemeBlendItem(1, 1)});

		#region ThemeCollection

		protected override ThemeCollection<ThemeBlendItem> CreateInstance()
		{
			return new ThemeBlend();
		}

		#endregion

		public Blend ToBlend()
		{
			if (Count < 2)
				throw new Exception(Strings.C1Theme.InvalidBlend);

			List<float> pl = new List<float>();
			List<float> fl = new List<float>();
			for (int i = 0; i < Count; i++)
			{
				float value;
				if (!this[i].Position.TryGetValue(out value))
					throw new Exception(Strings.C1Theme.InvalidBlend);
				pl.Add(value);
				if (!this[i].Factor.TryGetValue(out value))
					throw new Exception(Strings.C1Theme.InvalidBlend);
				fl.Add(value);
			}

			// The ends are padded. For example, positions {0.3, 0.7} with factors {0.5, 0.8}
			// become positions {0, 0.3, 0.7, 1} and factors {0, 0.5, 0.8, 1}.
			if (pl[0] != 0)
			{
				pl.Insert(0, 0);
				fl.Insert(0, 0);
			}
			if (pl[pl.Count - 1] != 1)
			{
				pl.Add(1);
				fl.Add(1);
			}

			return new Blend() { Positions = pl.ToArray(), Factors = fl.ToArray() };
		}

		/// <summary>
		/// True only when there are at least two points and every position and factor resolves to a
		/// value within 0..1.
		/// </summary>
		public bool Valid
		{
			get
			{
				if (Count < 2)
					return false;
				foreach (ThemeBlendItem i in this)
				{
					float value;
					if (!i.Position.TryGetValue(out value) || value < 0 || value > 1)
						return false;
					if (!i.Factor.TryGetValue(out value) || value < 0 || value > 1)
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Two nulls are equal and a single null is not; otherwise the inherited element-by-element
		/// Equals decides.
		/// </summary>
		public static bool IsBlendEqual(ThemeBlend v1, ThemeBlend v2)
		{
			if (v1 == null && v2 == null)
				return true;
			if (v1 == null && v2 != null || v1 != null && v2 == null)
				return false;
			return v1.Equals(v2);
		}

		public static implicit operator System.Drawing.Drawing2D.Blend(ThemeBlend value)
		{
			if (value == null)
				return null;
			return value.ToBlend();
		}
		public static implicit operator ThemeBlend(System.Drawing.Drawing2D.Blend value)
		{
			if (value == null)
				return null;
			return new ThemeBlend(value);
		}
	}
}
