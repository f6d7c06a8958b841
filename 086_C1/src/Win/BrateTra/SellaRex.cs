/*
 * Exposes the attributes of a wrapped styling object as typed cell-appearance properties, where
 * each getter reads a named attribute and each setter writes one. Colors are stored as brushes and
 * converted back to colors when read, and public enums are stored as internal Kind enums by
 * numeric cast. Clear removes attributes by flag, and DefinedElements reports which attributes are
 * present. BuildString writes the selected properties as "Key:value;" text, and ParseString reads
 * such text back through the same property setters. The rendering and rectangle methods pass
 * straight through to the wrapped style's drawing and layout routines. Equality depends on which
 * style object is wrapped, not on the settings it holds.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Permissions;


using C1.Util.Licensing;
using C1.Win.Localization;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	#region ** SellaRex class

	///================================================
	/// <summary>
	/// Represents the appearance of a cell.
	/// </summary>
	///================================================
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor("SellaRexEditor, C1.Win.BrateTra.4.Design", typeof(UITypeEditor))]
	[RefreshProperties(RefreshProperties.Repaint)]
	public class SellaRex
	{
		/// <summary>
		/// Every property reads and writes attributes of this wrapped style, so two SellaRex
		/// objects built on the same native style share all their settings.
		/// </summary>
		internal Util.Styles.Style nativeStyle;	

		#region ** ctor and cloning

		/// <summary>
		/// The constructor keeps the given reference without copying it and without a null check,
		/// and every member later dereferences nativeStyle.
		/// </summary>
		internal SellaRex(Util.Styles.Style st)
		{
			nativeStyle = st;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SellaRex Clone()
		{
			// Wraps the result of DeepCopy instead of nativeStyle itself, so whenever DeepCopy
			// returns a new object, the clone and this instance wrap different styles and Equals
			// treats them as unequal.
			return new SellaRex(nativeStyle.DeepCopy());
		}

		#endregion

		#region ** string properties
		
		///----------------------------------------
		/// <summary>
		/// Gets or sets the style name.
		/// </summary>
		///----------------------------------------
		[Browsable(false)]
		[C1Description(typeof(RuntimeStrings), "CS.Name", "Gets or sets the style name.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			// A stored name that begins with "{" is reported as null, so a name such as "{x}"
			// reads back as null and never as the literal text.
			get { string n = nativeStyle.GetName(); return n.StartsWith("{") ? null : n; }
			set
			{
				// The setter only validates: it throws ArgumentException when IsValidStyleName
				// rejects the value or when IsDefinedFor returns false for it.
				if (!SellaRexCollection.IsValidStyleName(value) ||
					!nativeStyle.IsDefinedFor(value)) 
					throw new ArgumentException(RuntimeStrings.Errors.InvalidOrDuplicateStyleName);
			}
		}
		#endregion

		#region ** font and color properties

		///----------------------------------------
		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.BackColor", "Gets or sets the background color.")]
		[DefaultValue(typeof(Color), "Window")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor
		{
			// The attribute holds a brush, not a Color, so reading and writing go through
			// GetColorAttr and SetColorAttr.
			get { return GetColorAttr("BackColor"); }
			set	{ SetColorAttr("BackColor", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.ForeColor", "Gets or sets the foreground color.")]
		[DefaultValue(typeof(Color), "WindowText")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ForeColor
		{
			// Stored and read like BackColor, as a brush under its own attribute key.
			get { return GetColorAttr("ForeColor"); }
			set	{ SetColorAttr("ForeColor", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Font", "Gets or sets the font.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Font Font
		{
			// The getter casts directly, so an attribute value that is not a Font throws
			// InvalidCastException instead of returning null.
			get { return (Font)nativeStyle.GetAttribute("Font"); }
			set { nativeStyle.SetAttribute("Font", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Margins", "Gets or sets the spacing between cell content and its edges, in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Margins Margins
		{
			// copy margins returned by the get, so the consumer can't cause
			// problems by changing one of the values (since the get and
			// the set would point to the same object)
			get { Margins m = (Margins)((Margins)nativeStyle.GetAttribute("Padding")).Clone(); nativeStyle.SetAttribute("Padding", m); return m; }
			// The setter stores the caller's object as it is, so editing that object later changes
			// this style until the next get replaces it with a clone.
			set	{ nativeStyle.SetAttribute("Padding", value); }
		}

		#endregion

		#region ** display properties 

		///----------------------------------------
		/// <summary>
		/// Gets or sets whether strings should automatically wrap.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
        [C1Description(typeof(RuntimeStrings), "CS.WordWrap", "Gets or sets whether strings should automatically wrap.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool WordWrap
		{
			// The attribute key is "Wrap", not "WordWrap", and Clear and DefinedElements use the
			// same "Wrap" key.
			get { return (bool)nativeStyle.GetAttribute("Wrap"); }
			set	{ nativeStyle.SetAttribute("Wrap", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets how long strings are trimmed to fit the cell.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Trimming", "Gets or sets how long strings are trimmed to fit the cell.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(StringTrimming.None)]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)nativeStyle.GetAttribute("Trimming"); }
			set	{ nativeStyle.SetAttribute("Trimming", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.TextAlign", "Gets or sets the text alignment.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		public TextAlignEnum TextAlign
		{
			get 
			{
				// Searches _AlignEnum for the entry whose horizontal and vertical kinds both
				// match. For example, RightAlign with Center returns RightCenter.
				HorzAlignKind horz = (HorzAlignKind)nativeStyle.GetAttribute("AlignHorz");
				VertAlignKind vert = (VertAlignKind)nativeStyle.GetAttribute("AlignVert");
				for (int i = 0; i < _AlignEnum.Length; i++)
					if (_AlignEnum[i].HorzAlign == horz && _AlignEnum[i].VertAlign == vert)
						return _AlignEnum[i].Align;
				// This is reached only when no entry matches the stored pair, and GeneralCenter
				// then serves as the fallback.
				return TextAlignEnum.GeneralCenter;
			}
			set
			{
				// Writes both alignment attributes from the matching table entry. A value with no
				// entry leaves both attributes unchanged and throws nothing.
				for (int i = 0; i < _AlignEnum.Length; i++)
					if (_AlignEnum[i].Align == value)
					{
						nativeStyle.SetAttribute("AlignHorz", _AlignEnum[i].HorzAlign);
						nativeStyle.SetAttribute("AlignVert", _AlignEnum[i].VertAlign);
						return;
					}
			}
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the 3D effect used to paint text.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.TextEffect", "Gets or sets the 3D effect used to paint text.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(TextEffectEnum.Flat)]
		public TextEffectEnum TextEffect
		{
			// The getter and setter convert between TextEffectEnum and TextEffectKind by numeric
			// value, so the two enums must keep matching numbers. The same holds for
			// TextDirection, ImageAlign, Display and BackgroundImageLayout below.
			get { return (TextEffectEnum)nativeStyle.GetAttribute("TextEffect"); }
			set { nativeStyle.SetAttribute("TextEffect", (TextEffectKind)value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.TextDirection", "Gets or sets the text direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(TextDirectionEnum.Normal)]
		public TextDirectionEnum TextDirection
		{
			get { return (TextDirectionEnum)nativeStyle.GetAttribute("Direction"); }
			set { nativeStyle.SetAttribute("Direction", (TextDirectionKind)value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the image alignment.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.ImageAlign", "Gets or sets the image alignment.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		public ImageAlignEnum ImageAlign
		{
			get { return (ImageAlignEnum)nativeStyle.GetAttribute("AlignImage"); }
			set { nativeStyle.SetAttribute("AlignImage", (ImageAlignKind)value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the space between images and text in a cell, 
		/// in pixels.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.ImageSpacing", "Gets or sets the space between images and text in a cell, in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(2)]
		public int ImageSpacing
		{
			// The attribute key is "Spacing". The getter unboxes to int, so the stored value must
			// be a boxed int.
			get { return (int)nativeStyle.GetAttribute("Spacing"); }
			set { nativeStyle.SetAttribute("Spacing", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets whether to show images, text, or both.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Display", "Gets or sets whether to show images, text, or both.")]
		[DefaultValue(DisplayEnum.Stack)]
		public DisplayEnum Display
		{
			get { return (DisplayEnum)nativeStyle.GetAttribute("Display"); }
			set { nativeStyle.SetAttribute("Display", (DisplayKind)value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the format string used to display values.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Format", "Gets or sets the format string used to display values.")]
		[DefaultValue("")]
		[Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
		public string Format
		{
			get { return (string)nativeStyle.GetAttribute("Format"); }
			// A null value is stored as the empty string, so the getter does not return null after
			// a null set, and BuildString can read Format.Length.
			set { nativeStyle.SetAttribute("Format", value != null ? value : String.Empty); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the mask string used to edit values.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.EditMask", "Gets or sets the mask string used to edit values.")]
		[DefaultValue("")]
		[Editor("C1.Win.BrateTra.Design.InputMaskEditor, C1.Win.BrateTra.4.Design", typeof(UITypeEditor))]
		public string EditMask
		{
			get { return (string)nativeStyle.GetAttribute("EditMask"); }
			// Stores null as the empty string for the same reason as Format.
			set { nativeStyle.SetAttribute("EditMask", value != null ? value : String.Empty); }
		}
		
		///----------------------------------------
		/// <summary>
		/// Gets or sets a pipe-delimited list of valid values.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.ComboList", "Gets or sets a pipe-delimited list of valid values.")]
		public string ComboList
		{
			get { return (string)nativeStyle.GetAttribute("ComboList"); }
			// Stores null as the empty string, like Format and EditMask.
			set { nativeStyle.SetAttribute("ComboList", value != null ? value : String.Empty); }
		}
		#endregion

		#region ** mapping properties

		///----------------------------------------
		/// <summary>
		/// Gets or sets application-provided data that maps values 
		/// to ImageList indices.
		/// </summary>
		///----------------------------------------
        [Browsable(false)]
		public IDictionary ImageMap
		{
			// The as-cast returns null instead of throwing when the stored value is absent or is
			// not an IDictionary.
			get	{ return nativeStyle.GetAttribute("ImageMap") as IDictionary; }
			set { nativeStyle.SetAttribute("ImageMap", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets application-supplied data that maps cell 
		/// values to strings to be displayed.
		/// </summary>
		///----------------------------------------
        [Browsable(false)]
		public IDictionary DataMap
		{
			// Uses the same as-cast pattern as ImageMap, so any non-dictionary value reads back as
			// null.
			get { return nativeStyle.GetAttribute("DataMap") as IDictionary; }
			set { nativeStyle.SetAttribute("DataMap", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the type of data stored in cells.
		/// </summary>
		///----------------------------------------
        [Browsable(false)]
		public Type DataType
		{
			// typeof(object) stands for "no data type". Setting null stores typeof(object), and
			// the getter turns typeof(object) back into null, so null goes in and null comes out.
			get { Type t = (Type)nativeStyle.GetAttribute("DataType"); return t != typeof(object) ? t : null; }
			set { nativeStyle.SetAttribute("DataType", value == null ? typeof(object) : value); }
		}
		#endregion

		#region ** border and editor properties

		///----------------------------------------
		/// <summary>
		/// Gets the CellBorder object associated with this style.
		/// </summary>
		///----------------------------------------
		[Browsable(true)]
		[C1Description(typeof(RuntimeStrings), "CS.Border", "Gets the CellBorder object associated with this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public CellBorder Border
		{
			// Builds a new CellBorder around the same nativeStyle on each call, so two reads give
			// two different objects. With no setter, the designer serializes its contents.
			get { return new CellBorder(nativeStyle); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the custom editor used to edit cells that have 
		/// this style.
		/// </summary>
		///----------------------------------------
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description(typeof(RuntimeStrings), "CS.Editor", "Gets or sets the custom editor used to edit cells that have this style.")]
		public Control Editor
		{
			get	
			{ 
				return nativeStyle.GetAttribute("Editor") as Control;
			}
			set 
			{
				// After storing, the control is read back through the getter. When it already
				// belongs to a top-level control it is hidden. A null value or an unparented
				// control is stored and left as it is.
				nativeStyle.SetAttribute("Editor", value);
				if (Editor != null && Editor.TopLevelControl != null)
					Editor.Visible = false;
			}
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets application-provided information to associate with the cell.
		/// </summary>
		///----------------------------------------
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object UserData
		{
			get { return nativeStyle.GetAttribute("UserData"); }
			set { nativeStyle.SetAttribute("UserData", value); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		///----------------------------------------
		[DefaultValue(null)]
		[Editor("System.Drawing.Design.BitmapEditor, System.Drawing.Design", typeof(UITypeEditor))]
		public Image BackgroundImage
		{
			get { return (Image)nativeStyle.GetAttribute("BackImage"); }
            // A null value removes the attribute instead of storing null, so DefinedElements no
            // longer reports BackgroundImage afterwards.
            set { if (value != null) nativeStyle.SetAttribute("BackImage", value); else nativeStyle.RemoveAttribute("BackImage"); }
		}

		///----------------------------------------
		/// <summary>
		/// Gets or sets the background image layout.
		/// </summary>
		///----------------------------------------
		[DefaultValue(ImageAlignEnum.Hide)]
		public ImageAlignEnum BackgroundImageLayout
		{
			get { return (ImageAlignEnum)nativeStyle.GetAttribute("BackImageLayout"); }
			// Converted to ImageAlignKind by numeric cast, like ImageAlign, but under its own
			// "BackImageLayout" key.
			set { nativeStyle.SetAttribute("BackImageLayout", (ImageAlignKind)value); }
		}
		#endregion

        ///----------------------------------------
        /// <summary>
        /// Gets or sets the flags indicating the attributes defined by this style.
        /// </summary>
        ///----------------------------------------
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StyleElementFlags DefinedElements
        {
            get
            {
                // Builds the flags from attribute presence alone, not from attribute values. A
                // property can still return a value when its flag is clear.
                StyleElementFlags flags = StyleElementFlags.None;

                if (nativeStyle.HasAttribute("Font"))			    flags |= StyleElementFlags.Font;
                if (nativeStyle.HasAttribute("BackColor"))		    flags |= StyleElementFlags.BackColor;
                if (nativeStyle.HasAttribute("ForeColor"))		    flags |= StyleElementFlags.ForeColor;
                if (nativeStyle.HasAttribute("Padding"))			flags |= StyleElementFlags.Margins;
                if (nativeStyle.HasAttribute("Border"))			    flags |= StyleElementFlags.Border;
                // TextAlign has two attributes, so either one being present is enough to set the
                // TextAlign flag.
                if (nativeStyle.HasAttribute("AlignHorz"))		    flags |= StyleElementFlags.TextAlign;	
                if (nativeStyle.HasAttribute("AlignVert"))		    flags |= StyleElementFlags.TextAlign;
                if (nativeStyle.HasAttribute("TextEffect"))		    flags |= StyleElementFlags.TextEffect;	
                if (nativeStyle.HasAttribute("Direction"))		    flags |= StyleElementFlags.TextDirection;		
                if (nativeStyle.HasAttribute("AlignImage"))		    flags |= StyleElementFlags.ImageAlign;
                if (nativeStyle.HasAttribute("Spacing"))			flags |= StyleElementFlags.ImageSpacing;
                if (nativeStyle.HasAttribute("Trimming"))		    flags |= StyleElementFlags.Trimming;
                if (nativeStyle.HasAttribute("Wrap"))			    flags |= StyleElementFlags.WordWrap;
                if (nativeStyle.HasAttribute("Display"))			flags |= StyleElementFlags.Display;	
                if (nativeStyle.HasAttribute("Format"))			    flags |= StyleElementFlags.Format;
                if (nativeStyle.HasAttribute("EditMask"))		    flags |= StyleElementFlags.EditMask;
                if (nativeStyle.HasAttribute("ComboList"))		    flags |= StyleElementFlags.ComboList;
                if (nativeStyle.HasAttribute("ImageMap"))		    flags |= StyleElementFlags.ImageMap;
                if (nativeStyle.HasAttribute("DataType"))	        flags |= StyleElementFlags.DataType;		
                if (nativeStyle.HasAttribute("DataMap"))			flags |= StyleElementFlags.DataMap;
                if (nativeStyle.HasAttribute("Editor"))			    flags |= StyleElementFlags.Editor;
                if (nativeStyle.HasAttribute("UserData"))		    flags |= StyleElementFlags.UserData;
                if (nativeStyle.HasAttribute("BackImage"))		    flags |= StyleElementFlags.BackgroundImage;
                if (nativeStyle.HasAttribute("BackImageLayout"))    flags |= StyleElementFlags.BackgroundImageLayout;

                return flags;
            }
            // Clearing the complement removes every attribute whose flag is missing from value,
            // and it adds nothing. For example, Font|BackColor keeps those two attributes if they
            // exist and removes all the others.
            set { Clear(~value); }
        }

        ///----------------------------------------
        /// <summary>
        /// Clear the specified flags.
        /// </summary>
        ///----------------------------------------
        public void Clear(StyleElementFlags flags)
        {
            // Each flag set in flags removes its matching attribute, and flags that are not set
            // leave their attributes untouched. Removing an attribute that is absent is handled by
            // RemoveAttribute.
            if ((flags & StyleElementFlags.Font) != 0)
                nativeStyle.RemoveAttribute("Font");

            if ((flags & StyleElementFlags.BackColor) != 0)
                nativeStyle.RemoveAttribute("BackColor");

            if ((flags & StyleElementFlags.ForeColor) != 0)
                nativeStyle.RemoveAttribute("ForeColor");

            if ((flags & StyleElementFlags.Margins) != 0)
                nativeStyle.RemoveAttribute("Padding");

            if ((flags & StyleElementFlags.Border) != 0)
                nativeStyle.RemoveAttribute("Border");

            if ((flags & StyleElementFlags.TextEffect) != 0)
                nativeStyle.RemoveAttribute("TextEffect");

            if ((flags & StyleElementFlags.TextDirection) != 0)
                nativeStyle.RemoveAttribute("Direction");

            if ((flags & StyleElementFlags.ImageAlign) != 0)
                nativeStyle.RemoveAttribute("AlignImage");

            if ((flags & StyleElementFlags.ImageSpacing) != 0)
                nativeStyle.RemoveAttribute("Spacing");

            if ((flags & StyleElementFlags.Trimming) != 0)
                nativeStyle.RemoveAttribute("Trimming");

            if ((flags & StyleElementFlags.WordWrap) != 0)
                nativeStyle.RemoveAttribute("Wrap");
                        
            // Both halves of the alignment go together, the reverse of how DefinedElements sets
            // TextAlign from either one.
            if ((flags & StyleElementFlags.TextAlign) != 0)
            {
                nativeStyle.RemoveAttribute("AlignHorz");
                nativeStyle.RemoveAttribute("AlignVert");
            }

            if ((flags & StyleElementFlags.Display) != 0)
                nativeStyle.RemoveAttribute("Display");

            // The Format flag also removes a "FormatStr" attribute that none of the properties
            // here expose.
            if ((flags & StyleElementFlags.Format) != 0)
            {
                nativeStyle.RemoveAttribute("Format");
                nativeStyle.RemoveAttribute("FormatStr");
            }

            if ((flags & StyleElementFlags.EditMask) != 0)
                nativeStyle.RemoveAttribute("EditMask");

            if ((flags & StyleElementFlags.ComboList) != 0)
                nativeStyle.RemoveAttribute("ComboList");

            if ((flags & StyleElementFlags.ImageMap) != 0)
                nativeStyle.RemoveAttribute("ImageMap");

            if ((flags & StyleElementFlags.DataType) != 0)
                nativeStyle.RemoveAttribute("DataType");

            if ((flags & StyleElementFlags.DataMap) != 0)
                nativeStyle.RemoveAttribute("DataMap");

            if ((flags & StyleElementFlags.Editor) != 0)
                nativeStyle.RemoveAttribute("Editor");

            if ((flags & StyleElementFlags.UserData) != 0)
                nativeStyle.RemoveAttribute("UserData");

            if ((flags & StyleElementFlags.BackgroundImage) != 0)
                nativeStyle.RemoveAttribute("BackImage");

            if ((flags & StyleElementFlags.BackgroundImageLayout) != 0)
                nativeStyle.RemoveAttribute("BackImageLayout");
        }

        ///----------------------------------------
        /// <summary>
        /// Clears all style definitions.
        /// </summary>
        ///----------------------------------------
        public void Clear()
        {
            // Passes All, so exactly the attributes whose bits are included in All are removed.
            Clear(StyleElementFlags.All);
        }

		///----------------------------------------
		/// <summary>
		/// Merges another style with this one.
		/// </summary>
		///----------------------------------------
		public void MergeWith(SellaRex sourceStyle)
		{
			// Copying from sourceStyle.nativeStyle means a null sourceStyle throws
			// NullReferenceException here.
			nativeStyle.CopyAttributesFrom(sourceStyle.nativeStyle);
		}

		///----------------------------------------
		/// <summary>
		/// Builds a string combining all the properties defined by this style.
		/// </summary>
		///----------------------------------------
        public string BuildString()
        {
            // Limits output to the attributes that are actually present, since the flag overload
            // would otherwise write every requested property.
            StyleElementFlags flags = DefinedElements;
            return BuildString(flags);
        }

		///----------------------------------------
		/// <summary>
		/// Builds a string combining the properties defined by this style
		/// that match a given set of flags.
		/// </summary>
		///----------------------------------------
		public string BuildString(StyleElementFlags elements)
		{
			// Appends one "Key:value;" segment per selected flag, in a fixed order. Empty Format,
			// EditMask and ComboList strings, a null DataType and a null BackgroundImage are
			// skipped even when selected. Selecting nothing returns the empty string.
			StringBuilder sb = new StringBuilder();

			if ((elements & StyleElementFlags.Display) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Display:{0};", GridValues.ConvertToString(Display));

			// Quoting the text fields, unlike the converted values, lets a field containing
			// separator characters be written as one value.
			if ((elements & StyleElementFlags.Format) != 0 && Format.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Format:{0};", GridValues.QuoteField(Format));
		
			if ((elements & StyleElementFlags.EditMask) != 0 && EditMask.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "EditMask:{0};", GridValues.QuoteField(EditMask));
			
			if ((elements & StyleElementFlags.ComboList) != 0 && ComboList.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ComboList:{0};", GridValues.QuoteField(ComboList));
			
            if ((elements & StyleElementFlags.DataType) != 0 && DataType != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", GridValues.ConvertToString(DataType));

			if ((elements & StyleElementFlags.Font) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Font:{0};", GridValues.ConvertToString(Font));

			if ((elements & StyleElementFlags.BackColor) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackColor:{0};", GridValues.ConvertToString(BackColor));

			if ((elements & StyleElementFlags.ForeColor) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ForeColor:{0};", GridValues.ConvertToString(ForeColor));

			if ((elements & StyleElementFlags.Margins) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Margins:{0};", GridValues.ConvertToString(Margins));

			if ((elements & StyleElementFlags.TextAlign) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextAlign:{0};", GridValues.ConvertToString(TextAlign));

			if ((elements & StyleElementFlags.TextEffect) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextEffect:{0};", GridValues.ConvertToString(TextEffect));

			if ((elements & StyleElementFlags.TextDirection) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextDirection:{0};", GridValues.ConvertToString(TextDirection));

			if ((elements & StyleElementFlags.ImageAlign) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageAlign:{0};", GridValues.ConvertToString(ImageAlign));
			
			if ((elements & StyleElementFlags.ImageSpacing) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageSpacing:{0};", GridValues.ConvertToString(ImageSpacing));

			if ((elements & StyleElementFlags.Trimming) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Trimming:{0};", GridValues.ConvertToString(Trimming));

			if ((elements & StyleElementFlags.WordWrap) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "WordWrap:{0};", GridValues.ConvertToString(WordWrap));
			
			if ((elements & StyleElementFlags.Border) != 0)
			{
				CellBorder brd = Border;
                // Border packs style, width, color and direction into one comma-separated value.
                // Because the color text can itself contain commas, ParseString splits it by the
                // number of parts.
                sb.AppendFormat(CultureInfo.InvariantCulture, "Border:{0},{1},{2},{3};", GridValues.ConvertToString(brd.Style), brd.Width, GridValues.ConvertToString(brd.Color), GridValues.ConvertToString(brd.Direction));
			}

			if ((elements & StyleElementFlags.BackgroundImage) != 0 && BackgroundImage != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImage:{0};", GridValues.ConvertToString(BackgroundImage));

			if ((elements & StyleElementFlags.BackgroundImageLayout) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImageLayout:{0};", GridValues.ConvertToString(BackgroundImageLayout));

			return sb.ToString();
		}

		///----------------------------------------
		/// <summary>
		/// Parses a string, setting the properties accordingly.
		/// </summary>
		///----------------------------------------
		public bool ParseString(string str)
		{
			// Null or empty input changes nothing and returns true. Otherwise each key found by
			// ExtractValue is converted and assigned through the property setter, so it goes
			// through the same storage rules as a direct assignment.
			if (str != null && str.Length > 0)
			{
				// Any exception ends parsing with false. Assignments made earlier in the sequence
				// stay applied, because nothing is rolled back.
				try
				{
					string val;

                    if ((val = GridValues.ExtractValue(str, "Font")) != null) Font = (Font)GridValues.ConvertFromString(val, typeof(Font));
                    if ((val = GridValues.ExtractValue(str, "BackColor")) != null) BackColor = (Color)GridValues.ConvertFromString(val, typeof(Color));
                    if ((val = GridValues.ExtractValue(str, "ForeColor")) != null) ForeColor = (Color)GridValues.ConvertFromString(val, typeof(Color));
                    if ((val = GridValues.ExtractValue(str, "Margins")) != null) Margins = (Margins)GridValues.ConvertFromString(val, typeof(Margins));
                    if ((val = GridValues.ExtractValue(str, "ImageAlign")) != null) ImageAlign = (ImageAlignEnum)GridValues.ConvertFromString(val, typeof(ImageAlignEnum));
                    if ((val = GridValues.ExtractValue(str, "ImageSpacing")) != null) ImageSpacing = (int)GridValues.ConvertFromString(val, typeof(int));
                    if ((val = GridValues.ExtractValue(str, "TextEffect")) != null) TextEffect = (TextEffectEnum)GridValues.ConvertFromString(val, typeof(TextEffectEnum));
                    if ((val = GridValues.ExtractValue(str, "TextDirection")) != null) TextDirection = (TextDirectionEnum)GridValues.ConvertFromString(val, typeof(TextDirectionEnum));
					
                    if ((val = GridValues.ExtractValue(str, "TextAlign")) != null) TextAlign = (TextAlignEnum)GridValues.ConvertFromString(val, typeof(TextAlignEnum));
                    if ((val = GridValues.ExtractValue(str, "Trimming")) != null) Trimming = (StringTrimming)GridValues.ConvertFromString(val, typeof(StringTrimming));
                    // The lookup key here is "Wrap", while BuildString writes "WordWrap:".
                    if ((val = GridValues.ExtractValue(str, "Wrap")) != null) WordWrap = (bool)GridValues.ConvertFromString(val, typeof(bool));
                    if ((val = GridValues.ExtractValue(str, "Border")) != null)
					{
                        // Takes style from the first part, width from the second and direction
                        // from the last. The color is built from the middle parts: with 4 parts it
                        // is a[2], with 6 parts a[2..4] joined, and with 7 parts a[2..5] joined.
                        // For example, "s,1,10,20,30,d" gives 6 parts and the color "10,20,30".
                        string[] a = val.Split(',');
                        string colorVal = string.Empty;
                        if (a.Length == 4)
                        {
                            colorVal = a[2];
                        }
                        if (a.Length == 6)
                        {
                            colorVal = a[2] + "," + a[3] + "," + a[4];
                        }
                        if (a.Length == 7)
                        {
                            colorVal = a[2] + "," + a[3] + "," + a[4] + "," + a[5];
                        }
                        // Any other part count leaves colorVal empty. Fewer than two parts makes
                        // a[1] throw, which the catch turns into false.
                        CellBorder brd = Border;
                        brd.Style = (BorderStyleEnum)GridValues.ConvertFromString(a[0], typeof(BorderStyleEnum));
                        brd.Width = (int)GridValues.ConvertFromString(a[1], typeof(int));
                        brd.Color = (Color)GridValues.ConvertFromString(colorVal, typeof(Color));
                        brd.Direction = (BorderDirEnum)GridValues.ConvertFromString(a[a.Length - 1], typeof(BorderDirEnum));
					}
                    if ((val = GridValues.ExtractValue(str, "Display")) != null) Display = (DisplayEnum)GridValues.ConvertFromString(val, typeof(DisplayEnum));
                    // Format, EditMask and ComboList take the extracted text as it is, with no
                    // type conversion.
                    if ((val = GridValues.ExtractValue(str, "Format")) != null) Format = val;
                    if ((val = GridValues.ExtractValue(str, "EditMask")) != null) EditMask = val;
                    if ((val = GridValues.ExtractValue(str, "ComboList")) != null) ComboList = val;
                    if ((val = GridValues.ExtractValue(str, "DataType")) != null) DataType = (Type)GridValues.ConvertFromString(val, typeof(Type));
                    if ((val = GridValues.ExtractValue(str, "BackgroundImage")) != null) BackgroundImage = (Image)GridValues.ConvertFromString(val, typeof(Image));
                    if ((val = GridValues.ExtractValue(str, "BackgroundImageLayout")) != null) BackgroundImageLayout = (ImageAlignEnum)GridValues.ConvertFromString(val, typeof(ImageAlignEnum));
				}
				catch(Exception)
				{
					return false;
				}
			}

			// OK
			return true;
		}

		#region ** overridables

		/// <summary>
		/// DrawCellFlags is cast to DrawCellFlagsKind by numeric value. The shorter overloads pass
		/// All and null for whichever of text or image is omitted.
		/// </summary>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawCellFlags flags)
		{
			nativeStyle.Draw(g, rc, str, img, (DrawCellFlagsKind)flags);
		}
		public void Render(Graphics g, Rectangle rc, string str, Image img)
		{
			nativeStyle.Draw(g, rc, str, img, DrawCellFlagsKind.All);
		}
		public void Render(Graphics g, Rectangle rc, string str)
		{
			nativeStyle.Draw(g, rc, str, null, DrawCellFlagsKind.All);
		}
		public void Render(Graphics g, Rectangle rc, Image img)
		{
			nativeStyle.Draw(g, rc, null, img, DrawCellFlagsKind.All);
		}

		[Browsable(false)]
		public StringFormat StringFormat
		{
			// Built by the wrapped style on each read, so the result reflects the current
			// attributes.
			get { return nativeStyle.GetStringFormat(); }
		}

		public Rectangle GetContentRectangle(Rectangle rc)
		{
			// Delegates to GetBounds with the cell rectangle alone. The text and image rectangles
			// below start from this result.
			return nativeStyle.GetBounds(rc);
		}

		// text rect is area given to string value (content rect - padding - image)
		public Rectangle GetTextRectangle(Rectangle rc, Image img)
		{
			rc = GetContentRectangle(rc);
			Margins pad = (Margins)nativeStyle.GetAttribute("Padding");
			// Padding is read straight from the attribute rather than through Margins, so no clone
			// is made and the stored object is not replaced.
			rc = StyleContext.InnerRect(rc, pad, nativeStyle.context.Rtl);	// RTL: switched
			return nativeStyle.GetBounds(rc, img);
		}

		public Rectangle GetImageRectangle(Rectangle rc, Image img)
		{
			// Unlike GetTextRectangle, this removes no padding before asking for the image bounds.
			rc = GetContentRectangle(rc);
			return nativeStyle.GetInnerBounds(rc, img);
		}
		#endregion

		#region ** object model
        public override bool Equals(object o)
        {
            // Two wrappers are equal only when they wrap the same style object. Identical settings
            // held in separate styles compare unequal.
            var os = o as SellaRex;
            return os != null && (object)os.nativeStyle == (object)nativeStyle;
        }
        public override int GetHashCode()
        {
            // Hashes the wrapped style, which matches the reference rule used by Equals.
            return nativeStyle.GetHashCode();
        }
        /// <summary>
        /// The fixed alignments map one-to-one. The General alignments choose left or right at call
        /// time, and any value not listed falls through to TopLeft.
        /// </summary>
        internal ContentAlignment GetContentAlignment(Control flex, string str)
		{
			// get text alignment
			switch (TextAlign)
			{
				case TextAlignEnum.CenterBottom: return ContentAlignment.BottomCenter;
				case TextAlignEnum.CenterCenter: return ContentAlignment.MiddleCenter;
				case TextAlignEnum.CenterTop:	return ContentAlignment.TopCenter;
				case TextAlignEnum.LeftBottom:	return ContentAlignment.BottomLeft;
				case TextAlignEnum.LeftCenter:	return ContentAlignment.MiddleLeft;
				case TextAlignEnum.LeftTop:		return ContentAlignment.TopLeft;
				case TextAlignEnum.RightBottom:	return ContentAlignment.BottomRight;
				case TextAlignEnum.RightCenter:	return ContentAlignment.MiddleRight;
				case TextAlignEnum.RightTop:	return ContentAlignment.TopRight;
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
                    // Content counts as numeric when either DataType or the string itself is
                    // numeric. flex is dereferenced only on this path, so a null flex fails only
                    // for the General alignments.
                    bool num = GridValues.IsNumericType(DataType) || GridValues.IsNumericText(str);
					bool rtl = flex.RightToLeft == RightToLeft.Yes;
					switch (TextAlign)
					{
						case TextAlignEnum.GeneralBottom:
							// In right-to-left mode the result is always left, whether the content
							// is numeric or not. Otherwise numeric content goes right and other
							// content goes left. For example, GeneralTop with numeric content and
							// RightToLeft off gives TopRight.
							return rtl 
								? ContentAlignment.BottomLeft 
								: (num ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft);
						case TextAlignEnum.GeneralCenter:
							return rtl 
								? ContentAlignment.MiddleLeft 
								: (num ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
						case TextAlignEnum.GeneralTop:
							return rtl 
								? ContentAlignment.TopLeft 
								: (num ? ContentAlignment.TopRight : ContentAlignment.TopLeft);
					}
					break;
			}

			// no match
			return ContentAlignment.TopLeft;
		}
        /// <summary>
        /// Returns the stored brush itself rather than a Color. The as-cast yields null if the
        /// attribute holds no Brush.
        /// </summary>
        internal Brush BackColorBrush { get { return nativeStyle.GetAttribute("BackColor") as Brush; } }
        /// <summary>
        /// Casts the "Border" attribute to BorderInfo and returns its FillBrush, so a missing or
        /// different value throws.
        /// </summary>
        internal Brush BorderBrush { get { return ((BorderInfo)nativeStyle.GetAttribute("Border")).FillBrush; } }

        /// <summary>
        /// Holds twelve entries covering each pairing of the four horizontal kinds with the three
        /// vertical kinds once. Each TextAlignEnum value and each horizontal/vertical pair
        /// therefore matches at most one entry.
        /// </summary>
        private static AlignmentMapping[] _AlignEnum = {
			new AlignmentMapping(TextAlignEnum.LeftTop,      HorzAlignKind.LeftAlign,    VertAlignKind.Top),
			new AlignmentMapping(TextAlignEnum.LeftCenter,   HorzAlignKind.LeftAlign,    VertAlignKind.Center),
			new AlignmentMapping(TextAlignEnum.LeftBottom,   HorzAlignKind.LeftAlign,    VertAlignKind.Bottom),
			new AlignmentMapping(TextAlignEnum.CenterTop,    HorzAlignKind.CenterAlign,  VertAlignKind.Top),
			new AlignmentMapping(TextAlignEnum.CenterCenter, HorzAlignKind.CenterAlign,  VertAlignKind.Center),
			new AlignmentMapping(TextAlignEnum.CenterBottom, HorzAlignKind.CenterAlign,  VertAlignKind.Bottom),
			new AlignmentMapping(TextAlignEnum.RightTop,     HorzAlignKind.RightAlign,   VertAlignKind.Top),
			new AlignmentMapping(TextAlignEnum.RightCenter,  HorzAlignKind.RightAlign,   VertAlignKind.Center),
			new AlignmentMapping(TextAlignEnum.RightBottom,  HorzAlignKind.RightAlign,   VertAlignKind.Bottom),
            new AlignmentMapping(TextAlignEnum.GeneralTop,      HorzAlignKind.GeneralAlign, VertAlignKind.Top),
            new AlignmentMapping(TextAlignEnum.GeneralCenter,   HorzAlignKind.GeneralAlign, VertAlignKind.Center),
            new AlignmentMapping(TextAlignEnum.GeneralBottom,   HorzAlignKind.GeneralAlign, VertAlignKind.Bottom)
        };

        /// <summary>
        /// One row of the alignment table, linking a public TextAlignEnum value to the horizontal
        /// and vertical kinds that the wrapped style stores.
        /// </summary>
        private struct AlignmentMapping
        {
            internal TextAlignEnum Align;
            internal HorzAlignKind HorzAlign;
            internal VertAlignKind VertAlign;

            internal AlignmentMapping(TextAlignEnum align, HorzAlignKind horz, VertAlignKind vert)
            {
                Align = align; HorzAlign = horz; VertAlign = vert;
            }
        }
        /// <summary>
        /// Casts the stored brush to SolidBrush, so any other brush type throws
        /// InvalidCastException.
        /// </summary>
        private Color GetColorAttr(string name)
        {
            object o = nativeStyle.GetAttribute(name);
            Color c = ((SolidBrush)o).Color;    // faster: skips GdiPlus.GdipCloneBrush
            // Undoes the substitution made by SetColorAttr: a color equal to
            // SD(SystemColors.Control) is reported as SystemColors.Control itself.
            if (c == SD(SystemColors.Control)) c = SystemColors.Control;
            return c;
        }
        private void SetColorAttr(string name, Color value)
        {
            // Color.Equals also compares name and known-color state, so only the system color
            // Control matches here, not an ARGB value that merely looks the same.
            if (value.Equals(SystemColors.Control))
                value = SD(value);
            // System colors use the brush from SystemBrushes, and every other color gets a new
            // SolidBrush.
            Brush b = (value.IsSystemColor ? SystemBrushes.FromSystemColor(value) : new SolidBrush(value));
            nativeStyle.SetAttribute(name, b);
        }
        private Color SD(Color c)
        {
            // Opaque colors are returned unchanged. Only a color with alpha below 255 is replaced
            // by the nearest color the screen can show.
            if (c.A == 255) return c;

            // Asserts UnmanagedCode permission before Graphics.FromHwnd(IntPtr.Zero), which
            // creates a Graphics for the screen.
            SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            sp.Assert();
            // The using block disposes the Graphics even though the method returns from inside it.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                return g.GetNearestColor(c);
        }
		#endregion
	}

	#endregion
}
