using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace C1.FenleVelClient
{
	using System.Drawing.Design;
	using C1.FenleVelClient.Serialization;

	/// <summary>
	/// A collection of <see cref="EmbeddedFont"/> objects.
	/// </summary>
	internal class EmbeddedFontCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Maps the unit suffix found in a font description string (such as "pt" in "8.25pt") to a
		/// GraphicsUnit.
		/// </summary>
		private class FontUnits 
		{
			public string name;
			public GraphicsUnit unit;

			public FontUnits(string name, GraphicsUnit unit)
			{
				this.name = name;
				this.unit = unit;
			}

			static public FontUnits[] fontUnits =
				new FontUnits[] 
				{
					new FontUnits("world", GraphicsUnit.World),
					new FontUnits("display", GraphicsUnit.Display),
					new FontUnits("px", GraphicsUnit.Pixel),
					new FontUnits("pt", GraphicsUnit.Point),
					new FontUnits("in", GraphicsUnit.Inch),
					new FontUnits("doc", GraphicsUnit.Document),
					new FontUnits("mm", GraphicsUnit.Millimeter)
				};

			/// <summary>
			/// Matching is exact and case-sensitive, so "PT" or "Pt" is rejected.
			/// </summary>
			static public GraphicsUnit ToFontUnit(string unitName)
			{
				foreach (FontUnits fontUnits in FontUnits.fontUnits)
					if (fontUnits.name == unitName)
						return fontUnits.unit;

				// An unknown or empty suffix throws rather than falling back to points.
				throw new Exception(string.Format("Unknown units of font: [{0}].", unitName));
			}
		}

		/// <summary>
		/// Names are compared exactly, so "Arial" and "arial" count as different fonts.
		/// </summary>
		private void EnsureUnique(string fontName)
		{
			if (IndexOf(fontName) != -1)
				throw new Exception(string.Format("Font [{0}] already exists in the collection.", fontName));
		}

		#region StringToFont
		/// <summary>
		/// Converts a string to a font based on a culture.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The string should be as output from the ToString method in Font class
		/// (ie "Arial, 24pt, style=Bold, Italic" or 
		/// "Microsoft Sans Serif, 8.25pt").
		/// </para>
		/// <para>
		/// If culture passed in is null then InvariantCulture is used.
		/// </para>
		/// </remarks>		
		static internal Font StringToFont(
			EmbeddedFontCollection collection,
			string srcText, ITypeDescriptorContext context, CultureInfo culture)
		{
			if (srcText == null)
				return null;

			srcText = srcText.Trim();

			if (srcText.Length == 0)
				return null;

			if (culture == null)
				culture = CultureInfo.InvariantCulture;

			string fontName = string.Empty;
			float num = 8.25f;
			FontStyle regular = FontStyle.Regular;
			GraphicsUnit point = GraphicsUnit.Point;
			string text = srcText;
			// Splits on the first character of the culture's list separator. With the invariant
			// culture "Arial, 24pt, style=Bold" yields "Arial", " 24pt" and " style=Bold".
			string[] strs = text.Split(new char[]{culture.TextInfo.ListSeparator[0]});
			fontName = strs[0].Trim();
			// Assumes at least a name and a size part; a string without a separator throws
			// IndexOutOfRangeException here.
			strs[1] = strs[1].Trim();
			int startIndex = 0;
			// Everything before the first letter is taken as the size, so "8.25pt" splits into
			// "8.25" and "pt". A size with no unit leaves an empty unit name, which ToFontUnit
			// rejects.
			while ((startIndex < strs[1].Length) && !char.IsLetter(strs[1][startIndex]))
			{
				startIndex++;
			}
			string str2 = strs[1].Substring(0, startIndex);
			string unitName = strs[1].Substring(startIndex);
			// The size is parsed with the given culture, so the decimal separator must match that
			// culture.
			num = (float) TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(context, culture, str2);
			point = FontUnits.ToFontUnit(unitName);
			// The search covers the whole trimmed string and is case-sensitive, so "Style=" is not
			// recognised.
			startIndex = srcText.IndexOf("style=");
			if (startIndex >= 0)
			{
				text = srcText.Substring(startIndex + 6).Trim();
				// "style=Bold, Italic" gives "Bold" and " Italic". Enum.Parse tolerates
				// surrounding spaces and ignores case, and the flags are OR'd together.
				string[] strs3 = text.Split(new char[]{culture.TextInfo.ListSeparator[0]});

				foreach(string str4 in strs3)
					regular |= (System.Drawing.FontStyle) Enum.Parse(typeof(System.Drawing.FontStyle), str4, true);
			}

			return new Font(fontName, num, regular, point);
		}
		#endregion

		/// <summary>
		/// Appends a font to the collection.
		/// </summary>
		/// <param name="font">An <see cref="EmbeddedFont"/> to be appended to the collection.</param>
		/// <returns>The index at which the font has been added.</returns>
		/// <exception cref="Exception">The font with specified name already exists in the collection.</exception>
		public int Add(EmbeddedFont font)
		{
			// Duplicate names are rejected before anything is added, so a failed Add leaves the
			// collection unchanged.
			EnsureUnique(font.FontName);
			return InnerList.Add(font);
		}

		/// <summary>
		/// Appends a font to the collection.
		/// </summary>
		/// <param name="font">A font based on which the new element of the collection is created.</param>
		/// <returns>The index at which the font has been added.</returns>
		/// <exception cref="Exception">The font with specified name already exists in the collection.</exception>
		public int Add(Font font)
		{
			EnsureUnique(font.Name);
			return InnerList.Add(new EmbeddedFont(font));
		}

		/// <summary>
		/// Appends a font to the collection.
		/// </summary>
		/// <param name="fontName">Name of a font to be met at the document creation time.</param>
		/// <returns>The index at which the font has been added.</returns>
		/// <exception cref="Exception">The font with specified name already exists in the collection.</exception>
		public int Add(string fontName)
		{
			EnsureUnique(fontName);
			return InnerList.Add(new EmbeddedFont(fontName));
		}

		/// <summary>
		/// Removes a font from the collection.
		/// </summary>
		/// <param name="font">An <see cref="EmbeddedFont"/> object to be removed from the collection.</param>
		public void Remove(EmbeddedFont font)
		{
			InnerList.Remove(font);
		}

		/// <summary>
		/// Searches for an <see cref="EmbeddedFont"/> in the collection.
		/// </summary>
		/// <param name="font"><see cref="EmbeddedFont"/> object to search for.</param>
		/// <returns>The index of the specified <see cref="EmbeddedFont"/> object if it is found; otherwise -1.</returns>
		public int IndexOf(EmbeddedFont font)
		{
			return InnerList.IndexOf(font);
		}

		/// <summary>
		/// Searches the collection for a font by name.
		/// </summary>
		/// <param name="name">A name of the font to find.</param>
		/// <returns>Index of the <see cref="EmbeddedFont"/> object with the specified name,
		/// if it is found in the collection; otherwise -1.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].FontName == name)
					return i;
			}
			return -1;
		}


		/// <summary>
		/// Gets <see cref="EmbeddedFont"/> object by an index.
		/// </summary>
		public EmbeddedFont this[int index]
		{
			get 
			{
				return (EmbeddedFont)InnerList[index]; 
				
			}
		}
	}
}
