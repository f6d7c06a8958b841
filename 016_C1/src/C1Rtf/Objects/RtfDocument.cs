/*
 * Models the root of an RTF document. It builds a default header (version, character set, code
 * page, default font, font and colour tables, style sheet, generator and info groups), parses RTF
 * into typed children, and prepares itself for writing. Read checks for the opening {\rtf token,
 * then loops over ReadItem. The ReadGroupContent override turns known destinations into typed
 * children, and ShouldAddKeyword decides which control words are kept. When a trowd keyword turns
 * up, Read rewinds and hands the row to Table2. The lang keyword sets a per-document culture,
 * cached per LCID, that Culture exposes. The constructor and Clear both go through InitInstance,
 * so the header children and the table fields are rebuilt together.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// The topmost RTF object that represents the whole RTF data.
	/// </summary>
	internal class RtfDocument : RtfContainer, IRtfCursor
	{
		// constants
		private const string GENERATOR_NAME			= "VelteNor .NET RTF Library 0.02";

		// fields
		private RtfDocumentInfo2		rtfInformation;
		/// <summary>
		/// Generator group whose Value holds the generator name; the Generator property reads and
		/// writes that value.
		/// </summary>
		private RtfDestination			rtfGenerator;
		private RtfFontTable			rtfFontTable;
		private RtfColorTable			rtfColorTable;
		private StyleSheet				rtfStyleSheet;
		/// <summary>
		/// Null until SectionProperties builds a default through ApplyDefaultPageSize or
		/// SetPageRect is called directly.
		/// </summary>
		private ShapeField				sectionProperties;

		/// <summary>
		/// Last LCID read from a lang keyword; InitInstance starts it at 1033.
		/// </summary>
		private int						lcid;
		/// <summary>
		/// Cache of CultureInfo objects keyed by LCID, so a repeated lang value does not construct
		/// a new culture.
		/// </summary>
		private Hashtable				cultures;
		/// <summary>
		/// Null until a lang keyword with a supported LCID is read; until then Culture falls back
		/// to the current culture.
		/// </summary>
		private CultureInfo				culture;
		private SizeF					pageSize;
		private int						viewScale;
		/// <summary>
		/// Owning document, returned by Document; SetPageRect and ReadGroupContent dereference it.
		/// </summary>
		private global::C1.C1Rtf.RtfDocument document;
		internal RtfDocument(global::C1.C1Rtf.RtfDocument document)
		{
			this.document = document;
			InitInstance();
		}

		// properties
		/// <summary>
		/// Get/set the page size.
		/// </summary>
		public SizeF PageSize
		{
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// Get/set the view scale.
		/// </summary>
		public int ViewScale
		{
			get { return viewScale; }
			set { viewScale = value; }
		}

		/// <summary>
		/// Get/set the Rtf version.
		/// </summary>
		public int RtfVersion
		{
			// Reads the value of the child named rtf, which InitInstance adds as a numeric control
			// with value 1; the cast assumes that value is an int.
			get
			{
				return (int) this["rtf"].Value;
			}
			set
			{
				// Only values above 1 are rejected; 0 or a negative number is stored as given.
				if (value > 1)
				{
					throw new ArgumentOutOfRangeException("Not support version.");
				}
				this["rtf"].Value = value;
			}
		}

		/// <summary>
		/// Get/set the Rtf version.
		/// </summary>
		public int RtfVersionNumber
		{
			// Uses the same rtf child and the same check as RtfVersion.
			get { return (int) this["rtf"].Value; }
			set
			{
				if (value > 1)
				{
					throw new ArgumentOutOfRangeException("Not support version.");
				}
				this["rtf"].Value = value;
			}
		}

		/// <summary>
		/// Get font table.
		/// </summary>
		internal RtfFontTable FontTable 
		{
			get { return rtfFontTable; }
		}

		/// <summary>
		/// Get color table.
		/// </summary>
		internal RtfColorTable ColorTable 
		{
			get { return rtfColorTable; }
		}

		/// <summary>
		/// Get stylesheet.
		/// </summary>
		internal StyleSheet StyleSheet 
		{
			get { return rtfStyleSheet; }
		}

		/// <summary>
		/// Get information group.
		/// </summary>
		internal RtfDocumentInfo2 InfoGroup 
		{
			get { return rtfInformation; }
		}

		/// <summary>
		/// Get/set generator name.
		/// </summary>
		internal string Generator 
		{
			// InitInstance seeds this value with GENERATOR_NAME.
			get { return (string)rtfGenerator.Value; }
			set { rtfGenerator.Value = value; }
		}

		/// <summary>
		/// Get the section properties.
		/// </summary>
		internal ShapeField SectionProperties
		{
			get
			{
				// The first access with no section set builds the default through
				// ApplyDefaultPageSize, so the getter returns a ShapeField even if SetPageRect was
				// never called.
				if (sectionProperties == null)
				{
					ApplyDefaultPageSize();
				}
				return sectionProperties;
			}
		}

		internal System.Globalization.CultureInfo Culture
		{
			get
			{
				if (culture == null)
				{
					return CultureInfo.CurrentCulture;
				}
				else
				{
					return culture;
				}
			}
		}

		public void ResetState()
		{
		}

		internal void ApplyDefaultPageSize()
		{
			// Fixed default bounds: Right is 134.45 + 351 = 485.45 and Bottom is 98.55 + 216 =
			// 314.55, the values SetPageRect works with.
			SetPageRect(new RectangleF(134.45f, 98.55f, 351f, 216f));
		}

		internal void SetPageRect(RectangleF bounds)
		{
			// Each call replaces the cached ShapeField with a new one and passes it to the owning
			// document, so SectionProperties returns the most recent rectangle.
			sectionProperties = new ShapeField();

			RectangleF pageMargins = Document.ContentBounds;
			sectionProperties.ShapeLeft = 0;
			sectionProperties.ShapeTop = 0;
			// Shape extents are measured from the content bounds' origin. With the default
			// rectangle and a content left of 72, ShapeRight is 485.45 − 72 = 413.45. The group
			// coordinates keep the rectangle unchanged.
			sectionProperties.ShapeRight = bounds.Right - pageMargins.Left;
			sectionProperties.ShapeBottom = bounds.Bottom - pageMargins.Top;
			sectionProperties.GroupLeft = bounds.Left;
			sectionProperties.GroupTop = bounds.Top;
			sectionProperties.GroupRight = bounds.Right;
			sectionProperties.GroupBottom = bounds.Bottom;

			Document.AddElement(sectionProperties);
		}

		public override void Clear()
		{
			// The base removes all children. InitInstance then re-adds the header items and fresh
			// tables, so a cleared document returns to its constructed state. The culture,
			// pageSize and sectionProperties fields are not reset.
			base.Clear();
			InitInstance();
		}

		protected internal override global::C1.C1Rtf.RtfDocument Document 
		{
			get	{ return document; }
		}

		protected override bool ShouldAddKeyword(RtfToken field)
		{
			// Keeps the f, fs, par, pard and plain control words, plus lang; every other control
			// word makes this return false.
			switch (field.Name)
			{
				case "f":
				case "fs":
				case "par":
				case "pard":
				case "plain":
					return true;

				case "lang":
					// The cast assumes that lang carries an integer value, such as 1033.
					lcid = (int) field.Value;
					// A new culture is looked up only when the LCID changes. An LCID unknown to
					// the framework keeps the current culture.
					if (culture == null || lcid != culture.LCID)
					{
						if (this.cultures.Contains(lcid))
						{
							culture = (CultureInfo)this.cultures[lcid];
						}
						else
						{
							try
							{
								// Constructing a CultureInfo from an unsupported LCID throws an
								// ArgumentException-derived exception, which the catch below
								// handles. Only cultures that were found are cached.
								CultureInfo newCulture = new CultureInfo(lcid);
								this.cultures.Add(lcid, newCulture);
								culture = newCulture;
							}
							catch (ArgumentException)
							{
								// keep the current culture when the id is not supported
							}
						}
					}
					// lang is kept as a child even when its culture could not be resolved.
					return true;
			}

			return false;
		}

		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			// For each recognised destination, a constructor reads the whole group from the
			// reader; the result is added as a child and returned as the new container.
			switch (name)
			{
				case "*":
					// optional group
					RtfDestination rtfDestination = new RtfDestination(reader);
					this.Add(rtfDestination);
					return rtfDestination;
				case "fonttbl":
					// font table
					rtfFontTable = new RtfFontTable(reader);
					this.Add(rtfFontTable);
					return rtfFontTable;
				case "colortbl":
					// color table
					rtfColorTable = new RtfColorTable(reader);
					this.Add(rtfColorTable);
					return rtfColorTable;
				// Like the font and colour tables, the parsed style sheet is kept in
				// rtfStyleSheet, so StyleSheet returns it.
				case "stylesheet":
					// style sheet
					StyleSheet styleSheet = new StyleSheet(reader);
					rtfStyleSheet = styleSheet;
					this.Add(styleSheet);
					return styleSheet;
				case "info":
					// document information
					rtfInformation = new RtfDocumentInfo2(reader);
					this.Add(rtfInformation);
					return rtfInformation;
				case "shppict":
					// picture group
					RtfShapePict rtfShapePict = new RtfShapePict(reader);
					this.Add(rtfShapePict);
					return rtfShapePict;
				case "pict":
					// picture object
					RtfPicture rtfPicture = new RtfPicture(reader);
					this.Add(rtfPicture);
					return rtfPicture;
			}
			// Unrecognised groups are kept as a NestedGroup only when the owner's ShowPen flag is
			// set. Otherwise null is returned and no child is added here.
			if (document.ShowPen)
			{
				NestedGroup nestedGroup = new NestedGroup(reader);
				this.Add(nestedGroup);
				return nestedGroup;
			}
			return null;
		}

		public override void Read(RtfReader reader)
		{
			// The input must start with '{' followed by an rtf token that carries a value, as in
			// {\rtf1; anything else raises FormatException through ValidateRtf.
			ValidateRtf(reader.ReadChar() == '{');
			RtfToken rtfField = reader.ReadToken();
			ValidateRtf(rtfField != null && rtfField.Name == "rtf" && rtfField.Value != null);

			// Makes parsing start with the document itself as the current container.
			currentItem = this;
			while (reader.Position < reader.MaxPosition)
			{
				// /trowd is not a group, we want to try keep parsing as a table
				long lastPosition = reader.Position;
				RtfElement rtfObject = ReadItem(reader);
				if (rtfObject is RtfToken && rtfObject.Name.Equals("trowd"))
				{
					// Rewinding to just before trowd lets Table2 read the row starting from its
					// own first keyword.
					reader.Position = lastPosition;
					this.Add(new Table2(reader));
				}

				// ReadItem returning the document itself ends parsing before the reader reaches
				// MaxPosition.
				if (rtfObject == this)
				{
					break;
				}
			}
		}

		public override void Write(RtfWriter writer)
		{
			base.Write (writer);
		}

		public override void BeforeWrite(global::C1.C1Rtf.RtfDocument document)
		{
			// An empty font table gets Times New Roman 12 through SelectFont before the children
			// prepare, so the header's deff 0 refers to an existing font.
			if (rtfFontTable.Count == 0)
			{
				// necessary set first font in document
				Font font = new Font("Times New Roman", 12);
				document.SelectFont(font);
			}

			base.BeforeWrite (document);
		}

		public override string ToString()
		{
			return base.ToString ();
		}

		// Helpers
		internal static RtfBorderType ParseBorderType(string content)
		{
			// Any keyword not listed maps to RtfBorderType.None.
			switch (content)
			{
				case "brdrs":
					return RtfBorderType.Single;
				case "brdrdb":
					return RtfBorderType.Double;
				case "brdrth":
					return RtfBorderType.Thick;
				case "brdrsh":
					return RtfBorderType.Shadow;
				case "brdrdot":
					return RtfBorderType.Dotted;
				case "brdrdash":
					return RtfBorderType.Dashed;
				case "brdrhair":
					return RtfBorderType.Hairline;
				case "brdrdashd":
					return RtfBorderType.DashDot;
				case "brdrdashdd":
					return RtfBorderType.DashDotDot;
				case "brdrtriple":
					return RtfBorderType.Triple;
				case "brdrthtnsg":
					return RtfBorderType.ThickThinSmallGap;
				case "brdrtnthtnsg":
					return RtfBorderType.ThinThickThinSmallGap;
				case "brdrthtnmg":
					return RtfBorderType.ThickThinMediumGap;
				case "brdrtnthtnmg":
					return RtfBorderType.ThinThickThinMediumGap;
				case "brdrthtnlg":
					return RtfBorderType.ThickThinLargeGap;
				case "brdrtnthtnlg":
					return RtfBorderType.ThinThickThinLargeGap;
				case "brdrwavy":
					return RtfBorderType.Wavy;
				case "brdrwavydb":
					return RtfBorderType.DoubleWavy;
				case "brdrdashdotstr":
					return RtfBorderType.DashDotStroked;
				case "brdremboss":
					return RtfBorderType.Emboss;
				case "brdrengrave":
					return RtfBorderType.Engrave;
			}
			return RtfBorderType.None;
		}

		internal static string FormatBorderType(RtfBorderType type)
		{
			// Single, None and any value not listed fall through to brdrs. Each
			// ThinThick/ThickThin pair shares one keyword, so
			// ParseBorderType(FormatBorderType(ThinThickSmallGap)) yields ThickThinSmallGap.
			switch (type)
			{
				case RtfBorderType.Double:
					return "brdrdb";
				case RtfBorderType.Thick:
					return "brdrth";
				case RtfBorderType.Shadow:
					return "brdrsh";
				case RtfBorderType.Dotted:
					return "brdrdot";
				case RtfBorderType.Dashed:
					return "brdrdash";
				case RtfBorderType.Hairline:
					return "brdrhair";
				case RtfBorderType.DashDot:
					return "brdrdashd";
				case RtfBorderType.DashDotDot:
					return "brdrdashdd";
				case RtfBorderType.Triple:
					return "brdrtriple";
				case RtfBorderType.ThinThickSmallGap:
				case RtfBorderType.ThickThinSmallGap:
					return "brdrthtnsg";
				case RtfBorderType.ThinThickThinSmallGap:
					return "brdrtnthtnsg";
				case RtfBorderType.ThinThickMediumGap:
				case RtfBorderType.ThickThinMediumGap:
					return "brdrthtnmg";
				case RtfBorderType.ThinThickThinMediumGap:
					return "brdrtnthtnmg";
				case RtfBorderType.ThinThickLargeGap:
				case RtfBorderType.ThickThinLargeGap:
					return "brdrthtnlg";
				case RtfBorderType.ThinThickThinLargeGap:
					return "brdrtnthtnlg";
				case RtfBorderType.Wavy:
					return "brdrwavy";
				case RtfBorderType.DoubleWavy:
					return "brdrwavydb";
				case RtfBorderType.DashDotStroked:
					return "brdrdashdotstr";
				case RtfBorderType.Emboss:
					return "brdremboss";
				case RtfBorderType.Engrave:
					return "brdrengrave";
			}
			// default
			return "brdrs";
		}

		private void InitInstance()
		{
			rtfInformation		= new RtfDocumentInfo2();
			rtfGenerator		= new RtfDestination("generator", GENERATOR_NAME);
			rtfFontTable		= new RtfFontTable();
			rtfColorTable		= new RtfColorTable();
			rtfStyleSheet		= new StyleSheet();

			lcid				= 1033;
			cultures			= new Hashtable();
			viewScale			= 1;

			// The order of these Add calls is the write order. RTF expects \rtf1 first, then the
			// character set, code page and default font, all ahead of the tables.
			Add(new RtfNumericControl("rtf", 1));
			Add(new RtfControlWord("ansi"));
			// The code page comes from the current culture at construction, not from any lang
			// keyword read later.
			Add(new RtfNumericControl("ansicpg", CultureInfo.CurrentCulture.TextInfo.ANSICodePage));
			Add(new RtfNumericControl("deff", 0));
			Add(rtfFontTable);
			Add(rtfColorTable);
			Add(rtfStyleSheet);
			Add(rtfGenerator);
			Add(rtfInformation);
		}

		/// <summary>
		/// A false condition ends parsing with a FormatException.
		/// </summary>
		internal static void ValidateRtf(bool condition)
		{
			if (!condition)
			{
				throw new FormatException("Bad RTF document.");
			}
		}

		#region IRtfCursor Members

		RtfElement IRtfCursor.Current
		{
			get { return ActiveItem; }
		}

		#endregion
	}
}
