using System;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing.Design;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a range of cells in a grid with a uniform style, such as a background color or
    /// font.
    /// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter)),
	RefreshProperties(RefreshProperties.Repaint),
	Editor(typeof(SellaRexEditor), typeof(UITypeEditor))]
	public class SellaRex
	{
		internal Style _style;

		/// <summary>
		/// Construct.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SellaRex(Style style)
		{
			_style = style;
		}

		internal bool IsDirty
		{
			// Dirty state is kept on the wrapped style, so all wrappers of one style share it.
			get { return _style.FlyOwned; }
			set { _style.FlyOwned = value; }
		}

		/// <summary>
		/// Creates a deep copy of this style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SellaRex Clone()
		{
			// Deep copy, so changes to the clone never reach this style.
			return new SellaRex(_style.DeepClone(true));
		}

		#region Properties

		/// <summary>
		/// Gets or sets the style name.
		/// </summary>
		[C1Description("CS.Name", "Gets or sets the style name."),
		Browsable(false),
		RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			get
			{
				// A null or empty name, or a generated name beginning with "{", is reported as
				// null. Only user-assigned names are exposed.
				string name = _style.GetName();
				if (System.String.IsNullOrEmpty(name))
				{
					return null;
				}
				else if (name.StartsWith("{"))
				{
					// generated style name
					return null;
				}

				return name;
			}
			set
			{
				// Throws when the name fails validation or when the underlying style refuses it,
				// for example because the name is already used.
				if (!SellaRexCollection.IsValidStyleName(value) || !_style.SetName(value))
				{
					throw new ArgumentException(RuntimeStrings.Errors.InvalidOrDuplicateStyleName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1Description("CS.BackColor", "Gets or sets the background color."),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(typeof(Color), "Window")]
		public Color BackColor
		{
			get { return GetColor("BackColor"); }
			set { SetColor("BackColor", value); }
		}
		internal Brush BackBrush
		{
			get { return _style.GetAttribute("BackColor") as Brush; }
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		[C1Description("CS.ForeColor", "Gets or sets the foreground color."),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(typeof(Color), "WindowText")]
		public Color ForeColor
		{
			get { return GetColor("ForeColor"); }
			set { SetColor("ForeColor", value); }
		}

		/// <summary>
		/// Gets or sets the background color of found text.
		/// </summary>
		[C1Description("CS.SearchBackColor", "Gets or sets the background color of found text."),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(typeof(Color), "Yellow")]
		public Color SearchBackColor
		{
			get { return GetColor("SearchBackColor"); }
			set { SetColor("SearchBackColor", value); }
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		/// <value>The font used to display text</value>
		[C1Description("CS.Font", "Gets or sets the font."),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public Font Font
		{
			get { return (Font)_style.GetAttribute("Font"); }
			set { _style.SetAttribute("Font", value, true); }
		}
		/// <summary>
		/// @hide
		/// </summary>
		protected internal bool ShouldSerializeFont()
		{
			// Font is written only when set on this style itself, not when it is inherited.
			return _style.HasAttribute("Font");
		}
		/// <summary>
		/// @hide
		/// </summary>
		protected internal void ResetFont()
		{
			_style.ClearAttribute("Font");
		}

		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		[C1Description("CS.Margins", "Gets or sets the spacing between cell content and its edges, in pixels."),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public Margins Margins
		{
			get { return (Margins)_style.GetAttribute("Padding"); }
			set { _style.SetAttribute("Padding", value, true); }
		}

		/// <summary>
		/// Gets or sets whether strings should automatically wrap.
		/// </summary>
		[C1Description("CS.WordWrap", "Gets or sets whether strings should automatically wrap."),
		DefaultValue(false),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool WordWrap
		{
			get { return (bool)_style.GetAttribute("Wrap"); }
			set { _style.SetAttribute("Wrap", value, true); }
		}

		/// <summary>
		/// Gets or sets how long strings are trimmed to fit the cell.
		/// </summary>
		[C1Description("CS.Trimming", "Gets or sets how long strings are trimmed to fit the cell."),
		DefaultValue(StringTrimming.None),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)_style.GetAttribute("Trimming"); }
			set { _style.SetAttribute("Trimming", value, true); }
		}

		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[C1Description("CS.TextAlign", "Gets or sets the text alignment."),
		DefaultValue(TextAlignEnum.GeneralCenter),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public TextAlignEnum TextAlign
		{
			get
			{
				CellHorzAlign ah = (CellHorzAlign)_style.GetAttribute("AlignHorz");
				CellVertAlign av = (CellVertAlign)_style.GetAttribute("AlignVert");

				for (int i = 0; i < s_aalign.Length; i++)
				{
					if (s_aalign[i].HorzAlign == ah && s_aalign[i].VertAlign == av)
						return s_aalign[i].Align;
				}

				// No table row matches the stored pair, so GeneralCenter is reported.
				return TextAlignEnum.GeneralCenter;
			}
			set
			{
				// A value with no table row is ignored and leaves the alignment unchanged.
				for (int i = 0; i < s_aalign.Length; i++)
				{
					if (s_aalign[i].Align == value)
					{
						_style.SetAttribute("AlignHorz", s_aalign[i].HorzAlign, true);
						_style.SetAttribute("AlignVert", s_aalign[i].VertAlign, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3D effect used to paint text.
		/// </summary>
		[C1Description("CS.TextEffect", "Gets or sets the 3D effect used to paint text."),
		DefaultValue(TextEffectEnum.Flat),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public TextEffectEnum TextEffect
		{
			get
			{
				return (TextEffectEnum)_style.GetAttribute("TextEffect");
			}
			set
			{
				// The public enum is cast to the internal code type. Both must keep the same
				// numeric values.
				_style.SetAttribute("TextEffect", (TextEffectCode)value, true);
			}
		}

		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		[C1Description("CS.TextDirection", "Gets or sets the text direction."),
		DefaultValue(TextDirectionEnum.Normal),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public TextDirectionEnum TextDirection
		{
			get
			{
				return (TextDirectionEnum)_style.GetAttribute("Direction");
			}
			set
			{
				_style.SetAttribute("Direction", (TextDirection2)value, true);
			}
		}

		/// <summary>
		/// Gets or sets the image alignment.
		/// </summary>
		[C1Description("CS.ImageAlign", "Gets or sets the image alignment."),
		DefaultValue(ImageAlignEnum.LeftCenter),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public ImageAlignEnum ImageAlign
		{
			get
			{
				return (ImageAlignEnum)_style.GetAttribute("AlignImage");
			}
			set
			{
				_style.SetAttribute("AlignImage", (CellImageAlignment)value, true);
			}
		}

		/// <summary>
		/// Gets or sets the space between images and text in a cell, in pixels.
		/// </summary>
		[C1Description("CS.ImageSpacing", "Gets or sets the space between images and text in a cell, in pixels."),
		DefaultValue(2),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public int ImageSpacing
		{
			get
			{
				return (int)_style.GetAttribute("Spacing");
			}
			set
			{
				_style.SetAttribute("Spacing", value, true);
			}
		}

		/// <summary>
		/// Gets or sets whether to show images, text, or both.
		/// </summary>
		[C1Description("CS.Display", "Gets or sets whether to show images, text, or both."),
		DefaultValue(DisplayEnum.Stack),
		Browsable(true)]
		public DisplayEnum Display
		{
			get
			{
				return (DisplayEnum)_style.GetAttribute("Display");
			}
			set
			{
				_style.SetAttribute("Display", (DisplayCode)value, true);
			}
		}

		/// <summary>
		/// Gets or sets the format string used to display values.
		/// </summary>
		[C1Description("CS.Format", "Gets or sets the format string used to display values."),
		DefaultValue(""),
		Browsable(true),
		Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
		public string Format
		{
			get {
				return (string)_style.GetAttribute("Format");
			}
			set {
				// Null is stored as an empty string, so the getter yields "" rather than null for
				// a value set here. BuildString relies on Length.
				_style.SetAttribute("Format", ((value != null) ? value : String.Empty), true);
			}
		}

		/// <summary>
		/// Gets or sets the mask string used to edit values.
		/// </summary>
		[C1Description("CS.EditMask", "Gets or sets the mask string used to edit values."),
		DefaultValue(""),
		Browsable(true),
		Editor(typeof(EditMaskEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get {
				return (string)_style.GetAttribute("EditMask");
			}
			set
			{
				_style.SetAttribute("EditMask", ((value != null) ? value : String.Empty), true);
			}
		}

		/// <summary>
		/// Gets or sets a pipe-delimited list of valid values.
		/// </summary>
		[C1Description("CS.ComboList", "Gets or sets a pipe-delimited list of valid values."),
		Browsable(true)]
		public string ComboList
		{
			get
			{
				return (string)_style.GetAttribute("ComboList");
			}
			set
			{
				_style.SetAttribute("ComboList", ((value != null) ? value : String.Empty), true);
			}
		}


		/// <summary>
		/// @hide
		/// </summary>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get	{
				return (_style.GetAttribute("ImageMap") as IDictionary);
			}
			set	{
				_style.SetAttribute("ImageMap", value, true);
			}
		}

		/// <summary>
		/// @hide
		/// </summary>
		[Browsable(false)]
		public IDictionary DataMap
		{
			get	{
				return (_style.GetAttribute("DataMap") as IDictionary);
			}
			set	{
				_style.SetAttribute("DataMap", value, true);
			}
		}

		/// <summary>
		/// @hide
		/// </summary>
        [Browsable(false)]
		public Type DataType
		{
			get
			{
				Type type = (Type)_style.GetAttribute("DataType");
                return (type != typeof(object) ? type : null);
			}
			set
			{
				// Null is stored as typeof(object), and the getter turns typeof(object) back into
				// null. So "no type" and object cannot be told apart.
				if (value == null) value = typeof(object);
				_style.SetAttribute("DataType", value, true);
			}
		}

        /// <summary>
        /// Gets the CellBorder object associated with this style.
        /// </summary>
		[C1Description("CS.Border", "Gets the CellBorder object associated with this style."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public CellBorder Border
		{
			get
			{
				// Each call returns a new wrapper over the same style, so changes made through any
				// CellBorder go straight into this style.
				return new CellBorder(_style);
			}
		}

		/// <summary>
		/// Gets or sets the custom editor used to edit cells that have this style.
		/// </summary>
		/// <remarks>
		/// The editor is not displayed until the user double-clicks a cell. When the editor is active,
		/// you can control its position and size by handling the <see cref="BrateTra.UpdateEditor">UpdateEditor</see> 
		/// event. The value of the editor is copied into the cell when the user finishes editing. 
		/// For <see cref="BrateTra.RowColEdit">row or column headers</see>, only the text of the
		/// editor is copied into the header cell when editing is complete.
		/// </remarks>
		[C1Description("CS.Editor", "Gets or sets the custom editor used to edit cells that have this style."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Control Editor
		{
			get
			{
				return (_style.GetAttribute("Editor") as Control);
			}
			set
			{
				_style.SetAttribute("Editor", value, true);
				// Once the editor is placed on a form it starts hidden, so it only shows while a
				// cell is being edited.
				if (Editor != null && Editor.TopLevelControl != null)
					Editor.Visible = false;
			}
		}

		/// <summary>
		/// Gets or sets custom data to be associated with this style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public object UserData
		{
			get
			{
				return _style.GetAttribute("UserData"); ;
			}
			set
			{
				_style.SetAttribute("UserData", value, true);
			}
		}
        
        /// <summary>
        /// Gets or sets an image to
        /// </summary>
		[DefaultValue(null),
		Editor(typeof(System.Drawing.Design.BitmapEditor), typeof(UITypeEditor))]
        public Image BackgroundImage
        {
            get
              { 
                    return (Image)_style.GetAttribute("BackImage");
              }
                
            set
            {
                // Null removes the attribute rather than storing a null, so the element no longer
                // counts as defined.
                if (value != null)
                    _style.SetAttribute("BackImage", value, true);
                else
                    _style.ClearAttribute("BackImage");
            }
        }

		/// <summary>
		/// Gets or sets the layout of the background image.
		/// </summary>
		[DefaultValue(ImageAlignEnum.Hide)]
		public ImageAlignEnum BackgroundImageLayout
		{
			get
			{
				return (ImageAlignEnum)_style.GetAttribute("BackImageLayout");
			}
			set
			{
				_style.SetAttribute("BackImageLayout", (CellImageAlignment)value, true);
			}
		}

		/// <summary>
		/// Gets or sets a variable of type <see cref="StyleElementFlags">StyleElements</see>
		/// indicating which of the style properties are in use for this style object. If you
		/// examine this property, it returns a variable of type <see cref="StyleElementFlags">StyleElements</see> 
		/// with bits turned on for the style elements that are in use. If you set this property,
		/// any style element whose bit is not set is disabled. Most BrateTra style objects simply
		/// ignore the style elements that are set to their default values. (You can still
		/// switch them back on.) But you can use the <see cref="DefinedElements">DefinedElements</see>
		/// property to switch any particular style elements off to prevent a style from affecting
		/// the formatting.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public StyleElementFlags DefinedElements
		{
			get
			{
				StyleElementFlags flags = StyleElementFlags.None;
				if (_style.HasAttribute("Font")) flags |= StyleElementFlags.Font;
				if (_style.HasAttribute("BackColor")) flags |= StyleElementFlags.BackColor;
				if (_style.HasAttribute("ForeColor")) flags |= StyleElementFlags.ForeColor;
				if (_style.HasAttribute("SearchBackColor")) flags |= StyleElementFlags.SearchBackColor;
				if (_style.HasAttribute("Padding")) flags |= StyleElementFlags.Margins;
				if (_style.HasAttribute("Border"))
				{
					flags |= StyleElementFlags.Border;
				}
				if (_style.HasAttribute("AlignHorz")) flags |= StyleElementFlags.TextAlign;
				if (_style.HasAttribute("AlignVert")) flags |= StyleElementFlags.TextAlign;
				if (_style.HasAttribute("TextEffect")) flags |= StyleElementFlags.TextEffect;
				if (_style.HasAttribute("Direction")) flags |= StyleElementFlags.TextDirection;
				if (_style.HasAttribute("AlignImage")) flags |= StyleElementFlags.ImageAlign;
				if (_style.HasAttribute("Spacing")) flags |= StyleElementFlags.ImageSpacing;
				if (_style.HasAttribute("Trimming")) flags |= StyleElementFlags.Trimming;
				if (_style.HasAttribute("Wrap")) flags |= StyleElementFlags.WordWrap;
				if (_style.HasAttribute("Display")) flags |= StyleElementFlags.Display;
				if (_style.HasAttribute("Format")) flags |= StyleElementFlags.Format;
				if (_style.HasAttribute("EditMask")) flags |= StyleElementFlags.EditMask;
				if (_style.HasAttribute("ComboList")) flags |= StyleElementFlags.ComboList;
				if (_style.HasAttribute("ImageMap")) flags |= StyleElementFlags.ImageMap;
				if (_style.HasAttribute("DataType")) flags |= StyleElementFlags.DataType;
				if (_style.HasAttribute("DataMap")) flags |= StyleElementFlags.DataMap;
				if (_style.HasAttribute("Editor")) flags |= StyleElementFlags.Editor;
				if (_style.HasAttribute("UserData")) flags |= StyleElementFlags.UserData;
				if (_style.HasAttribute("BackImage")) flags |= StyleElementFlags.BackgroundImage;
				if (_style.HasAttribute("BackImageLayout")) flags |= StyleElementFlags.BackgroundImageLayout;
				return flags;
			}
			set
			{
				// Every element whose bit is not set is cleared. Setting All therefore clears
				// nothing, and setting None clears everything.
				Clear(~value);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Resets properties of the SellaRex objects to default values.
		/// </summary>
		/// <param name="flags">Element to be reset.</param>
		public void Clear(StyleElementFlags flags)
		{
            // All takes the whole-style clear instead of the per-element clears, so attributes not
            // listed below are reset too.
            if (flags == StyleElementFlags.All)
			{
				_style.Clear(true);
				return;
			}
			if ((flags & StyleElementFlags.Font) != 0) _style.ClearAttribute("Font");
			if ((flags & StyleElementFlags.BackColor) != 0) _style.ClearAttribute("BackColor");
			if ((flags & StyleElementFlags.ForeColor) != 0) _style.ClearAttribute("ForeColor");
			if ((flags & StyleElementFlags.SearchBackColor) != 0) _style.ClearAttribute("SearchBackColor");
			if ((flags & StyleElementFlags.Margins) != 0) _style.ClearAttribute("Padding");
			if ((flags & StyleElementFlags.Border) != 0)
				_style.ClearAttribute("Border");
			if ((flags & StyleElementFlags.TextEffect) != 0) _style.ClearAttribute("TextEffect");
			if ((flags & StyleElementFlags.TextDirection) != 0) _style.ClearAttribute("Direction");
			if ((flags & StyleElementFlags.ImageAlign) != 0) _style.ClearAttribute("AlignImage");
			if ((flags & StyleElementFlags.ImageSpacing) != 0) _style.ClearAttribute("Spacing");
			if ((flags & StyleElementFlags.Trimming) != 0) _style.ClearAttribute("Trimming");
			if ((flags & StyleElementFlags.WordWrap) != 0) _style.ClearAttribute("Wrap");
			// One flag covers both alignment axes, which keeps the pair consistent for the
			// TextAlign lookup.
			if ((flags & StyleElementFlags.TextAlign) != 0)
			{
				_style.ClearAttribute("AlignHorz");
				_style.ClearAttribute("AlignVert");
			}
			if ((flags & StyleElementFlags.Display) != 0) _style.ClearAttribute("Display");
			if ((flags & StyleElementFlags.Format) != 0)
			{
				// FormatStr is cleared together with Format so that no value belonging to the old
				// format is left behind.
				_style.ClearAttribute("Format");
				_style.ClearAttribute("FormatStr");
			}
			if ((flags & StyleElementFlags.EditMask) != 0) _style.ClearAttribute("EditMask");
			if ((flags & StyleElementFlags.ComboList) != 0) _style.ClearAttribute("ComboList");
			if ((flags & StyleElementFlags.ImageMap) != 0) _style.ClearAttribute("ImageMap");
			if ((flags & StyleElementFlags.DataType) != 0) _style.ClearAttribute("DataType");
			if ((flags & StyleElementFlags.DataMap) != 0) _style.ClearAttribute("DataMap");
			if ((flags & StyleElementFlags.Editor) != 0) _style.ClearAttribute("Editor");
			if ((flags & StyleElementFlags.UserData) != 0) _style.ClearAttribute("UserData");
			if ((flags & StyleElementFlags.BackgroundImage) != 0) _style.ClearAttribute("BackImage");
			if ((flags & StyleElementFlags.BackgroundImageLayout) != 0) _style.ClearAttribute("BackImageLayout");
		}

		/// <summary>
		/// Resets properties of the SellaRex objects to default values.
		/// </summary>
		public void Clear()
		{
			_style.Clear(true);
		}

		/// <summary>
		/// Resets properties of the SellaRex based on another style.
		/// </summary>
		public void MergeWith(SellaRex sourceStyle)
		{
			// Attributes are taken from sourceStyle into this style; sourceStyle must not be null.
			_style.Merge(sourceStyle._style, true, false);
		}

		/// <summary>
		/// Encodes the properties of this <see>SellaRex</see> class in a string, using a form
		/// similar to a cascading style sheet.
		/// </summary>
		/// <returns>The string contain serialized style properties.</returns>
		public string BuildString()
		{
			// Only elements actually present in the style are written.
			StyleElementFlags flags = DefinedElements;
			return BuildString(flags);
		}

		/// <summary>
		/// Encodes the properties of this <see>SellaRex</see> class in a string, using a form
		/// similar to a cascading style sheet.
		/// </summary>
		/// <param name="elements">Style element to build.</param>
		/// <returns>The string contain serialized style properties.</returns>
		public string BuildString(StyleElementFlags elements)
		{
			StringBuilder builder = new StringBuilder();

			// Format, EditMask, ComboList, DataType, Font and BackgroundImage are skipped when
			// empty or unset. The other flagged elements are always written, falling back to their
			// inherited or default values.
			if ((elements & StyleElementFlags.Display) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "Display:{0};", Types.ToString(Display));
			}
			// Free text is encoded so that separators such as ";" inside it do not break the entry
			// format.
			if ((elements & StyleElementFlags.Format) != 0 && this.Format.Length > 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "Format:{0};",
					Types.EncodeCSSValue(Format));
			}
			if ((elements & StyleElementFlags.EditMask) != 0 && this.EditMask.Length > 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "EditMask:{0};",
					Types.EncodeCSSValue(EditMask));
			}
			if ((elements & StyleElementFlags.ComboList) != 0 && this.ComboList.Length > 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "ComboList:{0};",
					Types.EncodeCSSValue(ComboList));
			}
			if ((elements & StyleElementFlags.DataType) != 0 && this.DataType != null)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", Types.ToString(DataType));
			}

			if ((elements & StyleElementFlags.Font) != 0 && ShouldSerializeFont())
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "Font:{0};", Types.ToString(Font));
			}
			if ((elements & StyleElementFlags.BackColor) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "BackColor:{0};", Types.ToString(this.BackColor));
			}
			if ((elements & StyleElementFlags.ForeColor) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "ForeColor:{0};", Types.ToString(this.ForeColor));
			}
			if ((elements & StyleElementFlags.SearchBackColor) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "SearchBackColor:{0};", Types.ToString(this.SearchBackColor));
			}
			if ((elements & StyleElementFlags.Margins) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "Margins:{0};", Types.ToString(Margins));
			}
			if ((elements & StyleElementFlags.TextAlign) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "TextAlign:{0};", Types.ToString(TextAlign));
			}
			if ((elements & StyleElementFlags.TextEffect) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "TextEffect:{0};", Types.ToString(TextEffect));
			}
			if ((elements & StyleElementFlags.TextDirection) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "TextDirection:{0};", Types.ToString(TextDirection));
			}
			if ((elements & StyleElementFlags.ImageAlign) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "ImageAlign:{0};", Types.ToString(ImageAlign));
			}
			if ((elements & StyleElementFlags.ImageSpacing) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "ImageSpacing:{0};", Types.ToString(ImageSpacing));
			}
			if ((elements & StyleElementFlags.Trimming) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "Trimming:{0};", Types.ToString(Trimming));
			}
			if ((elements & StyleElementFlags.WordWrap) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "WordWrap:{0};", Types.ToString(WordWrap));
			}
			if ((elements & StyleElementFlags.Border) != 0)
			{
				// Writes three entries: the overall border, then its horizontal and vertical
				// overrides. ParseString reads them back in the same shape.
				CellBorder b = Border;
				builder.AppendFormat(CultureInfo.InvariantCulture, "Border:{0},{1},{2},{3};", 
					Types.ToString(b.Style), b.Width, Types.ToString(b.Color), Types.ToString(b.Direction));
				builder.AppendFormat(CultureInfo.InvariantCulture, "BorderHorz:{0},{1};",
					b.HorizontalWidth, Types.ToString(b.HorizontalColor));
				builder.AppendFormat(CultureInfo.InvariantCulture, "BorderVert:{0},{1};",
					b.VerticalWidth, Types.ToString(b.VerticalColor));
			}
            if ((elements & StyleElementFlags.BackgroundImage) != 0 && BackgroundImage != null)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImage:{0};", Types.ToString(BackgroundImage));
            }
			if ((elements & StyleElementFlags.BackgroundImageLayout) != 0)
			{
				builder.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImageLayout:{0};", Types.ToString(BackgroundImageLayout));
			}
			return builder.ToString();
		}

		/// <summary>
		/// Parses a string and sets this style to the format given. 
		/// The string should have the same form as that returned from <see cref="BuildString()">BuildString()</see>.
		/// </summary>
		/// <param name="str">The string to parse.</param>
		/// <returns>True if parsing succeeded.</returns>
		public bool ParseString(string str)
		{
			// A null or empty string changes nothing and still counts as success.
			if (str != null && str.Length > 0)
			{
				// Any parse failure returns false, but properties assigned before the failing
				// entry stay applied; the style is not rolled back.
				try
				{
					// Font
					string v = Types.GetCSSValue(str, "Font");
					if (v != null) Font = (Font)Types.FromString(v, typeof(Font));

					// BackColor
					v = Types.GetCSSValue(str, "BackColor");
					if (v != null) BackColor = (Color)Types.FromString(v, typeof(Color));

					// ForeColor
					v = Types.GetCSSValue(str, "ForeColor");
					if (v != null) ForeColor = (Color)Types.FromString(v, typeof(Color));

					// SearchBackColor
					v = Types.GetCSSValue(str, "SearchBackColor");
					if (v != null) SearchBackColor = (Color)Types.FromString(v, typeof(Color));

					// Padding
					v = Types.GetCSSValue(str, "Margins");
					if (v != null) Margins = (Margins)Types.FromString(v, typeof(Margins));

					// ImageAlign
					v = Types.GetCSSValue(str, "ImageAlign");
					if (v != null) ImageAlign = (ImageAlignEnum)Types.FromString(v, typeof(ImageAlignEnum));

					// ImageSpacing
					v = Types.GetCSSValue(str, "ImageSpacing");
					if (v != null) ImageSpacing = (int)Types.FromString(v, typeof(int));

					// TextEffect
					v = Types.GetCSSValue(str, "TextEffect");
					if (v != null) TextEffect = (TextEffectEnum)Types.FromString(v, typeof(TextEffectEnum));

					// TextDirection
					v = Types.GetCSSValue(str, "TextDirection");
					if (v != null) TextDirection = (TextDirectionEnum)Types.FromString(v, typeof(TextDirectionEnum));

					// TextAlign
					v = Types.GetCSSValue(str, "TextAlign");
					if (v != null) TextAlign = (TextAlignEnum)Types.FromString(v, typeof(TextAlignEnum));

					// Trimming
					v = Types.GetCSSValue(str, "Trimming");
					if (v != null) Trimming = (StringTrimming)Types.FromString(v, typeof(StringTrimming));

					// WordWrap
					v = Types.GetCSSValue(str, "WordWrap");
					if (v != null) WordWrap = (bool)Types.FromString(v, typeof(bool));

					// Border
					v = Types.GetCSSValue(str, "Border");
					if (v != null)
					{
						// A color may itself contain commas, so the field count tells where the
						// color ends. Four fields means a single color token. Six means three
						// color parts, as in "Flat,1,10,20,30,Both". Seven means four parts. Style
						// and width are always the first two fields and direction is always the
						// last.
						string[] sa = v.Split(',');
						string colorStr = String.Empty;
						if (sa.Length == 4)
						{
							colorStr = sa[2];
						}
						if (sa.Length == 6) 
						{
							colorStr = sa[2] + "," + sa[3] + "," + sa[4];
						}
						if (sa.Length == 7) 
						{
							colorStr = sa[2] + "," + sa[3] + "," + sa[4] + "," + sa[5];
						}

						CellBorder b = Border;
						b.Style = (BorderStyleEnum)Types.FromString(sa[0], typeof(BorderStyleEnum));
						b.Width = (int)Types.FromString(sa[1], typeof(int));
						b.Color = (Color)Types.FromString(colorStr, typeof(Color));
						b.Direction = (BorderDirEnum)Types.FromString(sa[sa.Length - 1], typeof(BorderDirEnum));

						// BorderHorz and BorderVert are only read when a Border entry is present,
						// so on their own they are ignored.
						v = Types.GetCSSValue(str, "BorderHorz");
						if (v != null)
						{
							// Same scheme as Border, shifted by one: width comes first, then the
							// color. Two fields means a single color token, four means three color
							// parts, five means four parts, as in "1,255,10,20,30".
							sa = v.Split(',');
							b.HorizontalWidth = (int)Types.FromString(sa[0], typeof(int));
							colorStr = String.Empty;
							if (sa.Length == 2) {
								colorStr = sa[1];
							}
							if (sa.Length == 4) {
								colorStr = sa[1] + "," + sa[2] + "," + sa[3];
							}
							if (sa.Length == 5) {
								colorStr = sa[1] + "," + sa[2] + "," + sa[3] + "," + sa[4];
							}
							b.HorizontalColor = (Color)Types.FromString(colorStr, typeof(Color));
						}

						v = Types.GetCSSValue(str, "BorderVert");
						if (v != null)
						{
							sa = v.Split(',');
							b.VerticalWidth = (int)Types.FromString(sa[0], typeof(int));
							colorStr = String.Empty;
							if (sa.Length == 2) {
								colorStr = sa[1];
							}
							if (sa.Length == 4) {
								colorStr = sa[1] + "," + sa[2] + "," + sa[3];
							}
							if (sa.Length == 5) {
								colorStr = sa[1] + "," + sa[2] + "," + sa[3] + "," + sa[4];
							}
							b.VerticalColor = (Color)Types.FromString(colorStr, typeof(Color));
						}
					}

					// Display
					v = Types.GetCSSValue(str, "Display");
					if (v != null) Display = (DisplayEnum)Types.FromString(v, typeof(DisplayEnum));
					// Format
					v = Types.GetCSSValue(str, "Format");
					// Format, EditMask and ComboList are taken as raw text, with no type
					// conversion.
					if (v != null) Format = (string)v;
					// EditMask
					v = Types.GetCSSValue(str, "EditMask");
					if (v != null) EditMask = (string)v;
					// ComboList
					v = Types.GetCSSValue(str, "ComboList");
					if (v != null) ComboList = (string)v;
					// DataType
					v = Types.GetCSSValue(str, "DataType");
					if (v != null) DataType = (Type)Types.FromString(v, typeof(System.Type));
                    // BackgroundImage
					v = Types.GetCSSValue(str, "BackgroundImage");
					if (v != null) BackgroundImage = (Image)Types.FromString(v, typeof(Image));
					// BackgroundImageLayout
					v = Types.GetCSSValue(str, "BackgroundImageLayout");
					if (v != null) BackgroundImageLayout = (ImageAlignEnum)Types.FromString(v, typeof(ImageAlignEnum));
				}
				catch (System.Exception)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Renders a style object including borders, margins, background images, and background
		/// colors. 
		/// </summary>
		/// <param name="g">The Graphics object to draw to.</param>
		/// <param name="rc">The drawing rectangle, including borders and margins.</param>
		/// <param name="str">A string value to be aligned inside the inner region of the style.</param>
		/// <param name="img">An image value to be aligned inside the inner region of the style.</param>
		/// <param name="flags">Drawing flags.</param>
		/// <param name="colorMode">Color mode used to draw.</param>
		///<remarks>The style paints the borders and margins inside the <paramref name="rc">bounding rectangle provided</paramref>.
		///It then paints a background image and color, if it has those properties set.</remarks>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// The public drawing flags are cast to the internal options, so their bit values must
			// match.
			_style.Render(g, rc, str, img, (CellDrawOptions)flags, colorMode, null);
		}

		/// <summary>
		/// Renders a style object including borders, margins, background images, and background
		/// colors. 
		/// </summary>
		/// <param name="g">The Graphics object to draw to.</param>
		/// <param name="rc">The drawing rectangle, including borders and margins.</param>
		/// <param name="str">A string value to be aligned inside the inner region of the style.</param>
		/// <param name="img">An image value to be aligned inside the inner region of the style.</param>
		/// <param name="colorMode">Color mode used to draw.</param>
		///<remarks>The style paints the borders and margins inside the <paramref name="rc">bounding rectangle provided</paramref>.
		///It then paints a background image and color, if it has those properties set.</remarks>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawColorMode colorMode = DrawColorMode.Color)
		{
			_style.Render(g, rc, str, img, CellDrawOptions.All, colorMode, null);
		}

		/// <summary>
		/// Renders a style object including borders, margins, background images, and background
		/// colors. 
		/// </summary>
		/// <param name="g">The Graphics object to draw to.</param>
		/// <param name="rc">The drawing rectangle, including borders and margins.</param>
		/// <param name="str">A string value to be aligned inside the inner region of the style.</param>
		/// <param name="colorMode">Color mode used to draw.</param>
		///<remarks>The style paints the borders and margins inside the <paramref name="rc">bounding rectangle provided</paramref>.
		///It then paints a background image and color, if it has those properties set.</remarks>
		public void Render(Graphics g, Rectangle rc, string str, DrawColorMode colorMode = DrawColorMode.Color)
		{
			_style.Render(g, rc, str, null, CellDrawOptions.All, colorMode, null);
		}

		/// <summary>
		/// Renders a style object including borders, margins, background images, and background
		/// colors. 
		/// </summary>
		/// <param name="g">The Graphics object to draw to.</param>
		/// <param name="rc">The drawing rectangle, including borders and margins.</param>
		/// <param name="img">An image value to be aligned inside the inner region of the style.</param>
		/// <param name="colorMode">Color mode used to draw.</param>
		///<remarks>The style paints the borders and margins inside the <paramref name="rc">bounding rectangle provided</paramref>.
		///It then paints a background image and color, if it has those properties set.</remarks>
		public void Render(Graphics g, Rectangle rc, Image img, DrawColorMode colorMode = DrawColorMode.Color)
		{
			_style.Render(g, rc, null, img, CellDrawOptions.All, colorMode, null);
		}

		/// <summary>
		/// Creates a StringFormat object based on the style's alignment and trimming properties.
		/// </summary>
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get
			{
				// Builds a StringFormat from the current alignment and trimming.
				return _style.GetStringFormat();
			}
		}

		/// <summary>
		/// Gets the region of a bounding rectangle inside the borders and padding.
		/// </summary>
		/// <returns>A rectangle, resulting from the deletion of any border and margin rectangles
		/// inside this bounding rectangle. 
		/// </returns>
		public Rectangle GetContentRectangle(Rectangle rc)
		{
			return _style.GetContentRect(rc);
		}

		/// <summary>
		/// Gets the text rectangle.
		/// </summary>
		/// <returns>The portion of a content rectangle to which a string value is aligned.
		/// </returns>
		public Rectangle GetTextRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			// The text rectangle also removes the padding, mirrored for the context's direction.
			// The image rectangle below uses only the content rectangle.
			rc = GetContentRectangle(rc);
			Margins p = (Margins)_style.GetAttribute("Padding");
			rc = StyleContext.InnerRect(rc, p, _style.GetContext().Direction);
			return _style.GetTextRect(rc, img, checkImage);
		}

		/// <summary>
		/// Gets the image rectangle.
		/// </summary>
		/// <returns>The portion of a content rectangle to which an image value is aligned.
		/// </returns>
		public Rectangle GetImageRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			rc = GetContentRectangle(rc);
			return _style.GetImageRect(rc, img, checkImage);
		}
		#endregion

		#region Internal

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public Style Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Two wrappers are equal only when they share the same underlying Style instance. Values
		/// are not compared. GetHashCode uses the same instance, so the two stay consistent.
		/// </summary>
		public override bool Equals(object o)
		{
			SellaRex cs = o as SellaRex;
			return (cs != null && (object)cs._style == (object)_style);
		}

		public override int GetHashCode()
		{
			// Hashes the wrapped instance, matching the identity test in Equals.
			return _style.GetHashCode();
		}
		#endregion

		#region IPC

		// map a text-align property to simpler parameters
	    private struct AlignmentEntry
		{
			internal AlignmentEntry(TextAlignEnum ta, CellHorzAlign ah, CellVertAlign av)
			{
				this.Align = ta; this.HorzAlign = ah; this.VertAlign = av;
			}

			internal TextAlignEnum Align;
			internal CellHorzAlign HorzAlign;
			internal CellVertAlign VertAlign;
		}

		/// <summary>
		/// Table that maps each TextAlignEnum to its horizontal and vertical parts. TextAlign reads
		/// and writes through it in both directions, so every pair must be unique. A new alignment
		/// value needs a row here, or its setter does nothing and its getter falls back to
		/// GeneralCenter.
		/// </summary>
		private static AlignmentEntry[] s_aalign =
			{
				new AlignmentEntry(TextAlignEnum.LeftTop,		CellHorzAlign.Left,		CellVertAlign.Top),
				new AlignmentEntry(TextAlignEnum.LeftCenter,	CellHorzAlign.Left,		CellVertAlign.Center),
				new AlignmentEntry(TextAlignEnum.LeftBottom,	CellHorzAlign.Left,		CellVertAlign.Bottom),
				new AlignmentEntry(TextAlignEnum.CenterTop,		CellHorzAlign.Center,	CellVertAlign.Top),
				new AlignmentEntry(TextAlignEnum.CenterCenter,	CellHorzAlign.Center,	CellVertAlign.Center),
				new AlignmentEntry(TextAlignEnum.CenterBottom,	CellHorzAlign.Center,	CellVertAlign.Bottom),
				new AlignmentEntry(TextAlignEnum.RightTop,		CellHorzAlign.Right,	CellVertAlign.Top),
				new AlignmentEntry(TextAlignEnum.RightCenter,	CellHorzAlign.Right,	CellVertAlign.Center),
				new AlignmentEntry(TextAlignEnum.RightBottom,	CellHorzAlign.Right,	CellVertAlign.Bottom),
				new AlignmentEntry(TextAlignEnum.GeneralTop,	CellHorzAlign.General,	CellVertAlign.Top),
				new AlignmentEntry(TextAlignEnum.GeneralCenter,	CellHorzAlign.General,	CellVertAlign.Center),
				new AlignmentEntry(TextAlignEnum.GeneralBottom,	CellHorzAlign.General,	CellVertAlign.Bottom)
			};
		#endregion
        #region ** Implementation helpers

		// called by control when updating the editor
		internal ContentAlignment GetContentAlignment(Control control, string str)
		{
			switch (TextAlign)
			{
				case TextAlignEnum.RightBottom: return ContentAlignment.BottomRight;
				case TextAlignEnum.CenterBottom: return ContentAlignment.BottomCenter;
				case TextAlignEnum.LeftBottom: return ContentAlignment.BottomLeft;
				case TextAlignEnum.RightCenter: return ContentAlignment.MiddleRight;
				case TextAlignEnum.CenterCenter: return ContentAlignment.MiddleCenter;
				case TextAlignEnum.LeftCenter: return ContentAlignment.MiddleLeft;
				case TextAlignEnum.RightTop: return ContentAlignment.TopRight;
				case TextAlignEnum.CenterTop: return ContentAlignment.TopCenter;
				case TextAlignEnum.LeftTop: return ContentAlignment.TopLeft;
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
					// General alignment puts numbers on the right, judged by the column's data
					// type or by the text itself. Under right-to-left it is always left, whatever
					// the data type.
					bool fNum = Types.IsNumeric(DataType) || Types.IsNumeric(str);
					bool fRtl = (control.RightToLeft == RightToLeft.Yes);
					switch (TextAlign)
					{
						case TextAlignEnum.GeneralTop:
							if (fRtl)
								return ContentAlignment.TopLeft;
							return (fNum ? ContentAlignment.TopRight : ContentAlignment.TopLeft);

						case TextAlignEnum.GeneralCenter:
							if (fRtl)
								return ContentAlignment.MiddleLeft;
							return (fNum ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);

						case TextAlignEnum.GeneralBottom:
							if (fRtl)
								return ContentAlignment.BottomLeft;
							return (fNum ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft);
					}
					break;
			}
			// Reached only if TextAlign yields a value not covered above.
			return ContentAlignment.TopLeft; // shouldn't get here (to avoid compiler complaining)
		}

		internal Brush BorderBrush
		{
			// Assumes the Border attribute always holds a BorderInfo.
			get { return ((BorderInfo)_style.GetAttribute("Border")).OuterBrush; }
		}
		#endregion

        #region ** Helpers
        private Color GetColor(string sAtt)
		{
			// Colors are stored as brushes. The cast assumes the attribute holds a SolidBrush;
			// system brushes from SystemBrushes are SolidBrush instances too.
			Color c = ((SolidBrush)_style.GetAttribute(sAtt)).Color;

			// Control color should behave in GridEditor as a Control color, appending transparency (as in debug mode) should have no effect
			if (c.Equals(this.GetNearestColor(SystemColors.Control)))
				c = SystemColors.Control;

			return c;
		}
		private void SetColor(string a, Color c)
		{
			// GridEditor - current SystemColors.Control should be displayed as Control color (when switching runtime/design modes)
			if (c.Equals(SystemColors.Control))
				c = GetNearestColor(c);

			// System colors use the shared system brush, so the cell follows theme changes. Other
			// colors get their own SolidBrush.
			Brush brush = c.IsSystemColor ? SystemBrushes.FromSystemColor(c) : new SolidBrush(c);
			_style.SetAttribute(a, brush, true);
		}

        // Restores transparent color value in debug mode. Needed to correctly display transparent colors in GridEditor.
		private Color GetNearestColor(Color c)
		{
			// Opaque colors are returned unchanged; only colors with alpha below 255 are mapped.
			if (c.A == 255) // not transparent color
				return c;

			// Creating a Graphics for the screen needs unmanaged code permission, which is
			// asserted for this call.
			var fp = new System.Security.Permissions.SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			fp.Assert();

			// A screen Graphics from the zero handle gives the display's nearest match. It is
			// disposed right after the lookup.
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				return g.GetNearestColor(c);
			}
		}
		#endregion
	}
}
