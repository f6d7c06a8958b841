// Written from their callers (no part holds them): the chart's series colouring mode ColorGeneration (the chart's
// ColorGeneration property, the property bag, ColorGenerationEditor, the wizard's and designer's colour-generation
// lists) and the palette key ColorScheme that 261's ColorPalette casts it to. The values are those of the theme
// reader's Chart_ColorGeneration (077) and the palette names of ColorPalette.InitPalettes. Default and System, which
// the OLAP chart (149: its default palette) and page (149: left out of its palette menu with Custom) name, have no
// palette of their own in any part: the chart gives new series its own colours for them, as under Custom.
namespace C1.Win.DorviRo
{
	/// <summary>
	/// How the chart gives its data series their colours: from a named palette, or kept as set (Custom).
	/// </summary>
	public enum ColorGeneration
	{
		/// <summary>The chart's own series colours (no palette), as new series get them under Custom.</summary>
		Default = -4,
		/// <summary>The chart's own series colours (no palette), as new series get them under Custom.</summary>
		System = -3,
		/// <summary>Keeps the series' current colours as custom colours.</summary>
		CopyCurrentToCustom = -2,
		/// <summary>The series keep the colours they are given.</summary>
		Custom = -1,
		/// <summary>The standard palette.</summary>
		Standard = 0,
		/// <summary>The Office palette.</summary>
		Office = 1,
		/// <summary>The GrayScale palette.</summary>
		GrayScale = 2,
		/// <summary>The Apex palette.</summary>
		Apex = 3,
		/// <summary>The Aspect palette.</summary>
		Aspect = 4,
		/// <summary>The Civic palette.</summary>
		Civic = 5,
		/// <summary>The Concourse palette.</summary>
		Concourse = 6,
		/// <summary>The Equity palette.</summary>
		Equity = 7,
		/// <summary>The Flow palette.</summary>
		Flow = 8,
		/// <summary>The Foundry palette.</summary>
		Foundry = 9,
		/// <summary>The Median palette.</summary>
		Median = 10,
		/// <summary>The Metro palette.</summary>
		Metro = 11,
		/// <summary>The Module palette.</summary>
		Module = 12,
		/// <summary>The Opulent palette.</summary>
		Opulent = 13,
		/// <summary>The Oriel palette.</summary>
		Oriel = 14,
		/// <summary>The Origin palette.</summary>
		Origin = 15,
		/// <summary>The Paper palette.</summary>
		Paper = 16,
		/// <summary>The Solstice palette.</summary>
		Solstice = 17,
		/// <summary>The Technic palette.</summary>
		Technic = 18,
		/// <summary>The Trek palette.</summary>
		Trek = 19,
		/// <summary>The Urban palette.</summary>
		Urban = 20,
		/// <summary>The Verve palette.</summary>
		Verve = 21,
	}

	// the palettes' keys, in the order of ColorGeneration's palettes (ColorPalette casts one to the other)
	internal enum ColorScheme
	{
		a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t, u, v
	}
}
