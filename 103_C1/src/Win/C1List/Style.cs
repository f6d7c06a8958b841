/*
 * Wraps a BaseStyle from a shared StyleContext and exposes its colors, font, alignment, images,
 * gradient and borders as properties. Most property writes and all border changes raise
 * StyleChanged, except on clones. Styles are created as children or siblings in the owner frame's
 * context and copied through mask-driven attribute merges. After XML deserialization, Attach
 * rebinds them using stored names and image indices. Each style also keeps an ordered list of
 * status or regex cell conditions, which match searches up the parent chain to pick an alternate
 * style. Drawing goes to the base style's renderer, except that a themed header replaces it in
 * system flat mode when the background is the plain Control color.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml.Serialization;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Util;
using C1.Util.Localization;

namespace C1.Win.C1List
{
	/// <summary>
	/// Represents an object that contains visual attributes associated with a
	/// Style object.
	/// </summary>
	[Editor("C1.Win.C1List.Design.StyleUITypeEditor, C1.Win.C1List.4.Design", typeof(UITypeEditor))]
	[TypeConverterAttribute(typeof(GenericTypeConverter))]
	public class Style : IDisposable
	{
		/// <summary>
		/// Owning frame. It supplies the named styles, the image list used by serialization, and
		/// the flat mode and theme used by Draw. Resetting an image marks it dirty.
		/// </summary>
		internal ListBase.Frame _owner;
		/// <summary>
		/// Set for built-in styles; the Name setter refuses to rename them and throws instead.
		/// </summary>
		internal bool _isBuiltIn;
		/// <summary>
		/// Attribute holder that this wrapper reads and writes. It lives in a StyleContext and may
		/// have a parent, whose attributes take part in masks and cell-condition lookup.
		/// </summary>
		internal BaseStyle _baseStyle;
		/// <summary>
		/// Border wrapper over the same base style. Its BorderChanged event is forwarded as
		/// StyleChanged with the Border flag.
		/// </summary>
		private CellBorders _borders;
		private bool _disposed;
		/// <summary>
		/// Cleared on clones, so edits made to a working copy raise no StyleChanged.
		/// </summary>
		private bool _allowFireEvent = true;

		/// <summary>
		/// Creates a standalone base style that is not registered with any owner. Clone starts from
		/// this constructor and then replaces both fields.
		/// </summary>
		public Style()
		{
			this._baseStyle = new BaseStyle();
			this._borders = new CellBorders(this._baseStyle);
		}

		internal Style(ListBase.View v)
		{
		}

		/// <summary>
		/// Stores only the owner. The base style and borders stay null until Attach binds them, so
		/// properties cannot be used before that.
		/// </summary>
		internal Style(ListBase.Frame owner)
		{
            this._owner = owner;
		}

		/// <summary>
		/// Wraps a base style that already exists in a context. AddStyle and AddSibling use this
		/// after creating the base style.
		/// </summary>
		internal Style(BaseStyle	style, ListBase.Frame owner)
		{
			this._owner = owner;
			this._baseStyle = style;
			this._borders= new CellBorders(style);
			this._borders.BorderChanged += new GridBorderEventHandler(this.OnBorderChanged);
		}

		/// <summary>
		/// Copy constructor. It creates a new base style in the source's context, passing the
		/// source's base style and its parent, so the copy sits under the same parent as the
		/// source.
		/// </summary>
		internal Style( Style style )
		{
			this._owner = style._owner;

			BaseStyle bc = style._baseStyle;
            StyleContext cv = bc.StyleContext;
            this._baseStyle = cv.AddStyle(null, bc, bc.GetParent());

            // Border is copied explicitly when the source has it set. A fresh border wrapper is
            // then hooked to the new base style.
            if (bc.HasAttribute(AttributeFlags.Border))
            {
                this._baseStyle.SetAttribute(AttributeFlags.Border, bc.GetAttribute(AttributeFlags.Border));
            }

            this._borders = new CellBorders(this._baseStyle);
			this._borders.BorderChanged += new GridBorderEventHandler(this.OnBorderChanged);
		}

        #region IDisposable

		/// <summary>
		/// Runs the disposing path once; later calls do nothing because of the _disposed guard.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// With disposing true, the base style is removed from its StyleContext and the border
		/// handler is detached, so border edits no longer call back into this instance.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (!this._disposed)
			{
				if (disposing)
				{
				    //remove style from context.
				    this.BaseStyle.StyleContext.RemoveStyle(this.BaseStyle);

					//clean border.
					this._borders.BorderChanged -= new GridBorderEventHandler(this.OnBorderChanged);
				}
				this._disposed = true;
			}
		}

	    #endregion
		
        /// <summary>
        /// Copies the style: the base style comes from BaseStyle.Clone and the borders are cloned
        /// onto that copy. The clone keeps the owner but raises no change events.
        /// </summary>
        internal Style Clone()
		{
			Style o = new Style();
			o._owner = this._owner;

			o._baseStyle = this.BaseStyle.Clone();
			o._borders = this._borders.Clone(o._baseStyle);

			// Clones are used as working copies, so their property writes stay silent.
			o._allowFireEvent = false;

			return o;
		}


		/// <summary>
		/// Creates a base style named s as a child of parent in the parent's context, and wraps it
		/// with the parent's owner.
		/// </summary>
		internal static Style AddStyle(String s, Style parent)
		{
			BaseStyle bp = parent._baseStyle;
			StyleContext cv = bp.StyleContext;
			BaseStyle bc = cv.AddStyle(s, bp);
			return new Style(bc, parent._owner);
		}


		/// <summary>
		/// Creates a base style named s under the same parent as style, so the result is a sibling
		/// in the same context.
		/// </summary>
		internal static Style AddSibling(String s, Style style)
		{
			StyleContext cv = style._baseStyle.StyleContext;
			BaseStyle bc = cv.AddStyle(s, style.Parent);
			return new Style(bc, style._owner);
		}
  

		public override String ToString()
		{
			return "";
		}
		
        #region internal and public properties

		internal BaseStyle BaseStyle
		{
			get
			{
                return this._baseStyle;
			}
		}

		/// <summary>
		/// Parent in the base-style chain. Mask, _getMask, cell-condition matching and
		/// _hasCellCondition all walk this chain upward.
		/// </summary>
		internal BaseStyle Parent
		{
			get
			{
				return this._baseStyle.GetParent();
			}
			set
			{
				this._baseStyle.SetParent(value);
			}
		}

		/// <summary>
		/// ORs the masks of this base style and every ancestor. For example, own {Font} and parent
		/// {BackColor} give {Font, BackColor}.
		/// </summary>
		private AttributeFlags Mask
		{
			get
			{
				AttributeFlags   m = 0;
				for (BaseStyle pBase = BaseStyle; pBase != null; pBase = pBase.GetParent())
                {
					m |= pBase.Mask;
                }
				return m;
			}
		}

		/// <summary>
		/// Text measurement is delegated to the base style unchanged.
		/// </summary>
		internal SizeF	GetTextSize(Graphics g, String str, SizeF sz)
		{
			return BaseStyle.GetTextSize(g, str, sz);
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellBorders	Borders
		{
			get
			{
                return this._borders;
			}
		}
        #endregion

		/// <summary>
		/// Like Mask, but the last style in the chain (the one without a parent) adds nothing. For
		/// a chain A→B→root with masks {Font}, {Wrap} and {BackColor}, the result is {Font, Wrap}.
		/// </summary>
		AttributeFlags _getMask()
		{
			AttributeFlags m = 0;
			for (BaseStyle pBase = this._baseStyle; pBase != null; )
			{
				BaseStyle pNext = pBase.GetParent();
				if (pNext != null)
				{
					m |= pBase.Mask;
				}
				pBase = pNext;
			}
			return m;
		}
		/// <summary>
		/// Builds a mask of attributes to take from other, then copies them with _consumeAttrs. No
		/// change event is raised.
		/// </summary>
		internal void _mergeWithNameStyle(Style other, bool current)
		{
		    AttributeFlags aeMask = other._baseStyle.Mask;

		    BaseStyle bc = other._baseStyle;
			// With current false, the loop walks other's chain except its root. At each step it
			// adds the style's own mask, plus the _getMask of the owner's named style with the
			// same name when one exists.
			if (!current)
			{
				while (bc != null) 
				{
					BaseStyle bn = bc.GetParent();
					if (bn != null) 
					{
						aeMask |= bc.Mask;
						Style os1;
						// A null result from the name lookup means no named style has that name,
						// so only the chain mask is used.
						if ((os1 = _owner.m_namedStyles[bc.Name])!= null) 
						{
							aeMask |= os1._getMask();
						}
					}
					bc = bn;
				}
			}
			else if (bc.Name != null && _owner.m_namedStyles[bc.Name]	!= null)
			{
				aeMask |= _owner.m_namedStyles[bc.Name]._getMask();
			}
		
			this._consumeAttrs(other, aeMask);
		}

		
		/// <summary>
		/// Rebinds a deserialized style to its frame. m_name and m_parent were filled by the me and
		/// parent XML setters, and the base style is looked up by name in the owner's context.
		/// </summary>
		internal void Attach(ListBase.Frame owner)
		{
			this._owner = owner;
			this._baseStyle = owner._styleContext.GetStyle(this.m_name);
			// Reparents only when a parent name was stored and the base style was found; SetParent
			// receives false as its second argument.
			if (this.m_parent.Length > 0 && this._baseStyle != null)
			{
				BaseStyle bs = owner._styleContext.GetStyle(this.m_parent);
				this._baseStyle.SetParent(bs, false);
			}

			// The borders are rebuilt after the base style is resolved, since CellBorders is
			// constructed over it and the image setters also go through BaseStyle.
			this._borders = new CellBorders(this.BaseStyle);
			this._borders.BorderChanged += new GridBorderEventHandler(this.OnBorderChanged);

			// Images are restored by their stored index into the owner's image list. Index 0,
			// negative indices and indices past the end leave the image untouched; with 3 images,
			// for example, index 3 is ignored.
			if(this.m_foreImg > 0 && _owner.m_propImages != null && this.m_foreImg < _owner.m_propImages.Count)
				this.ForegroundImage = _owner.m_propImages[this.m_foreImg];
			if(this.m_backImg > 0 && _owner.m_propImages != null && this.m_backImg < _owner.m_propImages.Count)
				this.BackgroundImage = _owner.m_propImages[this.m_backImg];
		}
			

        #region internal clone from other style
		/// <summary>
		/// Copies the attributes selected by other's own mask plus the masks of its ancestors
		/// except the root.
		/// </summary>
		internal void _mergeSpecialized(Style other, bool withparents)
		{
		    AttributeFlags aeMask = other.BaseStyle.Mask;
			for (BaseStyle pBase = other._baseStyle; pBase != null; )
			{
				BaseStyle pNext = pBase.GetParent();
				if (pNext != null)
				{
					aeMask |= pBase.Mask;
				}
				pBase = pNext;
			}
			if (withparents)
			{
				// With withparents true, attributes set locally on this style are dropped from the
				// mask and kept. For example, mask {Font, BackColor} with local {Font} copies only
				// BackColor.
				aeMask &= ~(BaseStyle.Mask);
			}

		    this._consumeAttrs(other, aeMask);
		}

		/// <summary>
		/// Copies each attribute whose flag is in mask from other's base style into this one, flag
		/// by flag. Flags not listed here are ignored, and no change event is raised.
		/// </summary>
		internal void _consumeAttrs(Style other, AttributeFlags mask)
		{
            BaseStyle bs = other._baseStyle;

            if ((mask & AttributeFlags.BackColor) != 0)
				_baseStyle.SetAttribute(AttributeFlags.BackColor, bs.GetAttribute(AttributeFlags.BackColor));

			if ((mask & AttributeFlags.ForeColor) != 0)
                _baseStyle.SetAttribute(AttributeFlags.ForeColor, bs.GetAttribute(AttributeFlags.ForeColor));

			if ((mask & AttributeFlags.Opaque) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Opaque, bs.GetAttribute(AttributeFlags.Opaque));

			if ((mask & AttributeFlags.Font) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Font, bs.GetAttribute(AttributeFlags.Font));

			if ((mask & AttributeFlags.Trimming) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Trimming, bs.GetAttribute(AttributeFlags.Trimming));

			if ((mask & AttributeFlags.Wrap) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Wrap, bs.GetAttribute(AttributeFlags.Wrap));

			if ((mask & AttributeFlags.Margins) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Margins, bs.GetAttribute(AttributeFlags.Margins));

            if ((mask & AttributeFlags.Padding) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Padding, bs.GetAttribute(AttributeFlags.Padding));

            if ((mask & AttributeFlags.Border) != 0)
            {
                _baseStyle.SetAttribute(AttributeFlags.Border, bs.GetAttribute(AttributeFlags.Border));
            }
			if ((mask & AttributeFlags.AlignHorz) != 0)
                _baseStyle.SetAttribute(AttributeFlags.AlignHorz, bs.GetAttribute(AttributeFlags.AlignHorz));

			if ((mask & AttributeFlags.AlignVert) != 0)
                _baseStyle.SetAttribute(AttributeFlags.AlignVert, bs.GetAttribute(AttributeFlags.AlignVert));

			if ((mask & AttributeFlags.AlignImage) != 0)
                _baseStyle.SetAttribute(AttributeFlags.AlignImage, bs.GetAttribute(AttributeFlags.AlignImage));
				
			if ((mask & AttributeFlags.Spacing) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Spacing, bs.GetAttribute(AttributeFlags.Spacing));

			if ((mask & AttributeFlags.BackgroundImage) != 0)
                _baseStyle.SetAttribute(AttributeFlags.BackgroundImage, bs.GetAttribute(AttributeFlags.BackgroundImage));

			if ((mask & AttributeFlags.ForegroundImage) != 0)
                _baseStyle.SetAttribute(AttributeFlags.ForegroundImage, bs.GetAttribute(AttributeFlags.ForegroundImage));

            if ((mask & AttributeFlags.ForegroundImagePos) != 0)
				_baseStyle.SetAttribute(AttributeFlags.ForegroundImagePos, bs.GetAttribute(AttributeFlags.ForegroundImagePos));

            if ((mask & AttributeFlags.Locked) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Locked, bs.GetAttribute(AttributeFlags.Locked));

            if ((mask & AttributeFlags.CellCondition) != 0)
                _baseStyle.SetAttribute(AttributeFlags.CellCondition, bs.GetAttribute(AttributeFlags.CellCondition));

            if ((mask & AttributeFlags.Alpha) != 0)
                _baseStyle.SetAttribute(AttributeFlags.Alpha, bs.GetAttribute(AttributeFlags.Alpha));

            if ((mask & AttributeFlags.GammaCorrection) != 0)
                _baseStyle.SetAttribute(AttributeFlags.GammaCorrection, bs.GetAttribute(AttributeFlags.GammaCorrection));

            if ((mask & AttributeFlags.GradientMode) != 0)
                _baseStyle.SetAttribute(AttributeFlags.GradientMode, bs.GetAttribute(AttributeFlags.GradientMode));

            if ((mask & AttributeFlags.BackColor2) != 0)
                _baseStyle.SetAttribute(AttributeFlags.BackColor2, bs.GetAttribute(AttributeFlags.BackColor2));
        }

		/// <summary>
		/// Copies only the attributes set on other's own base style.
		/// </summary>
		internal void CopyFrom(Style other)
		{
		    AttributeFlags aeMask = other._baseStyle.Mask;
			this._consumeAttrs(other, aeMask);
			
			//clear style when mask doesn't exists
			if ((aeMask & AttributeFlags.BackgroundImage) == 0)
			{
				this.BackgroundImage = null;
			}
			if ((aeMask & AttributeFlags.ForegroundImage) == 0)
			{
				this.ForegroundImage = null;
			}
		}

        /// <summary>
        /// Same copy as the first step of CopyFrom, without clearing images; it reads the base
        /// style's _mask field directly.
        /// </summary>
        internal void setAttributes(Style other)
        {
            _consumeAttrs(other, other.BaseStyle._mask);
        }
        #endregion

        internal bool hasAttribute(AttributeFlags a)
        {
            return BaseStyle.HasAttribute(a);
        }

		internal Rectangle ContentRect(Rectangle r)
		{
			return BaseStyle.GetContentRectangle(r);
		}

		/// <summary>
		/// Same as ContentRect, but passes false to GetContentRectangle.
		/// </summary>
		internal Rectangle innerRectNOBDR(Rectangle r)
		{
			return BaseStyle.GetContentRectangle(r, false);
		}

		/// <summary>
		/// Maps the horizontal and vertical alignments onto a ContentAlignment. Far with Center
		/// gives MiddleRight, and any horizontal value other than Far or Center falls into the Left
		/// column. A vertical value outside Top, Center and Bottom leaves TopLeft.
		/// </summary>
		internal ContentAlignment contentAlignment
		{
			get
			{
                ContentAlignment content = ContentAlignment.TopLeft;

				switch (HorizontalAlignment) 
				{
					case AlignHorzEnum.Far:
						switch (VerticalAlignment) 
						{
							case AlignVertEnum.Top: content = ContentAlignment.TopRight; break;
							case AlignVertEnum.Center: content = ContentAlignment.MiddleRight; break;
							case AlignVertEnum.Bottom: content = ContentAlignment.BottomRight; break;
						}
						break;
					case AlignHorzEnum.Center:
						switch (VerticalAlignment) 
						{
							case AlignVertEnum.Top: content = ContentAlignment.TopCenter; break;
							case AlignVertEnum.Center: content = ContentAlignment.MiddleCenter; break;
							case AlignVertEnum.Bottom: content = ContentAlignment.BottomCenter; break;
						}
						break;
					default:
						switch (VerticalAlignment) 
						{
							case AlignVertEnum.Top: content = ContentAlignment.TopLeft; break;
							case AlignVertEnum.Center: content = ContentAlignment.MiddleLeft; break;
							case AlignVertEnum.Bottom: content = ContentAlignment.BottomLeft; break;
						}
						break;
				}
			
				return content;
			}
		}

        #region internal StyleChanged add internal mehod to fire on border change

        /// <summary>
        /// Raised through OnChanged with the flag of the attribute that changed.
        /// </summary>
        internal event StyleEventHandler StyleChanged;

		/// <summary>
		/// Does nothing while _allowFireEvent is false (set by Clone) or when no handler is
		/// attached.
		/// </summary>
		private void OnChanged(AttributeFlags ae)
		{
			if (_allowFireEvent == true && StyleChanged != null)
			{
                StyleChanged(this, new StyleEventArgs(ae));
			}
        }

		/// <summary>
		/// Turns border edits into StyleChanged with the Border flag.
		/// </summary>
		void OnBorderChanged(object	sender,	EventArgs e)
		{
			this.OnChanged(AttributeFlags.Border);
		}
        #endregion

        #region Properties
        #region Background Color
        /// <summary>
        /// Removes the locally set value. StyleChanged is raised only when something was removed,
        /// so resetting an unset attribute is silent.
        /// </summary>
        public void ResetBackColor()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.BackColor))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.BackColor);
                this.OnChanged(AttributeFlags.BackColor);
			}
		}

        [C1Description("Sets or retrieves the background color associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColor
        {
            get
            {
                // The setter stores a SolidBrush; the getter unwraps its Color.
                return ((SolidBrush)BaseStyle.GetAttribute(AttributeFlags.BackColor)).Color;
            }
            set
            {
                // A new SolidBrush is stored on every write.
                BaseStyle.SetAttribute(AttributeFlags.BackColor, new SolidBrush(value));
                this.OnChanged(AttributeFlags.BackColor);
            }
        }
		#endregion

		#region Background Color 2
        [C1Description("Sets or retrieves the background color that represents the ending color of a linear gradient.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColor2
		{
			get
			{
				// Stored and read as a SolidBrush, like BackColor.
				return ((SolidBrush)this._baseStyle.GetAttribute(AttributeFlags.BackColor2)).Color;
			}
			set
			{
				this._baseStyle.SetAttribute(AttributeFlags.BackColor2, new SolidBrush(value));
                this.OnChanged(AttributeFlags.BackColor2);
			}
		}
		#endregion
		
	
		#region Gamma Correction
		/// <summary>
		/// Gets or sets a value indicating whether gamma correction is enabled when a linear
		/// gradient style is rendered.
		/// </summary>
		/// <value>
		/// <b>true</b> if gamma correction is enabled when a linear gradient style is rendered; 
		/// otherwise <b>false</b>.
		/// </value>
        [C1Description("Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public bool GammaCorrection
		{
			get
			{
				return (bool)this._baseStyle.GetAttribute(AttributeFlags.GammaCorrection);
			}
			set
			{
				this._baseStyle.SetAttribute(AttributeFlags.GammaCorrection, value);
                this.OnChanged(AttributeFlags.GammaCorrection);
			}
		}
		#endregion
		#region Gradient Mode
		/// <summary>
		/// Specifies the direction of a linear gradient.
		/// </summary>
		/// <value>
		/// <b>GradientModeEnum.None</b> if is used into solid stayle.
		/// <b>GradientModeEnum.Horizontal</b> specifies a linear gradient direction from left to the right.
		/// <b>GradientModeEnum.Vertical</b> specifies a linear gradient direction from top to the bottom.
		/// <b>GradientModeEnum.BackwardDiagonal</b> specifies a linear gradient direction from right to the left top.
		/// <b>GradientModeEnum.ForwardDiagonal</b> specifies a linear gradient direction from left to the right top.
		/// </value>
        [C1Description("Specifies the direction of a linear gradient.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(GradientModeEnum.None)]
		public GradientModeEnum GradientMode
		{
			get
			{
				return (GradientModeEnum)this._baseStyle.GetAttribute(AttributeFlags.GradientMode);
			}
			set
			{
				this._baseStyle.SetAttribute(AttributeFlags.GradientMode, value);
                this.OnChanged(AttributeFlags.GradientMode);
			}
		}
		#endregion
		#region Alpha
		/// <summary>
		/// Gets or sets the alpha component when the style is rendered.
		/// </summary>
		/// <value>
		/// <b>Alpha</b> the alpha component when the style is rendered. The default value is 255.
		/// </value>
        [C1Description("Gets or sets the alpha component when the style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(255)]
		public int Alpha
		{
			get
			{
				return (int)this._baseStyle.GetAttribute(AttributeFlags.Alpha);
			}
			set
			{
				// Clamped into 0..255 before storing, so 300 becomes 255 and -5 becomes 0.
				if (value < 0)
				{
					value = 0;
				}
				if (value > 255)
				{
					value = 255;
				}
				this._baseStyle.SetAttribute(AttributeFlags.Alpha, value);
                this.OnChanged(AttributeFlags.Alpha);
			}
		}
		#endregion

		#region Foreground Color
		/// <summary>
		/// Same reset rule as ResetBackColor: the event fires only if a local value existed.
		/// </summary>
		public void ResetForeColor()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.ForeColor))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.ForeColor);
                this.OnChanged(AttributeFlags.ForeColor);
			}
		}

        [C1Description("Sets or retrieves the foreground color associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ForeColor
        {
            get
            {
                return ((SolidBrush)BaseStyle.GetAttribute(AttributeFlags.ForeColor)).Color;
            }
            set
            {
                BaseStyle.SetAttribute(AttributeFlags.ForeColor, new SolidBrush(value));
                this.OnChanged(AttributeFlags.ForeColor);
            }
        }
		#endregion

		#region Font
		public void ResetFont()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.Font))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.Font);
                this.OnChanged(AttributeFlags.Font);
			}
		}

        [C1Description("Sets or retrieves the font associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font Font
        {
            get
            {
                return (Font)BaseStyle.GetAttribute(AttributeFlags.Font);
            }
            set
            {
                BaseStyle.SetAttribute(AttributeFlags.Font, value);
                this.OnChanged(AttributeFlags.Font);
            }
        }
		#endregion

		#region Horizontal Alignment
		public void ResetHorizontalAlignment()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.AlignHorz))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.AlignHorz);
                this.OnChanged(AttributeFlags.AlignHorz);
			}
		}

		/// <summary>
		/// Sets or retrieves the horizontal text alignment.
		/// </summary>
		/// <value>
		/// <b>HorizontalAlignment</b> of the text in this cell. The default value is dependent upon the type of the cell.
		/// </value>
        [C1Description("Sets or retrieves the horizontal text alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				return (C1.Win.C1List.AlignHorzEnum)BaseStyle.GetAttribute(AttributeFlags.AlignHorz);
			}
			set
			{
				// Stored as the enum value itself under AlignHorz; contentAlignment reads it back
				// through the getter.
				this.BaseStyle.SetAttribute(AttributeFlags.AlignHorz, value);
                this.OnChanged(AttributeFlags.AlignHorz);
			}
		}
		#endregion

		#region Vertical Alignment
		public void ResetVerticalAlignment()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.AlignVert))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.AlignVert);
                this.OnChanged(AttributeFlags.AlignVert);
			}
		}
		/// <summary>
		/// Sets or retrieves the vertical text alignment.
		/// </summary>
		/// <value>
		/// <b>VerticalAlignment</b> of the text in this cell. The default value is dependent upon the type of the cell.
		/// </value>
        [C1Description("Sets or retrieves the vertical text alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AlignVertEnum VerticalAlignment
		{
			get
			{
				return (C1.Win.C1List.AlignVertEnum)BaseStyle.GetAttribute(AttributeFlags.AlignVert);
			}
			set
			{
				this.BaseStyle.SetAttribute(AttributeFlags.AlignVert, value);
                this.OnChanged(AttributeFlags.AlignVert);
			}
		}
		#endregion

		#region Background Picture Draw Mode
		public void ResetBackgroundPictureDrawMode()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.AlignImage))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.AlignImage);
                this.OnChanged(AttributeFlags.AlignImage);
			}
		}
		/// <summary>
		/// Sets or retrieves the background picture draw mode.
		/// </summary>
		/// <value>
		/// <b>BackgroundPictureDrawMode</b> that controls how background image is drawn. 
		/// </value>
        [C1Description("Sets or retrieves the background picture draw mode associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
        {
            get
            {
                return (BackgroundPictureDrawModeEnum)BaseStyle.GetAttribute(AttributeFlags.AlignImage);
            }
            set
            {
                // The draw mode is stored under the AlignImage flag as an AlignImageEnum value.
                BaseStyle.SetAttribute(AttributeFlags.AlignImage, (AlignImageEnum)value);
                this.OnChanged(AttributeFlags.AlignImage);
            }
        }
		#endregion

		#region Background Image
		/// <summary>
		/// Clears through the BackgroundImage setter, so StyleChanged fires, then marks the owning
		/// frame dirty when there is one.
		/// </summary>
		public void ResetBackgroundImage()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
			{
				this.BackgroundImage = null;
				if (this._owner != null)
				    this._owner.setControlDirty();
			}
		}

        [C1Description("Sets or retrieves the background image associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
        [Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(UITypeEditor))]
        public Image BackgroundImage
        {
            get
            {
                return (Image)BaseStyle.GetAttribute(AttributeFlags.BackgroundImage);
            }
            set
            {
                // Null removes the local image instead of storing null. StyleChanged fires either
                // way, even when nothing was removed.
                if (value == null)
                {
                    if (BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
                    {
                        BaseStyle.RemoveAttribute(AttributeFlags.BackgroundImage);
                    }
                }
                else
                {
                    BaseStyle.SetAttribute(AttributeFlags.BackgroundImage, value);
                }
                this.OnChanged(AttributeFlags.BackgroundImage);
            }
        }
		#endregion

		#region Foreground Picture Position
		public void ResetForeGroundPicturePosition()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.ForegroundImagePos))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImagePos);
                this.OnChanged(AttributeFlags.ForegroundImagePos);
			}
		}

        [C1Description("Sets or retrieves the foreground image position associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ForeGroundPicturePositionEnum ForeGroundPicturePosition
		{
			get
			{
				return (ForeGroundPicturePositionEnum)BaseStyle.GetAttribute(AttributeFlags.ForegroundImagePos);
			}
			set
			{
				BaseStyle.SetAttribute(AttributeFlags.ForegroundImagePos, value);
                this.OnChanged(AttributeFlags.ForegroundImagePos);
			}
		}
		#endregion

		#region Foreground Image
		public void ResetForegroundImage()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImage);
                this.OnChanged(AttributeFlags.ForegroundImage);
				// Also marks the owning frame dirty, after the change event.
				if (this._owner != null)
				    this._owner.setControlDirty();
			}
		}

        [C1Description("Sets or retrieves the foreground image associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(UITypeEditor))]
        public Image ForegroundImage
        {
            get
            {
                return (Image)BaseStyle.GetAttribute(AttributeFlags.ForegroundImage);
            }
            set
            {
                // Same rule as BackgroundImage: null removes the local attribute, and any other
                // value is stored.
                if (value == null)
                {
                    if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
                    {
                        BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImage);
                    }
                }
                else
                {
                    BaseStyle.SetAttribute(AttributeFlags.ForegroundImage, value);
                }
                this.OnChanged(AttributeFlags.ForegroundImage);
            }
        }
		#endregion

		#region Locked
		public void ResetLocked()
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Locked))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Locked);
                this.OnChanged(AttributeFlags.Locked);
			}
		}

		/// <summary>
		/// Sets or retrieves whether data entry is permitted for the associated object.
		/// </summary>
		/// <value>
		/// <b>Locked</b> is a two-state (for example, <b>true</b> or <b>false</b>) property. 
		/// When the <b>Locked</b> property is <b>true</b>, the user is allowed only to 
		/// read-only the cell. 
		/// The default value is <b>false</b>, and the cells are not locked. 
		/// </value>
        [C1Description("Sets or retrieves whether data entry is permitted for the associated object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool Locked
		{
			get
			{
				return (bool)BaseStyle.GetAttribute(AttributeFlags.Locked);
			}
			set
			{
				BaseStyle.SetAttribute(AttributeFlags.Locked, value);
			}
		}
		#endregion

		#region Wrap Text
		public void ResetWrapText()
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Wrap))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Wrap);
                this.OnChanged(AttributeFlags.Wrap);
			}
		}

		/// <summary>
		/// Sets or retrieves whether text is word-wrapped in the associated object.
		/// </summary>
		/// <value>
		/// <b>WrapText</b> is a two-state (for example, <b>true</b> or <b>false</b>) property. 
		/// When the <b>WrapText</b> property is <b>true</b>, the text in each cell will wrap 
		/// to fit onto multiple lines of the cell.
		/// The default value is <b>false</b>, no text will wrap in individual cell. 
		/// </value>
        [C1Description("Sets or retrieves whether text is word-wrapped in the associated object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool WrapText
        {
            get
            {
                return (bool)BaseStyle.GetAttribute(AttributeFlags.Wrap);
            }
            set
            {
                BaseStyle.SetAttribute(AttributeFlags.Wrap, value);
                this.OnChanged(AttributeFlags.Wrap);
            }
        }
		#endregion

        #region Name && Parent

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Sets or retrieves the name of the style.")]
        public string Name
        {
            get { return BaseStyle.Name; }
            set
            {
				// Built-in styles throw before any change is attempted.
				if (this._isBuiltIn)
				{
					throw new ArgumentException("Can not renamed Built in Style");
				}
                // SetName decides validity and uniqueness; a false return becomes an
                // ArgumentException and the name stays as it was.
                if (!BaseStyle.SetName(value))
                {
                    throw new ArgumentException("Invalid or Duplicate name");
                }
            }
        }

        #endregion

        #region Trimming
		public void ResetTrimming()
		{
			if (this.BaseStyle.HasAttribute(AttributeFlags.Trimming))
			{
				this.BaseStyle.RemoveAttribute(AttributeFlags.Trimming);
                this.OnChanged(AttributeFlags.Trimming);
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")]
        public StringTrimming Trimming
        {
            get
            {
                return (StringTrimming)BaseStyle.GetAttribute(AttributeFlags.Trimming);
            }
            set
            {
                BaseStyle.SetAttribute(AttributeFlags.Trimming, value);
                this.OnChanged(AttributeFlags.Trimming);
            }
        }
        #endregion

        #region Padding

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the spacing between cell content and its edges, in pixels.")]
		[Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public Margins Padding
        {
            get
            {
                return (Margins)this._baseStyle.GetAttribute(AttributeFlags.Padding);
            }
            set
            {
                this._baseStyle.SetAttribute(AttributeFlags.Padding, value);
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Clears every attribute set on this base style and raises a single StyleChanged.
        /// </summary>
        public void Reset()
        {
            BaseStyle.ClearAttributes();
            OnChanged(AttributeFlags.Font);

        }


		#region Xml serialize.
		/// <summary>
		/// These fields only receive values from the parent and me setters during deserialization;
		/// Attach consumes them.
		/// </summary>
		internal string m_parent = string.Empty;
		internal string m_name = string.Empty;
		/// <summary>
		/// The serialized parent name is written from the live parent, or as an empty string when
		/// there is none. It is read back into m_parent.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected string parent
		{
			get
			{
				if (BaseStyle.GetParent() != null)
					return BaseStyle.GetParent().Name;
				return string.Empty;
			}
			set {this.m_parent = value;}
		}
		/// <summary>
		/// The serialized style name is read back into m_name for Attach to resolve.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected string me
		{
			get { return BaseStyle.Name; }
			set { this.m_name = value; }
		}

		/// <summary>
		/// The getter recomputes the index from the current local background image and needs an
		/// owner with an image list. It gives 0 when no image is set locally.
		/// </summary>
		int m_backImg = 0;
		[Browsable(false)]
		[XmlAttribute]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected int backimgIdx
		{
			get
			{
				this.m_backImg = 0;
				if (BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
				{
					Image img = (Image)BaseStyle.GetAttribute(AttributeFlags.BackgroundImage);
					this.m_backImg = _owner.m_propImages.IndexOf(img);
				}
				return this.m_backImg;
			}
			set { this.m_backImg = value; }
		}

		/// <summary>
		/// Same scheme as backimgIdx, for the foreground image.
		/// </summary>
		int m_foreImg = 0;
		[Browsable(false)]
		[DefaultValue(0)]
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected int foreimgIdx
		{
			get
			{
				this.m_foreImg = 0;
				if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
				{
					Image img = (Image)BaseStyle.GetAttribute(AttributeFlags.ForegroundImage);
					this.m_foreImg = _owner.m_propImages.IndexOf(img);
				}
				return this.m_foreImg;
			}
			set { this.m_foreImg = value; }
		}

		#endregion

        #region internal - Cell Condition and compare

		/// <summary>
		/// Returns the position of the first condition in this style's own list for which isEqual
		/// holds, or -1 when none matches or there is no list.
		/// </summary>
		internal int	_findCellCondition(cellCond cs)
		{
            ArrayList l = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);

			if (l != null)
			{
				int count = l.Count;
				for (int i = 0; i < count; i++)
				{
					cellCond o = (cellCond)l[i];
					if (o.isEqual(cs))
						return i;
				}
			}
			return	-1;
		}

		/// <summary>
		/// Adds cs to this style's own condition list, creating and storing the list on first use.
		/// </summary>
		internal void	_addCellCondition(cellCond	cs)
		{
			int index;
			ArrayList list = null;
			if (BaseStyle.HasAttribute(AttributeFlags.CellCondition))
			{
                list = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);
			}
			else
			{
				list = new ArrayList();
                BaseStyle.SetAttribute(AttributeFlags.CellCondition, list);
			}
			// An equal condition already present is replaced in place and keeps its position.
			if ((index = _findCellCondition(cs)) != -1)
			{
				list[index] = cs;
			}
			else
			{
				// New AllCells conditions go to the front and all others to the end, so _match2
				// tests AllCells entries first.
				if (cs.status == SellaRexFlag.AllCells)
				{
					list.Insert(0, cs);
				}
				else
				{
					list.Add(cs);
				}
			}
		}

		internal void	addStatusCondition(SellaRexFlag	status, Style style)
		{
			cellCond cs = new cellCond(status, style);
			_addCellCondition(cs);
		}

		internal void	addRegexCondition(SellaRexFlag	status, String regExpr, Style style)
		{
			cellCondRegex cs = new cellCondRegex(status, style, regExpr);
			_addCellCondition(cs);
		}

		/// <summary>
		/// Tests conditions in list order and returns true at the first whose match succeeds,
		/// leaving that call's result. Otherwise it returns false.
		/// </summary>
		bool	_match2(out Style result, ArrayList	conditions, SellaRexFlag status, String	text) 
		{
			result = null;
			int count = conditions.Count;
			for (int ix = 0; ix < count; ix++) 
			{
				cellCond cs = (cellCond)conditions[ix];
				if (cs.match(out result, status, text)) 
				{
					return	true;
				}
			}
			return	false;
		}

		/// <summary>
		/// Checks this style's own list, then its ancestors. With no status flags, it makes one
		/// pass with None. Otherwise it makes one pass per set flag in the order CurrentCell,
		/// MarqueeRow, SelectedRow. For example, CurrentCell|SelectedRow first tries CurrentCell on
		/// every condition, then SelectedRow, and only then the parent's list.
		/// </summary>
		bool	_match(out Style result, BaseStyle	style, SellaRexFlag status, String	text) 
		{
			result = null;
			if (style.GetAttribute(AttributeFlags.CellCondition) != null) 
			{
				// This reads the condition list of the style currently being checked.
				ArrayList conditions = (ArrayList)style.GetAttribute(AttributeFlags.CellCondition);

				if (status == SellaRexFlag.None) 
				{
					if (_match2(out result, conditions, status, text)) 
					{
						return	true;
					}
				}
				if ((status & SellaRexFlag.CurrentCell) != 0) 
				{
					if (_match2(out result, conditions, SellaRexFlag.CurrentCell, text)) 
					{
						return	true;
					}
				}
				if ((status & SellaRexFlag.MarqueeRow) != 0) 
				{
					if (_match2(out result, conditions, SellaRexFlag.MarqueeRow, text)) 
					{
						return	true;
					}
				}
				if ((status & SellaRexFlag.SelectedRow) != 0) 
				{
					if (_match2(out result, conditions, SellaRexFlag.SelectedRow, text)) 
					{
						return	true;
					}
				}
			}
			// The parent is consulted only when nothing matched here; a style with no parent ends
			// the search with false.
			return	((style.GetParent() != null)? _match(out result, style.GetParent(), status, text) : false);
		}

		/// <summary>
		/// Starts the lookup at this style's base style.
		/// </summary>
		internal bool	match(out Style result, SellaRexFlag status, String text)
		{
			return _match(out result, BaseStyle, status, text);
		}

		/// <summary>
		/// Removes every condition whose getType equals ccmask, walking backward so RemoveAt does
		/// not shift entries not yet visited. An emptied list removes the attribute itself. Returns
		/// true when at least one entry was removed.
		/// </summary>
		bool	_clearCellConditions(CellCondEnum ccmask) 
		{
			ArrayList l = null;
			if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
			{
                l = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);
			}
			if (l == null)
			{
				return false;
			}
			bool ret = false;

			int i = l.Count;
			while (i-- != 0) 
			{
				cellCond cs = (cellCond)l[i];
				if (ccmask == cs.getType()) 
				{
					l.RemoveAt(i);
					ret = true;
				}
			}
			if (l.Count == 0)
			{
                BaseStyle.RemoveAttribute(AttributeFlags.CellCondition);
			}
			return ret;
		}

		internal bool	clearStatusCondition(SellaRexFlag	status)
		{
			// AllCells means clear every status condition.
			if (status == SellaRexFlag.AllCells)
			{
				return this._clearCellConditions(CellCondEnum.CCOND_STATUS);
			}

			// Otherwise, a probe condition with this status is built, and the entry equal to it by
			// isEqual is removed.
			cellCond cs = new cellCond(status, this);
			int ix;
			if ((ix = _findCellCondition(cs)) != -1) 
			{
				ArrayList l = null;
				if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
				{
                    l = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);
				}
				l.RemoveAt(ix);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes regex conditions depending on status and regExpr, returning true when anything
		/// was removed. It returns false at once when this style has no condition list.
		/// </summary>
		internal bool clearRegexCondition(SellaRexFlag status, string regExpr)
		{
		    ArrayList l = null;
			if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
			{
                l = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);
			}
			if (l == null)
			{
				return false;
			}

			// special cases...
			if (status == SellaRexFlag.AllCells) 
			{
				// AllCells with an empty expression clears every regex condition.
				if (regExpr.Length == 0)
				{
					return _clearCellConditions(CellCondEnum.CCOND_REGEX);
				}
				bool ret = false;
				int i = l.Count;
				while (i-- != 0) 
				{
					cellCond cs = (cellCond)l[i];
					cellCondRegex csr = cs as cellCondRegex;
					if (csr != null) 
					{
						// AllCells with an expression removes each regex condition whose text
						// equals it, ignoring case under the invariant culture, whatever that
						// condition's status. Conditions with empty expression text are never
						// removed here.
						if (csr.expr_text.Length > 0 && String.Compare(regExpr, csr.expr_text, true, CultureInfo.InvariantCulture) == 0) 
						{
							l.RemoveAt(i);
							ret = true;
						}
					}
				}
				return	ret;
			}
			
			// A specific status with no expression removes every condition of that status, regex
			// or not.
			if (regExpr.Length == 0) 
			{
				bool ret = false;
				int i = l.Count;
				while (i-- != 0) 
				{
					cellCond cs = (cellCond)l[i];
					if (cs.status == status) 
					{
						l.RemoveAt(i);
						ret = true;
					}
				}
				return	ret;
			}
			// Otherwise the exact condition is found through isEqual, using a probe built from
			// status and expression.
			cellCondRegex cs1 = new cellCondRegex(status, this, regExpr);
			int ix;
			if ((ix = _findCellCondition(cs1)) != -1) 
			{
				l.RemoveAt(ix);
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when this base style or any ancestor has its own condition list.
		/// </summary>
		bool	_hasCellCondition(BaseStyle sp) 
		{
			if (sp.HasAttribute(AttributeFlags.CellCondition))
				return true;
			return (((sp.GetParent() != null)? _hasCellCondition(sp.GetParent()) : false));
		}

		internal bool	hasCellCondition()
		{
			return _hasCellCondition(BaseStyle);
		}

		/// <summary>
		/// The getter returns a shallow copy, so adding or removing entries in the result leaves
		/// the stored list unchanged. The setter stores the given list itself.
		/// </summary>
		internal ArrayList	CellCond
		{
			get
			{
				return (ArrayList)(((ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition)).Clone());
			}
			set
			{
				this.BaseStyle.SetAttribute(AttributeFlags.CellCondition, value);
			}
		}
        #endregion

        #region internal width/draw/ etc
        /// <summary>
		/// Returns the computed width if its used to draw the specified <see cref="text" />.
		/// </summary>
		/// <param name="g">Graphics object used for text measurement</param>
		/// <param name="text">Text to compute width</param>
		/// <returns>
		/// Width in pixels for style.
		/// </returns>
		internal int computeWidth(Graphics g, string text) 
		{
			// Width is measured by the base style, with null as the third argument.
			return BaseStyle.GetWidth(g, text, null);
		}

		/// <summary>
		/// Draws a string with the specified <see cref="style" />
		/// into the graphics object specified.
		/// </summary>
		///<param name="g">The graphics object where this object will be painted</param>
		///<param name="r"></param>
		/// <param name="s">String to be displayed</param>
		/// <param name="selected">Selected false if false</param>
		/// <param name="pressed">pressed false if false</param>
		/// <remarks>Specify a style object with each property to
		/// customize how text is drawn</remarks>
		/// <example>
		/// </example>
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed)
		{
            // The all-zero clip rectangle is empty, which the full overload treats as drawing over
            // the whole of r.
            Draw(g, r, s, selected, pressed, new Rectangle(0, 0, 0, 0), DrawCellFlags.All);
		}

		/// <summary>
		/// Draws a string with the specified <see cref="style" />
		/// into the graphics object specified.
		/// </summary>
		///<param name="g">The graphics object where this object will be painted</param>
		///<param name="r"></param>
		/// <param name="s">String to be displayed</param>
		/// <param name="selected">Selected false if false</param>
		/// <param name="pressed">pressed false if false</param>
		/// <remarks>Specify a style object with each property to
		/// customize how text is drawn</remarks>
		/// <example>
		/// </example>
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, s, selected, pressed, new Rectangle(0, 0, 0, 0), flags);
		}

		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip)
		{
			Draw(g, r, s, selected, pressed, clip, DrawCellFlags.All);
		}

		/// <summary>
		/// The themed branch applies only in System flat mode with themes available, when the
		/// background is a SolidBrush with no background image and the owner has a theme. The
		/// selected and pressed flags matter only on this branch.
		/// </summary>
		internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
            #region theme style v4.5 add XpTheme.Available property for theme available

            if (_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
            {
                Brush brush = (Brush)_baseStyle.GetAttribute(AttributeFlags.BackColor);
                Image image = (Image)_baseStyle.GetAttribute(AttributeFlags.BackgroundImage);
                if (brush is SolidBrush && image == null && _owner._theme != null)
                {
                    Color color = ((SolidBrush)brush).Color;

                    // Only the system color named Control triggers the themed header; any other
                    // color falls through to Render.
                    if (color.IsSystemColor &&
                        color.IsNamedColor &&
                        color.Name == "Control")
                    {
                        // Pressed wins over selected: the state is Pressed, else Hot, else Normal.
                        ThemeStateEnum ts = ThemeStateEnum.Normal;
                        if (pressed)
                            ts = ThemeStateEnum.Pressed;
                        else if (selected)
                            ts = ThemeStateEnum.Hot;

                        if ((flags & DrawCellFlags.Background) != 0)
                        {
                            // An empty clip draws the header over r; otherwise it is limited to
                            // the intersection of r and clip.
                            if (clip.IsEmpty)
                                _owner._theme.DrawHeader(g, r, ts);
                            else
                                _owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), ts);
                        }

                        // Content is drawn inside r shrunk by the Padding margins, and the method
                        // returns without calling Render.
                        Margins m = (Margins)_baseStyle.GetAttribute(AttributeFlags.Padding);
                        r = StyleContext.InnerRect(r, m);

                        if ((flags & DrawCellFlags.Content) != 0)
                           _baseStyle._context.RenderContent(this._baseStyle, g, r, s);

                        return;
                    }
                }
            }
            #endregion
            // All other cases go to the base style's own renderer with the flags.
            _baseStyle.Render(g, r, s, flags);			
		}
	
		
		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed)
		{
            Draw(g, r, img, selected, pressed, new Rectangle(0, 0, 0, 0), DrawCellFlags.All);
		}

		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, img, selected, pressed, new Rectangle(0, 0, 0, 0), flags);
		}

		/// <summary>
		/// Image counterpart of the themed string Draw above; content is rendered with null text
		/// and the image.
		/// </summary>
		internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
            #region theme style v4.5 add XpTheme.Available property for theme available

            if (_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
            {
                Brush brush = (Brush)_baseStyle.GetAttribute(AttributeFlags.BackColor);
                Image image = (Image)_baseStyle.GetAttribute(AttributeFlags.BackgroundImage);
                if (brush is SolidBrush && image == null && this._owner._theme != null)
                {
                    Color color = ((SolidBrush)brush).Color;

                    if (color.IsSystemColor &&
                        color.IsNamedColor &&
                        color.Name == "Control")
                    {
                        ThemeStateEnum ts = ThemeStateEnum.Normal;
                        if (pressed)
                            ts = ThemeStateEnum.Pressed;
                        else if (selected)
                            ts = ThemeStateEnum.Hot;

                        // When the right border is 0, the header is drawn 2 pixels wider and r is
                        // restored before padding is applied. A width of 80 draws the header at
                        // 82, and the content still uses 80.
                        int k = (Borders.Right == 0) ? 2 : 0;
                        r.Width += k;
                        if ((flags & DrawCellFlags.Background) != 0)
                        {
                            if (clip.IsEmpty)
                                this._owner._theme.DrawHeader(g, r, ts);
                            else
                                this._owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), ts);
                        }
                        r.Width -= k;

                        Margins m = (Margins)BaseStyle.GetAttribute(AttributeFlags.Padding);
                        r = StyleContext.InnerRect(r, m);

                        if ((flags & DrawCellFlags.Content) != 0)
                            this._baseStyle._context.RenderContent(this.BaseStyle, g, r, null, img);

                        return;
                    }
                }
            }
            #endregion
			_baseStyle.Render(g, r, img, flags);			
		}
		
		internal void Draw(Graphics g, Rectangle r, String s, DrawCellFlags flags)
		{
			Draw(g, r, s, false, false, flags);
		}

		internal void Draw(Graphics g, Rectangle r, String s)
		{
			Draw(g, r, s, false, false, DrawCellFlags.All);
		}

		/// <summary>
		/// Draws through RenderNoBDR directly, with no theme check and no flags.
		/// </summary>
		internal void DrawNoBDR(Graphics g, Rectangle r, String s)
		{
			_baseStyle.RenderNoBDR(g, r, s);
		}

		internal void Draw(Graphics g, Rectangle r, Image img)
		{
			Draw(g, r, img, false, false, DrawCellFlags.All);
		}

		internal void Draw(Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			Draw(g, r, img, false, false, flags);
		}
        #endregion
	}
}
