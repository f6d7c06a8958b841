using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.GaldaZo
{
	#region C1FontInfo

	internal class C1FontInfo
	{
		private string _name;
		
		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		private List<System.Drawing.FontStyle> _styles = new List<System.Drawing.FontStyle>();
		private List<byte> _charsets = new List<byte>();

		private FontType _type;
		
		/// <summary>
		/// Gets or sets the type of the font.
		/// </summary>
		public FontType Type {
			get { return _type; }
			set { _type = value; }
		}

		private bool _fixedSize;
		
		/// <summary>
		/// Gets or sets whether the font has fixed size.
		/// </summary>
		public bool FixedSize {
			get { return _fixedSize; }
			set { _fixedSize = value; }
		}

		private FontDirection _direction;
		
		/// <summary>
		/// Gets or sets the font direction.
		/// </summary>
		public FontDirection Direction {
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>
		/// Gets the collection of the char sets of the font.
		/// </summary>
		public List<byte> Charsets {
			get { return _charsets; }
		}

		/// <summary>
		/// Gets the collection of the styles of the font.
		/// </summary>
		public List<System.Drawing.FontStyle> Styles {
			get { return _styles; }
		}


	}//class C1FontInfo
	#endregion // C1FontInfo

	#region C1FontInfoCollection

	internal class C1FontInfoCollection : List<C1FontInfo>
	{
		/// <summary>
		/// Check whether font with specified name is contained in collection.
		/// </summary>
		/// <param name="name">Font name.</param>
		/// <returns>Font info.</returns>
		public C1FontInfo FindByName(string name)
		{
			foreach (C1FontInfo fi in this)
			{
				if (String.Compare(fi.Name, name, true) == 0) return fi;
			}

			return null;
		}

		private static C1FontInfoCollection s_instance;
		/// <summary>
		/// C1FontInfoCollection.Builder is responsible for initial building C1FontInfoCollection instance.
		/// </summary>
		private class Builder
		{
			/// <summary>
			/// Singelton instance of C1FontInfoCollection.Builder.
			/// </summary>
			public readonly static Builder Instance = new Builder();

			private IntPtr _hdc;
			private C1FontInfoCollection _collection;
			/// <summary>
			/// Callback for the first enumeration over all charsets; one face may arrive once per
			/// charset and once more with a leading "@" for its vertical variant, so both forms are
			/// merged into one entry by name.
			/// </summary>
			private int ProcessATSC(ref Win32.ENUMLOGFONTEX lpelf, ref Win32.NEWTEXTMETRICEX lpntm, uint fontType, int lParam)
			{
				string fontName = lpelf.elfLogFont.lfFaceName;
				// Strip the "@" so the vertical variant maps to the same entry as the horizontal
				// face.
				if (fontName.StartsWith("@")) fontName = fontName.Substring(1);

				// Type and pitch are taken only from the first record seen for a name; later
				// records for the same face only add charsets and direction.
				C1FontInfo fi = _collection.FindByName(fontName);
				if (fi == null)
				{
					fi = new C1FontInfo();
					fi.Name = fontName;
					if ((fontType & Win32.TRUETYPE_FONTTYPE) != 0)
					{
						if ((lpntm.ntmTm.ntmFlags & (uint)(Win32.NTM_TT_OPENTYPE | Win32.NTM_PS_OPENTYPE)) != 0)
							fi.Type = FontType.OpenType;
						else
							fi.Type = FontType.TrueType;
					}
					else
					{
						fi.Type = FontType.Raster;
					}
					// The low bit of tmPitchAndFamily is set for variable-pitch fonts, so a clear
					// bit marks the font as fixed-pitch.
					fi.FixedSize = (lpntm.ntmTm.tmPitchAndFamily & 1) == 0;

					_collection.Add(fi);
				}
				// Direction depends on enumeration order: an "@" record adds Vertical, but a plain
				// record resets the value to Normal and drops a Vertical flag set earlier.
				if (lpelf.elfLogFont.lfFaceName.StartsWith("@")) fi.Direction |= FontDirection.Vertical;
				else fi.Direction = FontDirection.Normal;

				// Charsets keep first-seen order without duplicates; Build relies on Charsets[0]
				// being the first charset reported for the face.
				if (fi.Charsets.IndexOf(lpelf.elfLogFont.lfCharSet) == -1)
				{
					fi.Charsets.Add(lpelf.elfLogFont.lfCharSet);
				}

				return 1; // Continue enumeration
			}//End ProcessATSC

			/// <summary>
			/// Callback for the per-face enumeration; records whose name matches no entry are
			/// ignored.
			/// </summary>
			private int ProcessStyles(ref Win32.ENUMLOGFONTEX lpelf, ref Win32.NEWTEXTMETRICEX lpntm, uint FontType, int lParam)
			{
				C1FontInfo fi = _collection.FindByName(lpelf.elfLogFont.lfFaceName);
				if (fi == null) return 1;
				
				uint fontStyle = lpntm.ntmTm.ntmFlags;
				FontStyle fs = FontStyle.Regular;
				// Bold and italic are read only when NTM_REGULAR is clear, so a regular record
				// always counts as Regular.
				if ((fontStyle & Win32.NTM_REGULAR) == 0)
				{
					if ((fontStyle & Win32.NTM_BOLD) != 0)
						fs |= FontStyle.Bold;
					if ((fontStyle & Win32.NTM_ITALIC) != 0)
						fs |= FontStyle.Italic;
				}

				if (fi.Styles.IndexOf(fs) == -1)
				{
					fi.Styles.Add(fs);
				}

				return 1; // Continue enumeration
			}//End ProcessStyles

			/// <summary>
			/// Populate the C1FontInfoCollection instance with available font.
			/// </summary>
			/// <returns>Collection with available fonts.</returns>
			public C1FontInfoCollection Build()
			{
				// A fresh collection on every call; callers go through InstalledFonts, which
				// builds only once.
				_collection = new C1FontInfoCollection();

				// A screen device context is enough to enumerate installed fonts.
				using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
				{
					_hdc = gr.GetHdc();

					Win32.LOGFONT logFont = new Win32.LOGFONT();
					logFont.lfFaceName = null;
					logFont.lfCharSet = Win32.DEFAULT_CHARSET;

					// A null face name with DEFAULT_CHARSET enumerates every face in every
					// charset.
					Win32.EnumFontFamiliesEx(_hdc, logFont, ProcessATSC, IntPtr.Zero, 0);

					// Collect the styles of every font, using the first charset detected for it.
					foreach (C1FontInfo fi in _collection)
					{
						// Each entry has at least one charset because ProcessATSC adds one
						// whenever it creates an entry.
						logFont.lfFaceName = fi.Name;
						logFont.lfCharSet = fi.Charsets[0];
						Win32.EnumFontFamiliesEx(_hdc, logFont, ProcessStyles, IntPtr.Zero, 0);
					}

					gr.ReleaseHdc();
				}

				// Font info collection sorting by font name.
				_collection.Sort(FontInfoComparer.Instance);

				return _collection;
			}//End Build
			
			/// <summary>
			/// Font info comparer to sort the fonts.
			/// </summary>
			private class FontInfoComparer : IComparer<C1FontInfo>
			{
				public readonly static FontInfoComparer Instance = new FontInfoComparer();
				int IComparer<C1FontInfo>.Compare(C1FontInfo x, C1FontInfo y)
				{
					return String.Compare(x.Name, y.Name, true);
				}
			}
		}//End class Builder

		/// <summary>
		/// Gets the font info collection.
		/// </summary>
		public static C1FontInfoCollection InstalledFonts
		{
			get 
			{
				// The lock makes the lazy build run once even when several threads ask at the same
				// time.
				lock (typeof(C1FontInfoCollection))
				{
					if (s_instance == null)
					{
						s_instance = C1FontInfoCollection.Builder.Instance.Build();
					}
					return s_instance;
				}
			}
		}
	}
	#endregion // C1FontInfoCollection
}
