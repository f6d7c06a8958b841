using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using C1.C1Zip;

namespace C1.Win.C1Themes
{
	// ################################################################################

	/// <summary>
	/// Represents a theme.
	/// </summary>
	/// <remarks>
	/// <para>The theme can be used to apply it to the C1 controls with help of the <see cref="C1ThemeController"/> class.</para>
	/// </remarks>
	public class C1Theme : ThemeItem
	{
		// ============================================================================
		#region Constant Strings

		const string ks = "C1Theme";

		/// <summary>
		/// File extension for the theme file.
		/// </summary>
		/// <seealso cref="Save(String)" />
		/// <seealso cref="Save(System.IO.Stream)" />
		/// <seealso cref="Load(String)" />
		/// <seealso cref="Load(System.IO.Stream)" />
		/// <seealso cref="GetThemeName(String)" />
		/// <seealso cref="GetThemeName(Stream)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string DefaultExt = "c1theme";

		
		/// <summary>
		/// File extension for the compressed theme file.
		/// </summary>
		/// <seealso cref="Save(String)" />
		/// <seealso cref="Save(System.IO.Stream)" />
		/// <seealso cref="Load(String)" />
		/// <seealso cref="Load(System.IO.Stream)" />
		/// <seealso cref="GetThemeName(String)" />
		/// <seealso cref="GetThemeName(Stream)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string CompressedExt = "c1themez";

		/// <summary>
		/// Dummy version number, used by the C1Theme.bat file to update the version number as needed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_AssemblyVersion = "4.0.20173.286";
		#endregion Constant Strings

		// ============================================================================
		#region Static Definitions

		internal static readonly C1ThemeVersion vbg = C1ThemeVersion.Parse("1.0 4.0.20133.12", true, null);

		/// <summary>
		/// Theme format versions this library has recognized; each pairs a format number with the
		/// assembly build that introduced it.
		/// </summary>
		internal static readonly C1ThemeVersion vc = C1ThemeVersion.Parse("1.1 4.0.20141.20", true, null);

		internal static readonly C1ThemeVersion vd = C1ThemeVersion.Parse("1.1.1 4.0.20141.30", true, null);

		/// <summary>
		/// Version written into every saved theme: the current format number paired with the
		/// assembly version constant above.
		/// </summary>
		internal static readonly C1ThemeVersion vcr = new C1ThemeVersion(ThemeFormatVersions.Current, new Version(c_AssemblyVersion));

		// default
		internal static readonly C1ThemeVersion v_current = vbg;

		/// <summary>
		/// Created once per process, when the type is first touched, so every caller of Template
		/// shares this instance.
		/// </summary>
		static C1Theme s_Template = Serialization.ThemeSerializer.CreateTemplate();

		#endregion Static Definitions

		// ============================================================================
		#region Serialization

		private Icon m_Icon;

		// Version of the theme which was loaded.
		private C1ThemeVersion m_OriginalThemeVersion;

		/// <summary>
		/// Set only through the internal setter of ChangedAfterLoading; nothing in this class
		/// clears it after a load.
		/// </summary>
		private bool m_ChangedAfterLoading; 

		/// <summary>
		/// Element names from older theme files; reading skips them so such files still load.
		/// </summary>
		private const string OBSOLETE_ThemeVersion = "Version";
		private const string OBSOLETE_AssemblyVersion = "AssemblyVersion";

		private const string a_Icon = "Icon";


		/// <summary>
		/// Empty theme constructor.
		/// </summary>
		public C1Theme()
		{
			// A theme built in code counts as having the current version, the same version Save
			// writes.
			m_OriginalThemeVersion = ThemeVersion;
		}

		/// <summary>
		/// Resets the theme.
		/// </summary>
		protected override void SerializeReset()
		{
			// The base reset clears the hidden flag, the reference and the children; the icon is
			// then dropped so a later load does not keep it.
			base.SerializeReset();

			m_Icon = null;
		}

		/// <summary>
		/// Deserializes the theme.
		/// </summary>
		/// <param name="serializer">Serializer.</param>
		/// <param name="propName">Property name.</param>
		/// <param name="type">Type of the property</param>
		/// <param name="objectName">Name of the tag.</param>
		protected override void SerializeReadProp(Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				// The stored version is ignored on read; what a loaded file reports is decided
				// elsewhere, not by this element.
				case OBSOLETE_ThemeVersion:
					serializer.SkipCurrentElement();
					break;
				case OBSOLETE_AssemblyVersion:
					serializer.SkipCurrentElement();
					break;
				case a_Icon:
					// Any element not matched above goes to the base class, which may pass it on
					// to the children.
					m_Icon = serializer.ReadIcon();
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		/// <summary>
		/// Serializes the theme.
		/// </summary>
		/// <param name="serializer">Serializer to which theme should be serialized.</param>
		protected override void SerializeWrite(Serialization.Serializer serializer)
		{
			// An icon is written only when one is set, so themes without an icon carry no Icon
			// element.
			if ( m_Icon != null )
			{
				serializer.WriteIconProp(a_Icon, m_Icon);
			}

			// Base writes its attributes first and the children element last.
			base.SerializeWrite(serializer);
		}

		#endregion Serialization

		// ============================================================================
		#region Save/Load

		/// <summary>
		/// Saves the theme as XML or compressed XML to the specified stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> instance to save theme into.</param>
		public void Save(Stream stream)
		{
			Save(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Saves the theme as XML or compressed XML to the specified stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> instance to save theme into.</param>
		/// <param name="format">The <see cref="C1ThemeFormat"/> format to save theme into.</param>
		public void Save(Stream stream, C1ThemeFormat format)
		{
			C1ZipFile zipFile = null;
			Stream s = null;

			try
			{
				// In case, if need to save theme in compressed format
				// This will add a new entry to the zip archive, which will have the same name as the theme
				if (format == C1ThemeFormat.Compressed)
				{
					// The zip wrapper writes into the caller's stream; the single entry is named
					// after the theme, e.g. "Blue.c1theme".
					zipFile = new C1ZipFile(stream, true);
					s = zipFile.Entries.OpenWriter(Name + '.' + DefaultExt, true);
					// From here on the serializer writes into the zip entry, not straight into the
					// caller's stream.
					stream = s;
				}

				Serialization.ThemeSerializer serializer = new Serialization.ThemeSerializer();
				serializer.Write(ks, this, stream, ThemeVersion);
			}
			finally
			{
				// The entry writer is disposed before the archive is closed so its data is
				// finished first; the order matters and is kept even when writing throws.
				if (s != null)
				{
					s.Dispose();
				}
				if (zipFile != null)
				{
					zipFile.Close();
				}
			}
		}

		/// <summary>
		/// Loads the theme as XML or compressed XML from the specified stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> instance to load theme from.</param>
		public void Load(Stream stream)
		{
			Load(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Loads the theme as XML or compressed XML from the specified stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> instance to load theme from.</param>
		/// <param name="format">The <see cref="C1ThemeFormat"/> format to load theme from.</param>
		public void Load(Stream stream, C1ThemeFormat format)
		{
			C1ZipFile zipFile = null;
			Stream s = null;

			try
			{
				// In case, if the theme was saved in compressed format
				// In such stream only one file which will contain theme will exist
				if (format == C1ThemeFormat.Compressed)
				{
					// A compressed theme holds exactly one entry; only the first entry is read, so
					// any others are ignored and an empty archive fails here.
					zipFile = new C1ZipFile(stream, false);
					s = zipFile.Entries[0].OpenReader();
					stream = s;
				}

				Serialization.ThemeSerializer serializer = new Serialization.ThemeSerializer();
				// Reading goes into this same instance, so its contents are replaced by what the
				// stream holds.
				serializer.Read(this, stream);
			}
			finally
			{
				if (s != null)
				{
					s.Dispose();
				}
				if (zipFile != null)
				{
					zipFile.Close();
				}
			}
		}

		/// <summary>
		/// Saves the theme as XML or compressed XML to the specified file.
		/// </summary>
		/// <param name="fileName">The name of the file to save theme into.</param>
		/// <param name="format">The <see cref="C1ThemeFormat"/> format to save theme into.</param>
		public void Save(string fileName, C1ThemeFormat format)
		{
			// FileMode.Create overwrites any existing file of the same name.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				Save(fs, format);
			}
		}
		
		/// <summary>
		/// Saves the theme as XML or compressed XML to the specified file.
		/// </summary>
		/// <param name="fileName">File name including file extension.</param>
		/// <remarks>
		/// <para>This methods stores the theme as compressed or uncompressed XML depending on the specified file name.
		/// like theme.c1theme will store them as XML and theme.c1themez - as compressed XML file.</para>
		/// </remarks>
		public void Save(string fileName)
		{
			// The format comes from the file extension: ".c1themez" means compressed, otherwise
			// plain XML.
			Save(fileName, Utils.Utils.GetThemeFormat(fileName));
		}

		/// <summary>
		/// Loads the theme as XML or compressed XML from the specified file.
		/// </summary>
		/// <param name="fileName">File name including file extension.</param>
		/// <remarks>
		/// <para>This methods loads the theme as compressed or uncompressed XML depending on the specified file name.
		/// like theme.c1theme will be uncompressed XML file and theme.c1themez - as compressed XML file.</para>
		/// </remarks>
		public void Load(string fileName)
		{
			Load(fileName, Utils.Utils.GetThemeFormat(fileName));
		}

		/// <summary>
		/// Loads the theme as XML or compressed XML from the specified file.
		/// </summary>
		/// <param name="fileName">The name of the file to load theme from.</param>
		/// <param name="format">The <see cref="C1ThemeFormat"/> format to load theme from.</param>
		public void Load(string fileName, C1ThemeFormat format)
		{
			// FileShare.Read lets other readers open the file while it is loaded.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Load(fs, format);
			}
		}
		#endregion Save/Load

		// ============================================================================
		#region Copying

		/// <summary>
		/// Performs a deep copy of the specified theme.
		/// </summary>
		/// <param name="source">An element from which to copy.</param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> is <b>null</b>.</exception>
		public override void AssignFrom(ThemeItem source)
		{
			base.AssignFrom(source);

			// Copied references still point into the source theme; redirecting makes them point to
			// the items with the same paths in this theme.
			RedirectReferences(this);

			// Copy theme name if it's the theme
			C1Theme theme = source as C1Theme;
			if (theme != null)
			{
				// Set after the deep copy, so the source's name wins over anything the copy left
				// behind.
				Name = theme.Name;
			}
		}

		/// <summary>
		/// Copies all attributes of the current theme from other.
		/// </summary>
		/// <param name="source">Theme item which attributes should be copied.</param>
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);

			C1Theme theme = source as C1Theme;
			if (theme == null)
			{
				return;
			}

			// The icon object is shared with the source, not duplicated.
			m_Icon = theme.m_Icon;
		}

		#endregion Copying

		// ============================================================================
		#region Working with theme

		/// <summary>
		/// Returns an array of font names that are used in the theme.
		/// </summary>
		/// <returns>An array of font names that are used in the theme.</returns>
		public string[] GetUsedFonts()
		{
			List<string> fonts = new List<string>();
			AddTextColorUsage(Children, fonts);
			return fonts.ToArray();
		}

		/// <summary>
		/// Walks the tree for FontProp and FontNameProp items and collects their font names; a name
		/// is added only once, compared ignoring case.
		/// </summary>
		private void AddTextColorUsage(ThemeItemCollection items, List<string> fonts)
		{
			foreach (ThemeItem ti in items)
			{
				FontProp tf = ti as FontProp;
				if (tf != null)
				{
					string font;
					if (tf.FontName.TryGetValue(out font))
					{
						if (Utils.Utils.IndexOfString(fonts, font, true) == -1)
						{
							fonts.Add(font);
						}
					}
					// A font item's children are not searched any further.
					continue;
				}

				FontNameProp fontName = ti as FontNameProp;
				if (fontName != null)
				{
					string font;
					if (fontName.TryGetValue(out font))
					{
						if (Utils.Utils.IndexOfString(fonts, font, true) == -1)
						{
							fonts.Add(font);
						}
					}
					continue;
				}

				if (!ti.HasChildren)
				{
					continue;
				}

				AddTextColorUsage(ti.Children, fonts);
			}
		}

		#endregion Working with theme

		// ============================================================================
		#region Value-fetching methods (IsEmpty & Co)

		/// <summary>
		/// Returns value indicating if a subtree referenced by the path is empty (have no value defined).
		/// </summary>
		/// <param name="path">Path to the item which default value should be retrieved.</param>
		/// <exception cref="ThemePropertyException">The theme doesn't contain an item with the
		/// specified path.</exception>
		public bool IsEmpty(string path)
		{
			// A path that matches nothing counts as empty rather than throwing.
			ThemeItem ti = Children.GetItemByPath(path);
			if (ti == null)
			{
				return true;
			}

			return ti.IsEmpty;
		}

		/// <summary>
		/// Get a value indicating whether the referenced object and its children are all empty.
		/// </summary>
		/// <param name="path">Path to the item to check.</param>
		public bool IsTreeEmpty(string path)
		{
			ThemeItem ti = Children.GetItemByPath(path);
			if (ti == null)
			{
				return true;
			}

			return ti.IsTreeEmpty();
		}

		/// <summary>
		/// Returns value indicating if property has its own value (not inherited).
		/// </summary>
		/// <param name="path">Path to the property which value should be retrieved.</param>
		/// <returns><b>True</b> if property has its own value, <b>false</b> otherwise.</returns>
		/// <remarks>This method is available for the properties only.</remarks>
		/// <exception cref="ThemePropertyException">The theme doesn't contain a
		/// property with the specified path.
		/// </exception>
		public bool HasValue(string path)
		{
			ThemePropBase tp = Children.GetItemByPath(path) as ThemePropBase;
			if (tp == null)
			{
				// A missing item, or one that is not a property, gives false.
				return false;
			}

			return tp.HasValue;
		}

		/// <summary>
		/// Gives false, with the default value, when the path is missing, is of another type, or
		/// the property has no value.
		/// </summary>
		private bool _TryGet<TVal>(string path, out TVal value)
		{
			ThemeProp<TVal> tp = Children.GetItemByPath(path) as ThemeProp<TVal>;
			if (tp == null)
			{
				value = default(TVal);
				return false;
			}

			return tp.TryGetValue(out value);
		}

		private object _Get(string path)
		{
			// Get value of a CTP:
			ThemePropBase tp = Children.GetItemByPath(path) as ThemePropBase;
			// Both a missing item and an item without a value fail in the same way, with the same
			// message.
			if (tp == null)
			{
				// "No value: {0}"
				throw new Exception(string.Format(Strings.ValueNotExists, path));
			}
			if (!tp.HasValue)
			{
				// "No value: {0}"
				throw new Exception(string.Format(Strings.ValueNotExists, path));
			}
			return tp.Value;
		}

		/// <summary>
		/// Returns value of the color referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the color which value should be retrieved.</param>
		/// <returns>Color value; or empty color value if no color referenced by the specified path exists.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain a
		/// color with the specified path.
		/// </exception>
		public Color GetColor(string path)
		{
			// The cast throws if the property at the path holds something other than a Color.
			return (Color)_Get(path);
		}

		/// <summary>
		/// Returns value of the color referenced by the specified path or returns default value if 
		/// the theme don't contain the color with the specified path.
		/// </summary>
		/// <param name="path">Path to the color which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the color.</param>
		/// <returns>Color value; or default value if no color referenced by the specified path exists.</returns>
		public Color GetColor(string path, Color defaultValue)
		{
			Color val;
			if (_TryGet(path, out val))
			{
				return val;
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns value of the Boolean property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the Boolean property which value should be retrieved.</param>
		/// <returns>Boolean value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain Boolean property with the specified path.</exception>
		public bool GetBool(string path)
		{
			return (bool)_Get(path);
		}

		/// <summary>
		/// Returns value of the Boolean property referenced by the specified path or returns default value if 
		/// the theme don't contain the Boolean property with the specified path.
		/// </summary>
		/// <param name="path">Path to the Boolean property which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the Boolean property.</param>
		/// <returns>Boolean value; or default value if no Boolean property referenced by the specified path exists.</returns>
		public bool GetBool(string path, bool defaultValue)
		{
			bool val;
			if (_TryGet(path, out val))
			{
				return val;
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns value of the integer property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the integer property which value should be retrieved.</param>
		/// <returns>Integer value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain integer property with the specified path.</exception>
		public int GetInt(string path)
		{
			return (int)_Get(path);
		}

		/// <summary>
		/// Returns value of the integer property referenced by the specified path or returns default value if 
		/// the theme don't contain the integer property with the specified path.
		/// </summary>
		/// <param name="path">Path to the integer property which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the Integer property.</param>
		/// <returns>Integer value; or default value if no Integer property referenced by the specified path exists.</returns>
		public int GetInt(string path, int defaultValue)
		{
			int val;
			if (_TryGet(path, out val))
			{
				return val;
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns value of the double property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the double property which value should be retrieved.</param>
		/// <returns>Double value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain double property with the specified path.</exception>
		public double GetDouble(string path)
		{
			return (double)_Get(path);
		}

		/// <summary>
		/// Returns value of image referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the image which value should be retrieved.</param>
		/// <returns>Image value; or <b>null</b> if no image referenced by the
		/// specified path exists.</returns>
		/// <remarks>
		/// <para>Note, if specified path references a brush, then the image within the brush is returned.</para>
		/// </remarks>
		/// <exception cref="ThemePropertyException">The theme doesn't contain an
		/// image, or a brush containig an image, with the specified path.
		/// </exception>
		public Image GetImage(string path)
		{
			// A null image value gives null; the cast throws if the value is not a ThemeImage.
			ThemeImage ti = (ThemeImage)_Get(path);
			return ti != null ? ti.Image : null;
		}

		/// <summary>
		/// Returns value of image referenced by the specified path or returns default value if 
		/// the theme don't contain the image with the specified path.
		/// </summary>
		/// <param name="path">Path to the image which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the image.</param>
		/// <returns>Image value; or default value if no image referenced by the specified path exists.</returns>
		/// <remarks>
		/// <para>Note, if specified path references a brush, then the image within the brush is returned.</para>
		/// </remarks>
		public Image GetImage(string path, Image defaultValue)
		{
			ThemeImage val;
			if (_TryGet(path, out val))
			{
				// Relies on the conversion operator from ThemeImage to Image.
				return (Image)val;
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns value of enumeration property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the Enumeration property which value should be retrieved.</param>
		/// <returns>Enumeration property value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain Enumeration property with the specified path.</exception>
		public object GetEnum(string path)
		{
			return _Get(path);
		}

		/// <summary>
		/// Returns value of enumeration property referenced by the specified path or returns default value if 
		/// the theme don't contain the Enumeration property with the specified path.
		/// </summary>
		/// <param name="path">Path to the Enumeration property which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the Enumeration property.</param>
		/// <returns>Enumeration value; or default value if no Enumeration property referenced by the specified path exists.</returns>
		public T GetEnum<T>(string path, T defaultValue)
		{
			T val;
			if (_TryGet(path, out val))
			{
				return val;
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns value of enumeration property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the Enumeration property which value should be retrieved.</param>
		/// <returns>Enumeration property value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain Enumeration property with the specified path.</exception>
		public string GetEnumStr(string path)
		{
			return GetEnum(path).ToString();
		}

		/// <summary>
		/// Returns value of the font referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the font which value should be retrieved.</param>
		/// <returns>Font value.</returns>
		public Font GetFont(string path)
		{
			return (Font)(ThemeFont)_Get(path);
		}

		/// <summary>
		/// Returns value of the font referenced by the specified path or returns default value if 
		/// the theme don't contain the font with the specified path.
		/// </summary>
		/// <param name="path">Path to the font which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the font.</param>
		/// <returns>Font value; or default value if no font referenced by the specified path exists.</returns>
		public Font GetFont(string path, Font defaultValue)
		{
			// Get value of a CTP:
			FontProp tp = Children.GetItemByPath(path) as FontProp;

			// Falls back to the default when the path is missing, is not a FontProp, or has no
			// value.
			if (tp == null || !tp.HasValue)
			{
				return defaultValue;
			}
			return (Font)tp.Value;
		}

		/// <summary>
		/// Returns value of the font referenced by the specified path or returns default values 
		/// for some font prtoperties if properties is absent.
		/// </summary>
		/// <param name="path">Path to the font which value should be retrieved.</param>
		/// <param name="defaultValue">The value that applies if theme doesn't contain the font.</param>
		/// <returns>Font value; or default value if no font referenced by the specified path exists.</returns>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			Font f;

			// a)
			// If the \Font contains value:
			if (this.HasValue(path))
			{
				f = this.GetFont(path, defaultValue);
				return f;
			}

			// b)

			// Retrieve it's parts and substitute empty values with defaults:
			// Size:
			string fs = path + @"\Size";
			// Each part missing from the theme is taken from defaultValue, e.g. no Size and a 9pt
			// default gives 9pt with the theme's Name.
			double fsv = HasValue(fs) ? GetDouble(fs) : defaultValue.Size;

			// Name:
			string fn = path + @"\Name";
			string fnv = HasValue(fn) ? GetString(fn) : defaultValue.Name;
			FontStyle fv = FontStyle.Regular;

			// Style bits:
			if (this.GetBool(path + @"\Bold", defaultValue.Bold))
			{
				fv |= FontStyle.Bold;
			}
			if (this.GetBool(path + @"\Italic", defaultValue.Italic))
			{
				fv |= FontStyle.Italic;
			}
			if (this.GetBool(path + @"\Underline", defaultValue.Underline))
			{
				fv |= FontStyle.Underline;
			}
			if (this.GetBool(path + @"\Strikeout", defaultValue.Strikeout))
			{
				fv |= FontStyle.Strikeout;
			}

			// Always creates a new Font; disposing it is up to the caller.
			f = new Font(new FontFamily(fnv), (float)fsv, fv);
			return f;
		}

		/// <summary>
		/// Returns value of the string property referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the string property which value should be retrieved.</param>
		/// <returns>String value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain string property with the specified path.</exception>
		public string GetString(string path)
		{
			return (string)_Get(path);
		}

		/// <summary>
		/// Returns value of the blend or gradient referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the blend or gradient which value should be retrieved.</param>
		/// <returns>Blend or gradient value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain blend or gradient with the specified path.</exception>
		public Blend GetBlend(string path)
		{
			return (Blend)(ThemeBlend)_Get(path);
		}

		/// <summary>
		/// Returns value of the color blend or color gradient referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the color blend or color gradient which value should be retrieved.</param>
		/// <returns>Color blend or color gradient value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain color blend or color gradient with the specified path.</exception>
		public ColorBlend GetColorBlend(string path)
		{
			return (ColorBlend)(ThemeColorBlend)_Get(path);
		}

		/// <summary>
		/// Returns value of the point referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the point which value should be retrieved.</param>
		/// <returns>Point value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain a point with the specified path.</exception>
		public Point GetPoint(string path)
		{
			return (Point)_Get(path);
		}

		/// <summary>
		/// Returns value of the thickness referenced by the specified path.
		/// </summary>
		/// <param name="path">Path to the thickness which value should be retrieved.</param>
		/// <returns>Thickness value.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain a thickness with the specified path.</exception>
		public Padding GetThickness(string path)
		{
			return (Padding)_Get(path);
		}

		/// <summary>
		/// Returns a string that represent a brush defined by specified path.
		/// </summary>
		/// <param name="path">Path to the brush.</param>
		/// <returns>A string that represent the brush; <b>null</b> if path is invalid.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetBackgroundBrushStr(string path)
		{
			ThemeBackground tb;
			// A missing path, an invalid background or a background with no brush all give null.
			if (!_TryGet(path, out tb))
			{
				return null;
			}

			if (!tb.Valid)
			{
				return null;
			}

			ThemeBrushBase tbr = tb.GetBrush();
			if (tbr == null)
			{
				return null;
			}

			return tbr.EncodeToString();
		}

		/// <summary>
		/// Returns value indicating if property or style is hidden in themes editor.
		/// </summary>
		/// <param name="path">Path to the property or style which value should be retrieved.</param>
		/// <returns><b>True</b> if property or style is hidden, <b>false</b> otherwise.</returns>
		/// <exception cref="ThemePropertyException">The theme doesn't contain a
		/// item with the specified path.
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsHidden(string path)
		{
			ThemePropBase tp = Children.GetItemByPath(path) as ThemePropBase;
			Debug.Assert(tp != null, "Path is invalid: '" + path + "'.");
			// Debug builds assert on a bad path; release builds treat an unknown path as hidden.
			return (tp == null ? true : tp.Hidden);
		}

		#endregion Value-fetching methods (IsEmpty & Co)

		// ============================================================================
		#region Applying to objects

		/// <summary>
		/// Applies theme formatting to the specified object. The specified object should be a C1 control or component.
		/// </summary>
		/// <param name="obj">Object to apply the theme to.</param>
		/// <returns>
		/// <b>True</b> if theme was applied successfully, <b>false</b> otherwise. 
		///   <para>Theme application can fail because of the exceptions that can't be handled in a safe way
		///         and thus theme can't be applied.</para>
		///   <para>The most frequent reason of exceptions is using themes with older versions of the control.</para>
		///   <para>Use C1ThemeController.CatchExceptions property to change the default behavior and to allow the 
		///         exceptions to be thrown to the top of the stack.</para>
		/// </returns>
		/// <remarks>
		/// <para>This method can be used on <see cref="IC1ThemeHost"/> or C1 component that is not in the form hierachy.</para>
		/// <para>If control used is IC1ThemeHost, this method simply executes its C1Theme property. If the property
		/// returns other than null theme instance, then it will be applied to the object. When object is C1 component,
		/// the method searches for the parent form, and then recursively searches for parent IC1ThemeHost objects. 
		/// The first IC1ThemeHost implementation that returns not-null Theme is used to apply the theme.</para>
		/// </remarks>
		public bool ApplyThemeToObject(object obj)
		{
			// Does the same work as the controller; see its CatchExceptions for whether failures
			// are swallowed.
			return C1ThemeController.ApplyThemeToObject(obj, this);
		}

		/// <summary>
		/// Applies theme formatting to controls in the specified control tree.
		/// </summary>
		/// <param name="root">The root control defining a control tree.</param>
		/// <param name="applyThemeToSubTree">Method responsible to return a flag indicating 
		/// if sub tree should be handled.</param>
		public void ApplyThemeToControlTree(
			Control root,
			Predicate<Control> applyThemeToSubTree = null)
		{
			C1ThemeController.ApplyThemeToControlTree(root, this, applyThemeToSubTree);
		}
		#endregion Applying to objects

		// ============================================================================
		#region Static methods

		/// <summary>
		/// Gets theme name from input stream.
		/// </summary>
		/// <param name="stream">XML or compressed XML stream of theme.</param>
		/// <returns>Name of theme.</returns>
		public static string GetThemeName(Stream stream)
		{
			return GetThemeName(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Gets theme name from input stream.
		/// </summary>
		/// <param name="stream">XML or compressed XML stream of theme.</param>
		/// <param name="format">The format of theme in stream.</param>
		/// <returns>Name of theme.</returns>
		public static string GetThemeName(Stream stream, C1ThemeFormat format)
		{
			C1ZipFile zipFile = null;
			Stream s = null;

			try
			{
				// In case, if the theme was saved in compressed format
				// In such stream only one file which will contain theme will exist
				if (format == C1ThemeFormat.Compressed)
				{
					zipFile = new C1ZipFile(stream, false);
					s = zipFile.Entries[0].OpenReader();
					stream = s;
				}

				// An external resolver is turned off so reading a name fetches nothing outside the
				// stream.
				XmlTextReader xrd = new XmlTextReader(stream);
				xrd.XmlResolver = null;

				// Only the root element is looked at: it must be named "C1Theme" and carry a Name
				// attribute, otherwise null is returned.
				xrd.MoveToContent();
				if (xrd.NodeType != XmlNodeType.Element)
				{
					return null;
				}

				if (xrd.Name != ks)
				{
					return null;
				}

				if (!xrd.MoveToFirstAttribute())
				{
					return null;
				}

				do
				{
					if (xrd.Name == "Name")
					{
						return xrd.Value;
					}
				} while (xrd.MoveToNextAttribute());

				return null;
			}
			finally
			{
				// close zip file
				if (s != null)
				{
					s.Dispose();
				}
				if (zipFile != null)
				{
					zipFile.Close();
				}
			}
		}

		/// <summary>
		/// Gets theme name from XML file or compressed XML file.
		/// </summary>
		/// <param name="fileName">File name including file extension.</param>
		/// <returns>Name of theme or <b>null</b> if no name can be found.</returns>
		/// <remarks>
		/// <para>This methods loads theme as compressed and uncompressed XML, since it must read a file extension, 
		/// which is stored in the zip entry name of the archive.</para>
		/// </remarks>
		public static string GetThemeName(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// The extension picks the format, the same way as Load(string).
				return GetThemeName(fs, Utils.Utils.GetThemeFormat(fileName));
			}
		}

		/// <summary>
		/// Gets theme name from XML file or compressed XML file.
		/// </summary>
		/// <param name="fileName">File name including file extension.</param>
		/// <param name="format">The file format.</param>
		/// <returns>Name of theme or <b>null</b> if no name can be found.</returns>
		public static string GetThemeName(
			string fileName,
			C1ThemeFormat format)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return GetThemeName(fs, format);
			}
		}
		/// <summary>
		/// Gets template for a new theme.
		/// </summary>
		public static C1Theme Template
		{
			get { return s_Template; }
		}
		#endregion Static methods

		// ############################################################################
		#region Version control

		/// <summary>
		/// Version of supported themes.
		/// </summary>
		public static C1ThemeVersion ThemeVersion
		{
			get { return vcr; }
		}

		/// <summary>
		/// Gets version of format that is used to store themes.
		/// </summary>
		public static Version FormatVersion
		{
			get { return vcr.FormatVersion; }
		}

		/// <summary>
		/// [INTERNAL ONLY] Property used to keep track of theme modification by the user.
		/// Get or set a value indicating whether the theme is changed by the user after its loading.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ChangedAfterLoading
		{
			get { return m_ChangedAfterLoading; }
			internal set { m_ChangedAfterLoading = value; }
		}

		#endregion Version control

		// ############################################################################
		#region Public properties

		/// <summary>
		/// Gets attributes of the theme. Attributes are: Deprecated, FixedTree, FixedChildren and InitChildren.
		/// </summary>
		public override ThemeItemAttrs Attrs
		{
			get
			{
				// Top-level sections of a theme can be neither renamed nor removed.
				return ThemeItemAttrs.FixedChildren;
			}
		}

		/// <summary>
		/// Get or sets an instance of <see cref="Icon"/> that used for theme representaion.
		/// </summary>
		public Icon Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; }
		}

		/// <summary>
		/// [INTERNAL ONLY] Version of the theme that was loaded from the file.
		/// </summary>
		public C1ThemeVersion OriginalThemeVersion
		{
			get { return m_OriginalThemeVersion; }
			internal set { m_OriginalThemeVersion = value; }
		}

		#endregion Public properties
	}

	// ################################################################################
}
