using System;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Globalization;
using System.Text;

using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util.Snap;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Enum;
using C1.Win.BrateTra.Util.Tag;

namespace C1.Win.BrateTra
{
	#region SellaRex
	/// <summary>
	/// Represents a visual style used when painting grid cells.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[RefreshProperties(RefreshProperties.Repaint)]
	[Editor(typeof(Design.StyleUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class SellaRex
    {
    	internal C1.Win.BrateTra.Util.Styles.Style _style;

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public SellaRex(C1.Win.BrateTra.Util.Styles.Style style)
		{
			_style = style;
		}

		internal bool DrawBackImage
		{
			get { return _style.DrawBackImage; }
			set { _style.DrawBackImage = value; }
		}

		#region object model
		
		/// <summary>
		/// Clones this SellaRex.
		/// </summary>
		/// <returns><see cref="SellaRex"/> object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SellaRex Clone()
		{
			// The wrapper is new and the style is deep-cloned, so changes to the copy do not reach
			// this style.
			return new SellaRex(_style.DeepClone(true));
		}

		/// <summary>
		/// Gets or sets the style name.
		/// </summary>
		/// <remarks>
		/// If you set the name to an empty string or null, the style is 
		/// removed from the style collection.
		/// </remarks>
		[
		C1Description("CS.Name", "Gets or sets the style name.")
		]
		[
		Browsable(false)
		]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			get
			{
				string name = _style.GetName();
				// Names that start with "{" are treated as unnamed and read back as null, the same
				// as an empty name.
				return (string.IsNullOrEmpty(name) || name.StartsWith("{"))? null : name;
			}
			set 
			{
				// The new name is rejected if it is invalid or already used; either case throws
				// the same exception.
				if (!SellaRexCollection.NameIsValid(value) || !_style.SetName(value))
					throw new ArgumentException(RuntimeStrings.Errors.InvalidOrDuplicateStyleName);
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1Description("CS.BackColor", "Gets or sets the background color.")]
		[DefaultValue(typeof(Color), "Window")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor
		{
			get { return GetColor("BackColor"); }
			set { SetColor("BackColor", value); }
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		[C1Description("CS.ForeColor", "Gets or sets the foreground color.")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ForeColor
		{
			get { return GetColor("ForeColor"); }
			set { SetColor("ForeColor", value); }
		}

		/// <summary>
		/// Gets or sets the background color of found text.
		/// </summary>
		[C1Description("CS.SearchBackColor", "Gets or sets the background color of found text.")]
		[DefaultValue(typeof(Color), "Yellow")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color SearchBackColor
		{
			get { return GetColor("SearchBackColor"); }
			set { SetColor("SearchBackColor", value); }
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		[C1Description("CS.Font", "Gets or sets the font.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Font Font
		{
			get { return (Font)_style.GetAttribute("Font"); }
			set { _style.SetAttribute("Font", value, true); }
		}

		/// <summary>
		/// Returns true if the object should be serialized at design time.
		/// </summary>
		/// <remarks>
		/// This method is intended to be used by TypeDescriptors only.
		/// </remarks>
		protected internal bool ShouldSerializeFont()
		{
			return _style.HasAttribute("Font");
		}

		/// <summary>
		/// Resets the object to its default value.
		/// </summary>
		/// <remarks>
		/// This method is intended to be used by TypeDescriptors only.
		/// </remarks>
		protected internal void ResetFont()
		{
			_style.RemoveAttribute("Font");
		}

		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		[C1Description("CS.Margins", "Gets or sets the spacing between cell content and its edges, in pixels.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Margins Margins
		{
			get { return (Margins)_style.GetAttribute("Padding"); }
			set { _style.SetAttribute("Padding", value, true); }
		}

		/// <summary>
		/// Gets or sets whether strings should automatically wrap.
		/// </summary>
		[C1Description("CS.WordWrap", "Gets or sets whether strings should automatically wrap.")]
		[DefaultValue(false)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool WordWrap
		{
			get { return (bool)_style.GetAttribute("Wrap"); }
			set { _style.SetAttribute("Wrap", value, true); }
		}

		/// <summary>
		/// Gets or sets how long strings are trimmed to fit the cell.
		/// </summary>
		[C1Description("CS.Trimming", "Gets or sets how long strings are trimmed to fit the cell.")]
		[DefaultValue(StringTrimming.None)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)_style.GetAttribute("Trimming"); }
			set { _style.SetAttribute("Trimming", value, true); }
		}

		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[C1Description("CS.TextAlign", "Gets or sets the text alignment.")]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextAlignEnum TextAlign
		{
			// Alignment is stored as two attributes, horizontal and vertical. A pair that has no
			// entry in _taMap falls back to GeneralCenter.
			get 
			{ 
				C1.Win.BrateTra.Util.Styles.AlignHorzEnum ah = (C1.Win.BrateTra.Util.Styles.AlignHorzEnum)_style.GetAttribute("AlignHorz");
				C1.Win.BrateTra.Util.Styles.AlignVertEnum av = (C1.Win.BrateTra.Util.Styles.AlignVertEnum)_style.GetAttribute("AlignVert");
				for (int i = 0; i < _taMap.Length; i++)
				{
					if (_taMap[i]._ah == ah && _taMap[i]._av == av) return _taMap[i]._ta;
				}
				return TextAlignEnum.GeneralCenter;
			}
			set
			{
				// A value with no entry in _taMap is ignored silently, and both attributes are
				// left unchanged.
				for (int i = 0; i < _taMap.Length; i++)
				{
					if (_taMap[i]._ta == value)
					{
						_style.SetAttribute("AlignHorz", _taMap[i]._ah, true);
						_style.SetAttribute("AlignVert", _taMap[i]._av, true);
						return;
					}
				}
			}
		}

		struct TextAlignMap
		{
			internal TextAlignEnum _ta; 
			internal C1.Win.BrateTra.Util.Styles.AlignHorzEnum _ah; 
			internal C1.Win.BrateTra.Util.Styles.AlignVertEnum _av;
			internal TextAlignMap(TextAlignEnum ta, C1.Win.BrateTra.Util.Styles.AlignHorzEnum ah, C1.Win.BrateTra.Util.Styles.AlignVertEnum av)
			{
				_ta = ta;
				_ah = ah;
				_av = av;
			}
		}
		/// <summary>
		/// This is a one-to-one table between TextAlignEnum values and horizontal/vertical pairs.
		/// Both the getter and the setter of TextAlign scan it, so every enum value needs exactly
		/// one row.
		/// </summary>
		static TextAlignMap[] _taMap = new TextAlignMap[]{
			new TextAlignMap(TextAlignEnum.LeftTop,			C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Near,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Top),
			new TextAlignMap(TextAlignEnum.LeftCenter,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Near,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Center),
			new TextAlignMap(TextAlignEnum.LeftBottom,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Near,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Bottom),
			new TextAlignMap(TextAlignEnum.CenterTop,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Center,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Top),
			new TextAlignMap(TextAlignEnum.CenterCenter,	C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Center,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Center),
			new TextAlignMap(TextAlignEnum.CenterBottom,	C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Center,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Bottom),
			new TextAlignMap(TextAlignEnum.RightTop,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Far,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Top),
			new TextAlignMap(TextAlignEnum.RightCenter,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Far,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Center),
			new TextAlignMap(TextAlignEnum.RightBottom,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.Far,		C1.Win.BrateTra.Util.Styles.AlignVertEnum.Bottom),
			new TextAlignMap(TextAlignEnum.GeneralTop,		C1.Win.BrateTra.Util.Styles.AlignHorzEnum.General,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Top),
			new TextAlignMap(TextAlignEnum.GeneralCenter,	C1.Win.BrateTra.Util.Styles.AlignHorzEnum.General,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Center),
			new TextAlignMap(TextAlignEnum.GeneralBottom,	C1.Win.BrateTra.Util.Styles.AlignHorzEnum.General,	C1.Win.BrateTra.Util.Styles.AlignVertEnum.Bottom),
			};
	
		/// <summary>
		/// Gets or sets the 3D effect used to paint text.
		/// </summary>
		[C1Description("CS.TextEffect", "Gets or sets the 3D effect used to paint text.")]
		[DefaultValue(TextEffectEnum.Flat)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextEffectEnum TextEffect
		{
			get { return (TextEffectEnum)_style.GetAttribute("TextEffect"); }
			set { _style.SetAttribute("TextEffect", (C1.Win.BrateTra.Util.Styles.TextEffectEnum)value, true); }
		}

		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		[C1Description("CS.TextDirection", "Gets or sets the text direction.")]
		[DefaultValue(TextDirectionEnum.Normal)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextDirectionEnum TextDirection
		{
			get { return (TextDirectionEnum)_style.GetAttribute("Direction"); }
			set { _style.SetAttribute("Direction", (C1.Win.BrateTra.Util.Styles.TextDirEnum)value, true); }
		}

		/// <summary>
		/// Gets or sets the image alignment.
		/// </summary>
		[C1Description("CS.ImageAlign", "Gets or sets the image alignment.")]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ImageAlignEnum ImageAlign
		{
			get { return (ImageAlignEnum)_style.GetAttribute("AlignImage"); }
			set { _style.SetAttribute("AlignImage", (C1.Win.BrateTra.Util.Styles.AlignImageEnum)value, true); }
		}

		/// <summary>
		/// Gets or sets the space between images and text in a cell, in pixels.
		/// </summary>
		[C1Description("CS.ImageSpacing", "Gets or sets the space between images and text in a cell, in pixels.")]
		[DefaultValue(2)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ImageSpacing
		{
			get { return (int)_style.GetAttribute("Spacing"); }
			set { _style.SetAttribute("Spacing", value, true); }
		}

		/// <summary>
		/// Gets or sets whether to show images, text, or both.
		/// </summary>
		[C1Description("CS.Display", "Gets or sets whether to show images, text, or both.")]
		[DefaultValue(DisplayEnum.Stack)]
		[Browsable(true)]
		public DisplayEnum Display
		{
			get { return (DisplayEnum)_style.GetAttribute("Display"); }
			set { _style.SetAttribute("Display", (C1.Win.BrateTra.Util.Styles.DisplayEnum)value, true); }
		}

		/// <summary>
		/// Gets or sets the format string used to display values.
		/// </summary>
		[C1Description("CS.Format", "Gets or sets the format string used to display values.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Format
		{
			get { return (string)_style.GetAttribute("Format"); }
			set { _style.SetAttribute("Format", (value != null? value: string.Empty), true); }
		}

		/// <summary>
		/// Gets or sets the mask string used to edit values.
		/// </summary>
		[C1Description("CS.EditMask", "Gets or sets the mask string used to edit values.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Editor(typeof(Design.InputMaskEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string EditMask
		{
			get { return (string)_style.GetAttribute("EditMask"); }
			set { _style.SetAttribute("EditMask", (value != null ? value : string.Empty), true); }
		}

		/// <summary>
		/// Gets or sets a pipe-delimited list of valid values.
		/// </summary>
		[C1Description("CS.ComboList", "Gets or sets a pipe-delimited list of valid values.")]
		[Browsable(true)]
		public string ComboList
		{
			get { return (string)_style.GetAttribute("ComboList"); }
			set { _style.SetAttribute("ComboList", (value != null ? value : string.Empty), true); }
		}

		/// <summary>
		/// Gets or sets the image map.
		/// </summary>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get { return _style.GetAttribute("ImageMap") as IDictionary; }
			set { _style.SetAttribute("ImageMap", value, true); }
		}

        /// <summary>
        /// Gets or sets the data map.
        /// </summary>
        [Browsable(false)]
        public IDictionary DataMap
        {
            get { return _style.GetAttribute("DataMap") as IDictionary; }
            set { _style.SetAttribute("DataMap", value, true); }
        }

		/// <summary>
		/// Gets or sets the type of cell. 
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get 
			{
				Type type = (Type)_style.GetAttribute("DataType");
				// typeof(object) is the stored form of "no type": the getter reports it as null
				// and the setter stores null as typeof(object).
				return (type != typeof(object))? type : null;
			}
			set 
			{
				if (value == null)
					value = typeof(object);
				_style.SetAttribute("DataType", value, true); 
			}
		}

		/// <summary>
		/// Gets the CellBorder object associated with this style.
		/// </summary>
		/// <remarks>
		/// Get the <see cref="CellBorder"/> object describing the border that should be
		/// drawn around cells that have this style, and use its properties to create
		/// rich cell borders.
		/// </remarks>
		[C1Description("CS.Border", "Gets the CellBorder object associated with this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public CellBorder Border
		{
			// Each call returns a new CellBorder wrapping the same underlying style. Changes made
			// through it therefore go straight to this style.
			get { return new CellBorder(_style); }
		}

		/// <summary>
		/// Gets or sets the custom editor used to edit cells that have this style.
		/// </summary>
		/// <remarks>
		/// To create customized editors, create a user control and assign it to the cell 
		/// style editor property. BrateTra will automatically host the control, position
		/// it in the proper location, and make it visible when the user edits any cells
		/// with this style.
		/// </remarks>
		[C1Description("CS.Editor", "Gets or sets the custom editor used to edit cells that have this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control Editor
		{
			get { return _style.GetAttribute("Editor") as Control; }
			set 
			{ 
				_style.SetAttribute("Editor", value, true); 
				// An editor that already sits inside a form is hidden right away, so it stays
				// invisible until the grid shows it for editing.
				if (Editor != null && Editor.TopLevelControl != null)
				{
					Editor.Visible = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets attached user data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object UserData
		{
			get { return _style.GetAttribute("UserData"); }
			set { _style.SetAttribute("UserData", value, true); }
		}

		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		[DefaultValue(null)]
		[Editor(typeof(System.Drawing.Design.BitmapEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image BackgroundImage
		{
			get 
			{
				return (Image)_style.GetAttribute("BackImage"); 
			}
			set
			{
				// Assigning null removes the attribute instead of storing null, so the image can
				// again be inherited.
				if (value != null)
					_style.SetAttribute("BackImage", value , true);
				else
					_style.RemoveAttribute("BackImage");
			}
		}
		

	   /// <summary>
	   /// Gets or sets a value indicating how the background image should be layered. 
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
			   _style.SetAttribute("BackImageLayout", (C1.Win.BrateTra.Util.Styles.AlignImageEnum)value, true); 
		   } 
	   }

	   #endregion


		    #region helper

		/// <summary>
		/// Gets or sets the properties of this style that are defined.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StyleElementFlags DefinedElements
		{
			get 
			{
				StyleElementFlags flags = StyleElementFlags.None;
				if (_style.HasAttribute("Font")) 
					flags |= StyleElementFlags.Font;
				if (_style.HasAttribute("BackColor")) 
					flags |= StyleElementFlags.BackColor;
				if (_style.HasAttribute("ForeColor")) 
					flags |= StyleElementFlags.ForeColor;
				if (_style.HasAttribute("SearchBackColor")) 
					flags |= StyleElementFlags.SearchBackColor;
				if (_style.HasAttribute("Padding")) 
					flags |= StyleElementFlags.Margins;
				if (_style.HasAttribute("Border")) 
					flags |= StyleElementFlags.Border;
				// The AlignHorz and AlignVert attributes both map to the single TextAlign flag.
				if (_style.HasAttribute("AlignHorz")) 
					flags |= StyleElementFlags.TextAlign;
				if (_style.HasAttribute("AlignVert")) 
					flags |= StyleElementFlags.TextAlign;
				if (_style.HasAttribute("TextEffect")) 
					flags |= StyleElementFlags.TextEffect;
				if (_style.HasAttribute("Direction")) 
					flags |= StyleElementFlags.TextDirection;
				if (_style.HasAttribute("AlignImage")) 
					flags |= StyleElementFlags.ImageAlign;
				if (_style.HasAttribute("Spacing")) 
					flags |= StyleElementFlags.ImageSpacing;
				if (_style.HasAttribute("Trimming")) 
					flags |= StyleElementFlags.Trimming;
				if (_style.HasAttribute("Wrap")) 
					flags |= StyleElementFlags.WordWrap;
				if (_style.HasAttribute("Display")) 
					flags |= StyleElementFlags.Display;
				if (_style.HasAttribute("Format")) 
					flags |= StyleElementFlags.Format;
				if (_style.HasAttribute("EditMask")) 
					flags |= StyleElementFlags.EditMask;
				if (_style.HasAttribute("ComboList")) 
					flags |= StyleElementFlags.ComboList;
				if (_style.HasAttribute("ImageMap")) 
					flags |= StyleElementFlags.ImageMap;
				if (_style.HasAttribute("DataType")) 
					flags |= StyleElementFlags.DataType;
				if (_style.HasAttribute("DataMap")) 
					flags |= StyleElementFlags.DataMap;
				if (_style.HasAttribute("Editor")) 
					flags |= StyleElementFlags.Editor;
				if (_style.HasAttribute("UserData")) 
					flags |= StyleElementFlags.UserData;
				if (_style.HasAttribute("BackImage")) 
					flags |= StyleElementFlags.BackgroundImage;
				if (_style.HasAttribute("BackImageLayout")) 
					flags |= StyleElementFlags.BackgroundImageLayout;
				return flags;
			}
			set 
			{
				// Setting this clears every element not in the value. It only removes elements and
				// never defines new ones.
				this.Clear(~value);
			}
		}
	    #endregion
		#region methods

		/// <summary>
		/// Clears the contents of this style.
		/// </summary>
		/// <param name="flags">
		/// Clears the specified content of this style.
		/// Use <see cref="StyleElementFlags.All"/> to clear all flags.
		/// </param>
		public void Clear(StyleElementFlags flags)
		{
			// Passing All clears the whole style in one call, without going through each
			// attribute.
			if (flags == StyleElementFlags.All)
			{
				_style.Clear(true);
				return;
			}

			if ((flags & StyleElementFlags.Font) != 0)
				_style.RemoveAttribute("Font");
			if ((flags & StyleElementFlags.BackColor) != 0)
				_style.RemoveAttribute("BackColor");
			if ((flags & StyleElementFlags.ForeColor) != 0)
				_style.RemoveAttribute("ForeColor");
			if ((flags & StyleElementFlags.SearchBackColor) != 0)
				_style.RemoveAttribute("SearchBackColor");
			if ((flags & StyleElementFlags.Margins) != 0)
				_style.RemoveAttribute("Padding");
			if ((flags & StyleElementFlags.Border) != 0)
				_style.RemoveAttribute("Border");
			if ((flags & StyleElementFlags.TextEffect) != 0)
				_style.RemoveAttribute("TextEffect");
			if ((flags & StyleElementFlags.TextDirection) != 0)
				_style.RemoveAttribute("Direction");
			if ((flags & StyleElementFlags.ImageAlign) != 0)
				_style.RemoveAttribute("AlignImage");
			if ((flags & StyleElementFlags.ImageSpacing) != 0)
				_style.RemoveAttribute("Spacing");
			if ((flags & StyleElementFlags.Trimming) != 0)
				_style.RemoveAttribute("Trimming");
			if ((flags & StyleElementFlags.WordWrap) != 0)
				_style.RemoveAttribute("Wrap");
			// TextAlign covers both alignment attributes, so both are removed together.
			if ((flags & StyleElementFlags.TextAlign) != 0)
			{
				_style.RemoveAttribute("AlignHorz");
				_style.RemoveAttribute("AlignVert");
			}
			if ((flags & StyleElementFlags.Display) != 0)
				_style.RemoveAttribute("Display");
			// Format also removes the related "FormatStr" attribute, so both are cleared together.
			if ((flags & StyleElementFlags.Format) != 0)
			{
				_style.RemoveAttribute("Format");
				_style.RemoveAttribute("FormatStr");
			}
			if ((flags & StyleElementFlags.EditMask) != 0)
				_style.RemoveAttribute("EditMask");
			if ((flags & StyleElementFlags.ComboList) != 0)
				_style.RemoveAttribute("ComboList");
			if ((flags & StyleElementFlags.ImageMap) != 0)
				_style.RemoveAttribute("ImageMap");
			if ((flags & StyleElementFlags.DataType) != 0)
				_style.RemoveAttribute("DataType");
            if ((flags & StyleElementFlags.DataMap) != 0)
                _style.RemoveAttribute("DataMap");
			if ((flags & StyleElementFlags.Editor) != 0)
				_style.RemoveAttribute("Editor");
			if ((flags & StyleElementFlags.UserData) != 0)
				_style.RemoveAttribute("UserData");
			if ((flags & StyleElementFlags.BackgroundImage) != 0)
				_style.RemoveAttribute("BackImage");
			if ((flags & StyleElementFlags.BackgroundImageLayout) != 0)
				_style.RemoveAttribute("BackImageLayout");
		}
		/// <summary>
		/// Clears all elements from this style.
		/// </summary>
		public void Clear()
		{
			_style.Clear(true);
		}

		/// <summary>
		/// Complements undefined properties of this 
		/// style with another style.
		/// </summary>
		/// <param name="sourceStyle">
		/// Source <see cref="SellaRex"/>.
		/// </param>
		public void MergeWith(SellaRex sourceStyle)
		{
			// The call passes this style's underlying style object directly, so sourceStyle must
			// not be null.
			_style.MergeWith(sourceStyle._style, true, false);
		}

		/// <summary>
		/// Builds a string representation of this style.
		/// </summary>
		/// <returns>
		/// The string representation of this style.
		/// </returns>
		/// <remarks>
		/// This method builds its string representation based
		/// on the style elements that are defined for this style.
		/// </remarks>
		public string BuildString()
		{
			// Only elements this style defines are written, so inherited values are left out of
			// the result.
			StyleElementFlags sef = this.DefinedElements;
			return BuildString(sef);
		}
		
		/// <summary>
		/// Builds a string representation of the specified style elements.
		/// </summary>
		/// <param name="elements">
		/// Style elements to include in string representation.
		/// </param>
		/// <returns>
		/// The string representation of the specified style elements.
		/// </returns>
        public string BuildString(StyleElementFlags elements)
        {
			StringBuilder sb = new StringBuilder();
            if ((elements & StyleElementFlags.Display) != 0)
                sb.AppendFormat(CultureInfo.InvariantCulture, "Display:{0};", Types.ToString(this.Display));
            // Empty Format, EditMask and ComboList values are skipped, so they never appear in the
            // output even when their flag is set.
            if ((elements & StyleElementFlags.Format) != 0 && this.Format.Length > 0)
                sb.AppendFormat(CultureInfo.InvariantCulture, "Format:{0};", Types.EncodeCSSValue(this.Format));
            if ((elements & StyleElementFlags.EditMask) != 0 && this.EditMask.Length > 0)
                sb.AppendFormat(CultureInfo.InvariantCulture, "EditMask:{0};", Types.EncodeCSSValue(this.EditMask));
            if ((elements & StyleElementFlags.ComboList) != 0 && this.ComboList.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ComboList:{0};", Types.EncodeCSSValue(this.ComboList));
            if ((elements & StyleElementFlags.DataType) != 0 && this.DataType != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", Types.ToString(this.DataType));
			// The font is written only when this style defines it, not when one is inherited, even
			// if the Font flag is requested.
			if ((elements & StyleElementFlags.Font) != 0 && this.ShouldSerializeFont())
				sb.AppendFormat(CultureInfo.InvariantCulture, "Font:{0};", Types.ToString(Font));
			// The colors and the remaining properties are written whenever their flag is set,
			// using the effective value, which may be inherited.
			if ((elements & StyleElementFlags.BackColor) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackColor:{0};", Types.ToString(this.BackColor));
			if ((elements & StyleElementFlags.ForeColor) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ForeColor:{0};", Types.ToString(this.ForeColor));
			if ((elements & StyleElementFlags.SearchBackColor) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "SearchBackColor:{0};", Types.ToString(this.SearchBackColor));
			if ((elements & StyleElementFlags.Margins) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Margins:{0};", Types.ToString(Margins));
			if ((elements & StyleElementFlags.TextAlign) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextAlign:{0};", Types.ToString(this.TextAlign));
			if ((elements & StyleElementFlags.TextEffect) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextEffect:{0};", Types.ToString(this.TextEffect));
			if ((elements & StyleElementFlags.TextDirection) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextDirection:{0};", Types.ToString(this.TextDirection));
			if ((elements & StyleElementFlags.ImageAlign) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageAlign:{0};", Types.ToString(this.ImageAlign));
			if ((elements & StyleElementFlags.ImageSpacing) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageSpacing:{0};", Types.ToString(this.ImageSpacing));
			if ((elements & StyleElementFlags.Trimming) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Trimming:{0};", Types.ToString(this.Trimming));
			if ((elements & StyleElementFlags.WordWrap) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "WordWrap:{0};", Types.ToString(this.WordWrap));
			if ((elements & StyleElementFlags.Border) != 0)
			{
				CellBorder b = this.Border;
				// The border is written as four comma-joined parts; ParseString splits it back on
				// commas, so the parts must stay in this order.
				sb.AppendFormat(CultureInfo.InvariantCulture, "Border:{0},{1},{2},{3};", Types.ToString(b.Style), b.Width, Types.ToString(b.Color), Types.ToString(b.Direction));
			}
			if ((elements & StyleElementFlags.BackgroundImage) != 0 && this.BackgroundImage != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImage:{0};", Types.ToString(this.BackgroundImage));
			if ((elements & StyleElementFlags.BackgroundImageLayout) != 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImageLayout:{0};", Types.ToString(this.BackgroundImageLayout));

            return sb.ToString();
		}

		/// <summary>
		/// Parses a string representation of a style into this style.
		/// Returns true if the parse succeeded.
		/// </summary>
		/// <param name="str">Incoming string to be parsed.</param>
		/// <returns>
		/// Returns true if the parse succeeded.
		/// The specified string representation must be built with the method <see cref="M:BuildString"/>.
		/// </returns>
		public bool ParseString (string str)
		{
			string value = null;
			if ((str != null) && (str.Length > 0))
			{
				// Any parse or conversion error aborts the rest and returns false. Properties
				// assigned before the failure keep their new values, so a failed parse can leave
				// the style partly changed.
				try
				{
					// Each key is looked up on its own, so the order of entries in the string does
					// not matter. Keys that are missing leave the current values untouched.
					if ((value = Types.GetCSSValue(str, "Font")) != null)
						this.Font = (Font)Types.FromString(value, typeof(Font));
					if ((value = Types.GetCSSValue(str, "BackColor")) != null)
						this.BackColor = (Color)Types.FromString(value, typeof(Color));
					if ((value = Types.GetCSSValue(str, "ForeColor")) != null)
						this.ForeColor = (Color)Types.FromString(value, typeof(Color));
					if ((value = Types.GetCSSValue(str, "SearchBackColor")) != null)
						this.SearchBackColor = (Color)Types.FromString(value, typeof(Color));
					if ((value = Types.GetCSSValue(str, "Margins")) != null)
						this.Margins = (Margins)Types.FromString(value, typeof(Margins));
					if ((value = Types.GetCSSValue(str, "ImageAlign")) != null)
						this.ImageAlign = (ImageAlignEnum)Types.FromString(value, typeof(ImageAlignEnum));
					if ((value = Types.GetCSSValue(str, "ImageSpacing")) != null)
						this.ImageSpacing = (int)Types.FromString(value, typeof(int));
					if ((value = Types.GetCSSValue(str, "TextEffect")) != null)
						this.TextEffect = (TextEffectEnum)Types.FromString(value, typeof(TextEffectEnum));
					if ((value = Types.GetCSSValue(str, "TextDirection")) != null)
						this.TextDirection = (TextDirectionEnum)Types.FromString(value, typeof(TextDirectionEnum));
					if ((value = Types.GetCSSValue(str, "TextAlign")) != null)
						this.TextAlign = (TextAlignEnum)Types.FromString(value, typeof(TextAlignEnum));
					if ((value = Types.GetCSSValue(str, "Trimming")) != null)
						this.Trimming = (StringTrimming)Types.FromString(value, typeof(StringTrimming));
					if ((value = Types.GetCSSValue(str, "WordWrap")) != null)
						this.WordWrap = (bool)Types.FromString(value, typeof(bool));
					if ((value = Types.GetCSSValue(str, "Border")) != null)
					{
						// The border is saved as "style,width,color,direction". The color may
						// itself contain commas, so 4, 6 or 7 parts mean a color of 1, 3 or 4
						// parts. For example, "Flat,1,10,20,30,Both" gives the color "10,20,30".
						// With any other count sColor stays empty.
						string[] vals = value.Split(',');
						string sColor = string.Empty;
						if (vals.Length == 4)
							sColor = vals[2];
						if (vals.Length == 6)
							sColor = vals[2] + "," + vals[3] + "," + vals[4];
						if (vals.Length == 7)
							sColor = vals[2] + "," + vals[3] + "," + vals[4] + "," + vals[5];

						CellBorder cb = this.Border;
						cb.Style = (BorderStyleEnum)Types.FromString(vals[0], typeof(BorderStyleEnum));
						cb.Width = (int)Types.FromString(vals[1], typeof(int));
						cb.Color = (Color)Types.FromString(sColor, typeof(Color));
						// The direction is always the last part, whatever the color took.
						cb.Direction = (BorderDirEnum)Types.FromString(vals[vals.Length-1], typeof(BorderDirEnum));
					}
					if ((value = Types.GetCSSValue(str, "Display")) != null)
						this.Display = (DisplayEnum)Types.FromString(value, typeof(DisplayEnum));
					// Format, EditMask and ComboList are assigned as returned by GetCSSValue,
					// without passing through Types.FromString.
					if ((value = Types.GetCSSValue(str, "Format")) != null)
						this.Format = value;
					if ((value = Types.GetCSSValue(str, "EditMask")) != null)
						this.EditMask = value;
					if ((value = Types.GetCSSValue(str, "ComboList")) != null)
						this.ComboList = value;
					if ((value = Types.GetCSSValue(str, "DataType")) != null)
						this.DataType = (Type)Types.FromString(value, typeof(Type));
					if ((value = Types.GetCSSValue(str, "BackgroundImage")) != null)
						this.BackgroundImage = (Image)Types.FromString(value, typeof(Image));
					if ((value = Types.GetCSSValue(str, "BackgroundImageLayout")) != null)
						this.BackgroundImageLayout = (ImageAlignEnum)Types.FromString(value, typeof(ImageAlignEnum));
				}
				catch (Exception)
				{
					return false;
				}
			}
			// A null or empty string counts as a successful parse and changes nothing.
			return true;
		}
		
		/// <summary>
		/// Renders the specified content using this cell style.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> that will draw the cell.</param>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <param name="str">The text displayed in the cell.</param>
		/// <param name="img">The image displayed in the cell.</param>
		/// <param name="flags"><see cref="DrawCellFlags"/> enumeration.</param>
		/// <param name="colorMode">Determines how colors are used when drawing images.</param>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
		{
			_style.Render(g, rc, str, img, (RenderFlags)flags, colorMode, null);
		}
		/// <summary>
		/// Renders the specified content using this cell style.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> that will draw the cell.</param>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <param name="str">The text displayed in the cell.</param>
		/// <param name="img">The image displayed in the cell.</param>
		/// <param name="colorMode">Determines how colors are used when drawing images.</param>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawColorMode colorMode = DrawColorMode.Color) 
		{
			_style.Render(g, rc, str, img, RenderFlags.All
                , colorMode, null);
		}
		/// <summary>
		/// Renders the specified content using this cell style.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> that will draw the cell.</param>
		/// <param name="rc">The logical rectange where the cell is drawn..</param>
		/// <param name="str">The text displayed in the cell.</param>
		/// <param name="colorMode">Determines how colors are used when drawing images.</param>
		public void Render(Graphics g, Rectangle rc, string str, DrawColorMode colorMode = DrawColorMode.Color) 
		{
			_style.Render(g, rc, str, null, RenderFlags.All
                , colorMode, null);
		}
		/// <summary>
		/// Renders the specified content using this cell style.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> that will draw the cell.</param>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <param name="img">The image displayed in the cell.</param>
		/// <param name="colorMode">Determines how colors are used when drawing images.</param>
		public void Render(Graphics g, Rectangle rc, Image img, DrawColorMode colorMode = DrawColorMode.Color) 
		{
			_style.Render(g, rc, null, img, RenderFlags.All
                , colorMode, null);
		}

		/// <summary>
		/// Gets the StringFormat used to draw the text in the specified cell.
		/// </summary>
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get
			{
				return _style.GetStringFormat();
			}
		}

		/// <summary>
		/// Gets the content rectangle of the specified cell.
		/// </summary>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <returns>The content <see cref="Rectangle"/> of the given cell.</returns>
		public Rectangle GetContentRectangle(Rectangle rc)
		{
			return _style.GetContentRectangle(rc);
		}
		/// <summary>
		/// Gets the text rectangle of the specified cell.
		/// </summary>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <param name="img">The image displayed in the cell.</param>
		/// <param name="checkImage">The check mark displayed in the cell.</param>
		/// <returns>The text <see cref="Rectangle"/> of the given cell.</returns>
		public Rectangle GetTextRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			// The text area is the content rectangle shrunk by the margins. The current
			// right-to-left setting decides which side the horizontal margins are taken from.
			rc = this.GetContentRectangle(rc);
			Margins m = (Margins)_style.GetAttribute("Padding");
			rc = StyleContext.InnerRect(rc, m, _style.GetContext().Rtl);
			return _style.GetTextRectangle(rc, img, checkImage);
		}
		/// <summary>
		/// Gets the image rectangle of the specified cell.
		/// </summary>
		/// <param name="rc">The logical rectange where the cell is drawn.</param>
		/// <param name="img">The image displayed in the cell.</param>
		/// <param name="checkImage">The check mark displayed in the cell.</param>
		/// <returns>The image <see cref="Rectangle"/> of the given cell.</returns>
		public Rectangle GetImageRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			// The margins are not applied here, unlike GetTextRectangle; the underlying style
			// places the image within the content rectangle.
			rc = this.GetContentRectangle(rc);
			return _style.GetImageRectangle(rc, img, checkImage);
		}
		/// <summary>
		/// Gets the underlying style object.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1.Win.BrateTra.Util.Styles.Style Style
		{
			get { return _style; }
		}

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="o">The Object to compare with the current Object.</param>
        /// <returns>Returns true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            var s = o as SellaRex;
            // Two SellaRex wrappers are equal only when they wrap the same underlying style
            // object, not when their attributes match.
            return s != null && (object)s._style == (object)_style; 
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>Serves as a hash function for a particular type.</returns>
	    public override int GetHashCode()
	    {
	        // The hash code comes from the wrapped style object, which keeps it consistent with
	        // Equals.
	        return _style.GetHashCode();
	    }
		#endregion

		#region internal

		internal ContentAlignment GetEditorContentAlign(Control ctl, string s)
		{
			TextAlignEnum ta = TextAlign;
			switch (ta)
			{
				case TextAlignEnum.CenterBottom: 
					return ContentAlignment.BottomCenter;
				case TextAlignEnum.CenterCenter: 
					return ContentAlignment.MiddleCenter;
				case TextAlignEnum.CenterTop: 
					return ContentAlignment.TopCenter;
				case TextAlignEnum.LeftBottom: 
					return ContentAlignment.BottomLeft;
				case TextAlignEnum.LeftCenter: 
					return ContentAlignment.MiddleLeft;
				case TextAlignEnum.LeftTop: 
					return ContentAlignment.TopLeft;
				case TextAlignEnum.RightBottom: 
					return ContentAlignment.BottomRight;
				case TextAlignEnum.RightCenter: 
					return ContentAlignment.MiddleRight;
				case TextAlignEnum.RightTop: 
					return ContentAlignment.TopRight;

				case TextAlignEnum.GeneralTop: 
				case TextAlignEnum.GeneralCenter: 
				case TextAlignEnum.GeneralBottom: 
					// The General alignments depend on the content: numbers (by data type or by
					// text) align right and other values align left. Under right-to-left the
					// result is always left.
					bool num = Types.IsNumeric(DataType) || Types.IsNumeric(s);
					bool rtl = (ctl.RightToLeft == RightToLeft.Yes);
					switch (this.TextAlign)
					{
						case TextAlignEnum.GeneralTop: 
							if (!rtl)
								return (!num) ? ContentAlignment.TopLeft : ContentAlignment.TopRight;
							else
								return ContentAlignment.TopLeft;
						case TextAlignEnum.GeneralCenter: 
							if (!rtl)
								return (!num) ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight;
							else
								return ContentAlignment.MiddleLeft;
						case TextAlignEnum.GeneralBottom:
							if (!rtl)
								return (!num) ? ContentAlignment.BottomLeft : ContentAlignment.BottomRight;
							else
								return ContentAlignment.BottomLeft;
					}
					break;
			}
			return ContentAlignment.TopLeft;
		}

		internal Brush BackColorBrush
		{
			// The result is null when the stored brush is not a Brush.
			get { return _style.GetAttribute("BackColor") as Brush; }
		}

		internal System.Drawing.Brush BorderBrush
		{
			// The cast assumes the "Border" attribute always holds a Border object.
			get { return ((C1.Win.BrateTra.Util.Styles.Border)_style.GetAttribute("Border"))._brush; }
		}

		private Color GetColor(string sAtt)
		{
			// The stored attribute is always assumed to be a SolidBrush; any other brush type
			// makes this cast throw. A color that matches the nearest rendering of
			// SystemColors.Control is reported back as SystemColors.Control itself, so the value a
			// caller set reads back unchanged.
			Color color = ((SolidBrush)_style.GetAttribute(sAtt)).Color;
			if (color == GetNearestColor(SystemColors.Control))
				color = SystemColors.Control;
			return color;
		}
		private void SetColor(string sAtt, Color newColor)
		{
			// SystemColors.Control is stored as its nearest device color rather than as a system
			// color. GetColor reverses this on read, so the two methods must change together.
			if (newColor.Equals(SystemColors.Control))
				newColor = GetNearestColor(newColor);
			// System colors use the shared system brush so the cell follows theme changes. Other
			// colors get a new SolidBrush, which the style then holds.
			Brush brush = newColor.IsSystemColor ? SystemBrushes.FromSystemColor(newColor) : new SolidBrush(newColor);
			_style.SetAttribute(sAtt, brush, true);
		}
		private Color GetNearestColor(Color color)
		{
			// An opaque color (alpha 255) is returned as is, so no Graphics object is created for
			// it.
			if (color.A == 255)
				return color;
			// Graphics.FromHwnd needs unmanaged code permission under partial trust. The assert
			// covers only this call, which measures against the screen device context.
			SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			sp.Assert();
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				return g.GetNearestColor(color);
			}
		}
		#endregion
	}
	#endregion
}
