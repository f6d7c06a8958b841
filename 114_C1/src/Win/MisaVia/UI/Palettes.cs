/*
 * Holds a set of Palette objects looked up by each palette's KeyColor, and can refill itself with
 * a fixed set of colour palettes for one Office style. Each Fill method starts with Clear, so
 * calling one replaces whatever an earlier call loaded instead of merging into it. Within one
 * fill, every palette must have a distinct KeyColor, because KeyedCollection's Add throws
 * ArgumentException on a duplicate key. The 2007 and 2010 sets come from
 * Palette.CreateOffice2007Palette with ten literal colours each, and the 2010 set is then
 * retagged. The 2016 sets are built from four accents, each with a computed selection colour.
 */
namespace C1.Win.MisaVia.UI
{
	using System.Collections.ObjectModel;
	using System.Drawing;

	/// <summary>
	/// Palette collection class.
	/// </summary>
	public class Palettes : KeyedCollection<Color, Palette>
	{
		/// <summary>
		/// Internal method used by base class to get the key from an item.
		/// </summary>
		protected override Color GetKeyForItem(Palette item)
		{
			// The key for lookups and duplicate checks comes from the item itself, so a null item
			// throws NullReferenceException here when it is added. Colors made by FromArgb compare
			// equal when their ARGB values match, but a named Color with the same ARGB is not
			// equal to them.
			return item.KeyColor;
		}

		#region Office palettes generation

		#region Default palettes
		/// <summary>
		/// Calls the factory again on every read, so each access yields the result of a fresh call.
		/// FillOffice2007Palettes adds it as the first entry.
		/// </summary>
		internal static Palette Office2007DefaultBlue
		{
			get
			{
				// The ten colours are passed in the positional order CreateOffice2007Palette
				// defines; their roles are set by that factory.
				return Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 239, 247),
					Color.FromArgb(165, 190, 231),
					Color.FromArgb(214, 227, 247),
					Color.FromArgb(140, 174, 222),
					Color.FromArgb(231, 239, 255),
					Color.FromArgb(198, 215, 239),
					Color.FromArgb(90, 142, 206),
					Color.FromArgb(41, 77, 123),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165));
			}
		}
		/// <summary>
		/// FillOffice2007Palettes adds this as the second entry, right after the blue default.
		/// </summary>
		internal static Palette Office2007DefaultBlack
		{
			get
			{
				return Palette.CreateOffice2007Palette(
					Color.FromArgb(239, 235, 239),
					Color.FromArgb(198, 203, 214),
					Color.FromArgb(222, 227, 231),
					Color.FromArgb(181, 182, 189),
					Color.FromArgb(231, 227, 239),
					Color.FromArgb(181, 186, 198),
					Color.FromArgb(148, 154, 165),
					Color.FromArgb(74, 81, 90),
					Color.FromArgb(99, 105, 115),
					Color.FromArgb(123, 105, 115));
			}
		}
		#endregion

		/// <summary>
		/// Loads fifteen palettes in a fixed order: blue at index 0, black at index 1, then
		/// thirteen literal palettes. Unlike the 2010 fill, it never sets PaletteType afterwards,
		/// so each palette keeps whatever the factory assigned.
		/// </summary>
		internal void FillOffice2007Palettes() // 2007
		{
			// Clearing first lets the method be called again without re-adding keys that are
			// already present, which would throw.
			Clear();
			// The defaults are added before the other palettes so that they take the first two
			// indexes.
			Add(Office2007DefaultBlue);
			Add(Office2007DefaultBlack);
			Add(Palette.CreateOffice2007Palette(
				Color.FromArgb(239, 243, 231),
				Color.FromArgb(181, 207, 165),
				Color.FromArgb(222, 235, 214),
				Color.FromArgb(156, 190, 140),
				Color.FromArgb(239, 243, 231),
				Color.FromArgb(206, 223, 198),
				Color.FromArgb(115, 166, 90),
				Color.FromArgb(57, 89, 49),
				Color.FromArgb(82, 113, 57),
				Color.FromArgb(107, 113, 57)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(247, 235, 239),
					Color.FromArgb(222, 174, 189),
					Color.FromArgb(239, 219, 231),
					Color.FromArgb(214, 150, 173),
					Color.FromArgb(255, 235, 247),
					Color.FromArgb(239, 199, 214),
					Color.FromArgb(189, 105, 132),
					Color.FromArgb(107, 56, 74),
					Color.FromArgb(132, 73, 90),
					Color.FromArgb(156, 73, 99)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 243, 247),
					Color.FromArgb(165, 207, 206),
					Color.FromArgb(214, 235, 239),
					Color.FromArgb(140, 190, 198),
					Color.FromArgb(239, 243, 247),
					Color.FromArgb(198, 223, 222),
					Color.FromArgb(90, 166, 165),
					Color.FromArgb(49, 89, 90),
					Color.FromArgb(57, 113, 115),
					Color.FromArgb(82, 113, 123)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(239, 235, 247),
					Color.FromArgb(156, 154, 222),
					Color.FromArgb(222, 219, 247),
					Color.FromArgb(140, 142, 214),
					Color.FromArgb(239, 235, 255),
					Color.FromArgb(206, 203, 239),
					Color.FromArgb(115, 113, 206),
					Color.FromArgb(57, 60, 115),
					Color.FromArgb(74, 77, 148),
					Color.FromArgb(90, 77, 156)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 243, 239),
					Color.FromArgb(165, 207, 181),
					Color.FromArgb(214, 235, 222),
					Color.FromArgb(140, 195, 156),
					Color.FromArgb(239, 243, 239),
					Color.FromArgb(198, 223, 206),
					Color.FromArgb(90, 166, 115),
					Color.FromArgb(49, 93, 66),
					Color.FromArgb(66, 117, 82),
					Color.FromArgb(90, 117, 90)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(247, 235, 239),
					Color.FromArgb(222, 174, 173),
					Color.FromArgb(239, 219, 222), 
					Color.FromArgb(214, 150, 148),
					Color.FromArgb(255, 235, 239),
					Color.FromArgb(239, 199, 206),
					Color.FromArgb(198, 105, 107),
					Color.FromArgb(107, 56, 57),
					Color.FromArgb(132, 73, 74),
					Color.FromArgb(156, 73, 82)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(247, 243, 231),
					Color.FromArgb(206, 203, 165),
					Color.FromArgb(231, 231, 214),
					Color.FromArgb(189, 186, 140),
					Color.FromArgb(247, 243, 239),
					Color.FromArgb(222, 219, 198),
					Color.FromArgb(156, 158, 82),
					Color.FromArgb(82, 85, 49),
					Color.FromArgb(107, 109, 57),
					Color.FromArgb(115, 109, 74)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(239, 235, 247),
					Color.FromArgb(189, 174, 231),
					Color.FromArgb(231, 219, 247),
					Color.FromArgb(173, 154, 222),
					Color.FromArgb(247, 235, 255),
					Color.FromArgb(214, 203, 239),
					Color.FromArgb(140, 109, 206),
					Color.FromArgb(74, 60, 107),
					Color.FromArgb(99, 77, 140),
					Color.FromArgb(107, 77, 148)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(247, 239, 231),
					Color.FromArgb(206, 195, 165),
					Color.FromArgb(239, 227, 214),
					Color.FromArgb(198, 178, 140),
					Color.FromArgb(255, 243, 239),
					Color.FromArgb(231, 215, 198),
					Color.FromArgb(173, 142, 90),
					Color.FromArgb(90, 77, 49),
					Color.FromArgb(115, 101, 66),
					Color.FromArgb(123, 101, 74)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 243, 239),
					Color.FromArgb(165, 207, 189),
					Color.FromArgb(214, 235, 231),
					Color.FromArgb(140, 190, 173),
					Color.FromArgb(239, 243, 247),
					Color.FromArgb(198, 223, 214),
					Color.FromArgb(90, 166, 140),
					Color.FromArgb(49, 89, 74),
					Color.FromArgb(57, 113, 99),
					Color.FromArgb(74, 113, 107)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 239, 247),
					Color.FromArgb(173, 199, 214),
					Color.FromArgb(214, 231, 239), 
					Color.FromArgb(148, 182, 206),
					Color.FromArgb(239, 243, 255),
					Color.FromArgb(198, 219, 231),
					Color.FromArgb(99, 150, 181),
					Color.FromArgb(49, 81, 99),
					Color.FromArgb(66, 105, 123),
					Color.FromArgb(82, 105, 132)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(255, 251, 231),
					Color.FromArgb(255, 231, 156),
					Color.FromArgb(255, 247, 214),
					Color.FromArgb(255, 223, 132),
					Color.FromArgb(255, 251, 239),
					Color.FromArgb(255, 239, 189),
					Color.FromArgb(255, 211, 82),
					Color.FromArgb(181, 150, 66),
					Color.FromArgb(214, 174, 66),
					Color.FromArgb(214, 174, 74)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(239, 239, 247),
					Color.FromArgb(173, 190, 222),
					Color.FromArgb(222, 227, 239),
					Color.FromArgb(148, 170, 214),
					Color.FromArgb(239, 239, 255),
					Color.FromArgb(206, 211, 239),
					Color.FromArgb(107, 134, 189),
					Color.FromArgb(57, 73, 107),
					Color.FromArgb(74, 93, 132),
					Color.FromArgb(82, 93, 140)));
		} // 2007

		#region 2010
		#region Default palettes
		/// <summary>
		/// Uses the 2007 factory as well. In this palette and in every 2010 entry below, the fifth
		/// argument repeats the second, and the sixth and seventh both repeat the fourth. The last
		/// two colours, (49,97,156) and (82,97,165), are also the same in all of them.
		/// </summary>
		internal static Palette Office2010DefaultBlue
		{
			get
			{
				return Palette.CreateOffice2007Palette(
					Color.FromArgb(230, 237, 247),
					Color.FromArgb(165, 191, 225),
					Color.FromArgb(213, 225, 241),
					Color.FromArgb(141, 174, 217),
					Color.FromArgb(165, 191, 225),
					Color.FromArgb(141, 174, 217),
					Color.FromArgb(141, 174, 217),
					Color.FromArgb(41, 76, 122),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165));
			}
		}
		/// <summary>
		/// Shares its last two arguments with every other 2010 palette. The getter does not set
		/// PaletteType itself; only FillOffice2010Palettes retags it.
		/// </summary>
		internal static Palette Office2010DefaultBlack
		{
			get
			{
				return Palette.CreateOffice2007Palette(
					Color.FromArgb(232, 234, 238),
					Color.FromArgb(199, 203, 209),
					Color.FromArgb(221, 224, 227),
					Color.FromArgb(176, 182, 190),
					Color.FromArgb(199, 203, 209),
					Color.FromArgb(176, 182, 190),
					Color.FromArgb(176, 182, 190),
					Color.FromArgb(76, 83, 92),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165));
			}
		}
		#endregion
		/// <summary>
		/// Loads fifteen palettes, with blue at index 0 and black at index 3, unlike the 2007
		/// order. After adding them it marks each one as Office2010, because the factory used here
		/// is the 2007 one.
		/// </summary>
		internal void FillOffice2010Palettes() // 2010
		{
			// Clear keeps repeated calls, or a switch from another style, from colliding with keys
			// that are already present.
			Clear();
			Add(Office2010DefaultBlue);
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(233, 241, 230),
					Color.FromArgb(177, 205, 164),
					Color.FromArgb(220, 232, 214),
					Color.FromArgb(156, 191, 139),
					Color.FromArgb(177, 205, 164),
					Color.FromArgb(156, 191, 139),
					Color.FromArgb(156, 191, 139),
					Color.FromArgb(63, 91, 50),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(245, 232, 236),
					Color.FromArgb(219, 172, 188),
					Color.FromArgb(239, 217, 225),
					Color.FromArgb(209, 149, 170),
					Color.FromArgb(219, 172, 188),
					Color.FromArgb(209, 149, 170),
					Color.FromArgb(209, 149, 170),
					Color.FromArgb(105, 58, 74),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			// Black is inserted fourth here, so code that selects a palette by index gets a
			// different palette than it would from the 2007 set.
			Add(Office2010DefaultBlack);
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(230, 241, 241),
					Color.FromArgb(164, 205, 205),
					Color.FromArgb(214, 232, 232),
					Color.FromArgb(140, 191, 192),
					Color.FromArgb(164, 205, 205),
					Color.FromArgb(140, 191, 192),
					Color.FromArgb(140, 191, 192),
					Color.FromArgb(50, 91, 91),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(233, 233, 247),
					Color.FromArgb(155, 155, 220),
					Color.FromArgb(219, 219, 242),
					Color.FromArgb(140, 140, 215),
					Color.FromArgb(155, 155, 220),
					Color.FromArgb(140, 140, 215),
					Color.FromArgb(140, 140, 215),
					Color.FromArgb(62, 62, 113),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(230, 241, 234),
					Color.FromArgb(165, 206, 178),
					Color.FromArgb(214, 233, 220),
					Color.FromArgb(141, 193, 157),
					Color.FromArgb(165, 206, 178),
					Color.FromArgb(141, 193, 157),
					Color.FromArgb(141, 193, 157),
					Color.FromArgb(51, 92, 64),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(246, 232, 232),
					Color.FromArgb(221, 172, 172),
					Color.FromArgb(239, 217, 217),
					Color.FromArgb(211, 150, 150),
					Color.FromArgb(221, 172, 172),
					Color.FromArgb(211, 150, 150),
					Color.FromArgb(211, 150, 150),
					Color.FromArgb(107, 58, 58),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(240, 240, 229),
					Color.FromArgb(201, 201, 162),
					Color.FromArgb(230, 230, 213),
					Color.FromArgb(186, 186, 137),
					Color.FromArgb(201, 201, 162),
					Color.FromArgb(186, 186, 137),
					Color.FromArgb(186, 186, 137),
					Color.FromArgb(87, 87, 48),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(237, 233, 247),
					Color.FromArgb(191, 175, 225),
					Color.FromArgb(226, 219, 241),
					Color.FromArgb(174, 153, 216),
					Color.FromArgb(191, 175, 225),
					Color.FromArgb(174, 153, 216),
					Color.FromArgb(174, 153, 216),
					Color.FromArgb(77, 61, 111),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(242, 238, 230),
					Color.FromArgb(207, 193, 165),
					Color.FromArgb(233, 227, 214),
					Color.FromArgb(195, 176, 141),
					Color.FromArgb(207, 193, 165),
					Color.FromArgb(195, 176, 141),
					Color.FromArgb(195, 176, 141),
					Color.FromArgb(93, 79, 51),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(230, 241, 237),
					Color.FromArgb(164, 205, 191),
					Color.FromArgb(214, 232, 226),
					Color.FromArgb(139, 191, 174),
					Color.FromArgb(164, 205, 191),
					Color.FromArgb(139, 191, 174),
					Color.FromArgb(139, 191, 174),
					Color.FromArgb(50, 91, 77),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(231, 239, 243),
					Color.FromArgb(168, 197, 212),
					Color.FromArgb(215, 229, 235),
					Color.FromArgb(144, 182, 200),
					Color.FromArgb(168, 197, 212),
					Color.FromArgb(144, 182, 200),
					Color.FromArgb(144, 182, 200),
					Color.FromArgb(54, 83, 98),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(255, 248, 228),
					Color.FromArgb(255, 230, 159),
					Color.FromArgb(255, 244, 212),
					Color.FromArgb(255, 223, 134),
					Color.FromArgb(255, 230, 159),
					Color.FromArgb(255, 223, 134),
					Color.FromArgb(255, 223, 134),
					Color.FromArgb(179, 149, 64),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));
			Add(Palette.CreateOffice2007Palette(
					Color.FromArgb(232, 236, 245),
					Color.FromArgb(172, 188, 219),
					Color.FromArgb(217, 224, 238),
					Color.FromArgb(150, 169, 209),
					Color.FromArgb(172, 188, 219),
					Color.FromArgb(150, 169, 209),
					Color.FromArgb(150, 169, 209),
					Color.FromArgb(58, 74, 105),
					Color.FromArgb(49, 97, 156),
					Color.FromArgb(82, 97, 165)));

			// This loop must run after all the Add calls, so that every entry, including the two
			// defaults, is tagged. Only a property of each item changes, so iterating Items while
			// doing it does not alter the collection. Reading Office2010DefaultBlue or
			// Office2010DefaultBlack directly returns a palette that this loop has not tagged.
			foreach (Palette pal in Items)
				pal.PaletteType = PaletteType.Office2010;
		} // 2010
		#endregion

		#endregion

		#region Office 2016 palettes (written from ScheduleTheme.Palettes)
		/// <summary>
		/// Replaces the collection with the Office 2016 palettes: one for each accent colour (the key), with the
		/// light header, today and selection colours.
		/// </summary>
		internal void FillOffice2016Palettes()
		{
			// Light header colour; the dark variant differs only in this argument and in the type.
			FillOffice2016(PaletteType.Office2016, Color.FromArgb(243, 243, 243));
		}

		/// <summary>
		/// Replaces the collection with the Office 2016 dark palettes: the same accents on dark headers.
		/// </summary>
		internal void FillOffice2016DarkPalettes()
		{
			// Passes the same accents as the light set; only the header colour and the PaletteType
			// change.
			FillOffice2016(PaletteType.Office2016Dark, Color.FromArgb(68, 68, 68));
		}

		/// <summary>
		/// Shared builder for both 2016 variants. It clears the collection, then adds one
		/// PaletteOffice2016 per accent, so the collection ends with four palettes in the array's
		/// order. The accent is passed in both the second and fourth constructor positions, and the
		/// header colour in the third.
		/// </summary>
		private void FillOffice2016(PaletteType type, Color header)
		{
			Clear();
			// The array order fixes the collection order, for example index 0 is (43,87,154). The
			// four accents are distinct colours.
			Color[] accents = { Color.FromArgb(43, 87, 154), Color.FromArgb(33, 115, 70), Color.FromArgb(183, 71, 42), Color.FromArgb(128, 57, 123) };
			foreach (Color accent in accents)
			{
				// Mixes one third of the accent with two thirds of white in each channel, with
				// integer division truncating, and keeps the accent's alpha. For (43,87,154):
				// R=(43+510)/3=184, G=(87+510)/3=199, B=(154+510)/3=221, which gives
				// (184,199,221). Even a channel of 255 gives (255+510)/3=255, so every result
				// stays within 0–255 and FromArgb cannot throw.
				Color selection = Color.FromArgb(accent.A, (accent.R + 2 * 255) / 3, (accent.G + 2 * 255) / 3, (accent.B + 2 * 255) / 3);
				// PaletteOffice2016 is accepted by Add, so it must be a Palette. Its KeyColor
				// decides whether the four entries keep unique keys.
				Add(new PaletteOffice2016(type, accent, header, accent, selection));
			}
		}
		#endregion
	}
}
