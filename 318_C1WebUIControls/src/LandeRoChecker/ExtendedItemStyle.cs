/*
 * Extends the table-cell style with opacity, cursor, background image and per-side border
 * settings, all stored in the style's own ViewState bag next to the inherited values. The extra
 * values reach the page by two paths: AddAttributesToRender writes them straight to an
 * HtmlTextWriter, while FillStyleAttributes adds them to a CssStyleCollection, which StyleString
 * reads back as one style string. CopyFrom, MergeWith, Reset and IsEmpty extend the base versions
 * to cover the added values. IsSet tells a stored value apart from a getter's default.
 */
namespace C1.Web.UI.Controls.LandeRoChecker
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using C1.Util;
	using C1.Web.UI.Localization;

	#region ExtendedItemStyle

	/// <summary>
	/// Cell style whose added settings all live in ViewState. Width and Height are hidden and
	/// cannot be changed through it; the other base properties are re-exposed only to carry
	/// designer and theming attributes.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[Themeable(true)]
	public class ExtendedItemStyle : TableItemStyle
	{
		/// <summary>
		/// Resolver that FillStyleAttributes tries before the one passed in. When set, it lets
		/// background URLs resolve through ResolveClientUrlOrResource even from StyleString, which
		/// passes no resolver.
		/// </summary>
		public C1.Web.UI.Interfaces.IC1UrlResolutionService c1UrlResolver = null;

		/// <summary>
		/// Evaluated once, when the instance is built. No current HTTP request is taken as design
		/// time, and that decides whether Transparent throws on a bad value or drops it.
		/// </summary>
		internal bool IsDesignMode = (HttpContext.Current == null);
		/// <summary>
		/// Created on the first read of BorderDetailed and bound to this style's ViewState.
		/// </summary>
		private BorderDetailedStyle _BorderDetailedStyle = null;


		#region Not Supported TableItemStyle Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new System.Web.UI.WebControls.Unit Width 
		{
			get 
			{
				return base.Width;
			}
			// Assignments are discarded, so the getter keeps returning whatever the base style
			// holds, which this class never changes.
			set{}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new System.Web.UI.WebControls.Unit Height
		{
			get 
			{
				return base.Height;
			}
			// As with Width, the assigned value is thrown away.
			set{}
		}

		#endregion

		#region Overriden Properties

		/// <summary>
		/// The properties from here through Wrap pass straight to the base style and differ from it
		/// only in the attributes they carry.
		/// </summary>
		[C1Category("Style")]
        [C1Description("C1TableItemStyle.ForeColor", "Gets or sets the foreground color.")]
        [TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter))]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.BackColor", "Gets or sets the background color.")]
        [TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter))]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.BorderColor", "Gets or sets the border color.")]       
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new System.Drawing.Color BorderColor
        {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.BorderStyle", "Gets or sets the border style.")]        
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.BorderWidth", "Gets or sets the border width.")]       
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new System.Web.UI.WebControls.Unit BorderWidth
        {
            get { return base.BorderWidth; }
            set { base.BorderWidth = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.CssClass", "Gets or sets the cascading style sheet (CSS) class rendered on the client.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public new string CssClass
        {
            get { return base.CssClass; }
            set { base.CssClass = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.HorizontalAlign", "Gets or sets the horizontal alignment of the contents in a cell.")]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public override HorizontalAlign HorizontalAlign
        {
            get { return base.HorizontalAlign; }
            set { base.HorizontalAlign = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.VerticalAlign", "Gets or sets the vertical alignment of the contents in a cell.")]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public override VerticalAlign VerticalAlign
        {
            get { return base.VerticalAlign; }
            set { base.VerticalAlign = value; }
        }

        [C1Category("Style")]
        [C1Description("C1TableItemStyle.Wrap", "Gets or sets a value indicating whether the contents of a cell wrap in the cell.")]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        public override bool Wrap
        {
            get { return base.Wrap; }
            set { base.Wrap = value; }
        }
		
		#endregion

		#region Additional Properties

		[C1Category("Style")]
		[Themeable(true)]
        [C1Description("ExtendedItemStyle.Transparent", "Transparent value. Accepts value in range 0 - 100.")]
		[DefaultValue(100)]
		[NotifyParentProperty(true)]
		public virtual int Transparent
		{
			get 
			{
				// With no stored value the style counts as fully opaque (100). Only values other
				// than 100 produce opacity output.
				object o = ViewState["Transparent"];
				return (o == null) ? 100 : (int) o;
			}
			set
			{
				// Out-of-range input such as 150 or -1 throws at design time. At run time it is
				// ignored, and the earlier value stays in place.
				if (value < 0 || value > 100) 
				{ 
					if (IsDesignMode)
						throw new System.ArgumentException("Valid value for Transparent property must be in range from 0 (fully transparent) to 100 (fully opaque).");
					else
						return;
				}
				
				ViewState["Transparent"] = value;
			}
		}


		[C1Category("Style")]
		[Themeable(true)]
        [C1Description("C1TableItemStyle.Cursor", "Cursor style.")]
        [DefaultValue(CursorStyleEnum.NotSet)]
		[NotifyParentProperty(true)]
		[Editor(typeof (System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual CursorStyleEnum Cursor
		{
			get 
			{
				// A missing entry reads as NotSet, which both render paths skip.
				object o = ViewState["Cursor"];
				if (o == null)
				{
					return CursorStyleEnum.NotSet;
				}
				else
				{
					return (CursorStyleEnum) ViewState["Cursor"];
				}
			}

			set
			{
				ViewState["Cursor"] = value;
			}
		}
		

		[C1Category("Style")]
		[Themeable(true)]
        [C1Description("C1TableItemStyle.BackgroundImage", "URL to background image.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(typeof (System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string BackgroundImage
		{
			get 
			{
				object o = ViewState["BackgroundImage"];
				// A missing entry reads as an empty string, and both render paths write no image
				// in that case.
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["BackgroundImage"] = value;
			}
		}

		
		[C1Category("Appearance")]
		[Themeable(true)]
		[C1Description("C1TableItemStyle.BorderDetailed", "Style for each border side.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual BorderDetailedStyle BorderDetailed
		{
			get 
			{
				// Built once. It reads and writes through this style's ViewState bag, so its
				// settings are saved and tracked together with this style's own entries.
				if (_BorderDetailedStyle == null)
				{
					_BorderDetailedStyle = new BorderDetailedStyle(ViewState);
				}
				return _BorderDetailedStyle;
			}
		}
		
		
		[C1Category("Style")]
		[C1Description("C1TableItemStyle.StyleString", "Represent resulting string that will apply to style HTML attribute.")]
		public virtual string StyleString
		{
			get
			{
				try
				{
					// GetStyleAttributes fills the collection through FillStyleAttributes below.
					// Because null is passed, the background URL is resolved only through
					// c1UrlResolver; otherwise it is written as stored.
					CssStyleCollection Styles = this.GetStyleAttributes(null);
					return Styles.Value;
				}
				catch (Exception )
				{
					// Any failure while building the styles yields an empty string instead of
					// propagating.
					return "";
				}
			}
		}

		#endregion

		#region Overriden Methods
		public override void AddAttributesToRender(HtmlTextWriter writer, WebControl owner)
		{
			// The base writes the standard attributes first, and the extra ones follow on the same
			// writer.
			base.AddAttributesToRender (writer, owner);
			
			// BackgroundImage
			if (this.BackgroundImage != "")
			{
                string BackgroundImage = this.BackgroundImage;
                // An owner that implements the library's resolution service resolves the URL with
                // ResolveClientUrlOrResource. Any other control uses ResolveClientUrl, and with no
                // owner the stored text is written unchanged.
                if (owner != null)
                    if (owner is C1.Web.UI.Interfaces.IC1UrlResolutionService)
                        BackgroundImage = ((C1.Web.UI.Interfaces.IC1UrlResolutionService)owner).ResolveClientUrlOrResource(this.BackgroundImage);
                    else
                        BackgroundImage = owner.ResolveClientUrl(this.BackgroundImage);
                              
		 		CssStyleTranslatorHelper.AddStyleAttribute ( writer, HtmlTextWriterStyle.BackgroundImage, BackgroundImage);
			}

			// Cursor
			if (Cursor != CursorStyleEnum.NotSet)
			{
				CssStyleTranslatorHelper.AddStyleAttribute ( writer, HtmlTextWriterStyle.Cursor, CursorStyleConverter.ToString(this.Cursor));
			}
			
			// Transparent
			if (Transparent != 100) 
			{
			    // Worked example for Transparent = 40: filter gets alpha(opacity=40), and both
			    // -moz-opacity and opacity get 0.4.
			    CssStyleTranslatorHelper.AddStyleAttribute(writer, "filter", "alpha(opacity=" + Transparent + ")");
				// The fraction is formatted in the current culture, so a comma decimal separator
				// is swapped for a point: 0,4 becomes 0.4.
				string Transcal = ((double) Transparent/100d).ToString().Replace(',', '.');
				CssStyleTranslatorHelper.AddStyleAttribute(writer, "-moz-opacity", Transcal ?? "");
				CssStyleTranslatorHelper.AddStyleAttribute(writer, "opacity", Transcal ?? "");
			}
			
			// BorderDetailed
			BorderDetailed.AddAttributesToRender(writer, owner);
			
		}
		
		/// <summary>
		/// Builds the CSS collection for the style attribute, which StyleString also uses. It adds
		/// white-space, alignment, background, cursor, opacity and border entries on top of what
		/// the base fills in.
		/// </summary>
		protected override void FillStyleAttributes(CssStyleCollection attributes, IUrlResolutionService urlResolver)
		{
			base.FillStyleAttributes(attributes, urlResolver);

			// Wrap set to false becomes white-space: nowrap.
			if (!this.Wrap) 
			{
				attributes.Add(HtmlTextWriterStyle.WhiteSpace, "nowrap");
			}
			if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.VerticalAlign)) 
			{
				attributes.Add(HtmlTextWriterStyle.VerticalAlign, this.VerticalAlign.ToString());
			}
			if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.HorizontalAlign)) 
			{
				attributes.Add(HtmlTextWriterStyle.TextAlign, this.HorizontalAlign.ToString());
			}

			// Both checks are needed: only a URL that is explicitly stored and not empty is
			// output. c1UrlResolver takes priority over the resolver passed in, and with neither
			// the URL is written raw.
			if (IsSet("BackgroundImage") && BackgroundImage != "") 
			{
                string BackgroundImage = this.BackgroundImage;
                if (c1UrlResolver != null)
                    BackgroundImage = c1UrlResolver.ResolveClientUrlOrResource(this.BackgroundImage);
                else if (urlResolver != null)
                    BackgroundImage = urlResolver.ResolveClientUrl(this.BackgroundImage);

				attributes.Add(HtmlTextWriterStyle.BackgroundImage, BackgroundImage);
			}

			if (IsSet("Cursor") && Cursor != CursorStyleEnum.NotSet) 
			{
				attributes.Add(HtmlTextWriterStyle.Cursor, CursorStyleConverter.ToString(this.Cursor));
			}

			// Same opacity output as in AddAttributesToRender, here added as collection entries.
			if (Transparent != 100) 
			{
			    attributes.Add("filter", "alpha(opacity=" + Transparent + ")");
				string Transcal = ((double) Transparent/100d).ToString().Replace(',', '.');
				attributes.Add("-moz-opacity", Transcal ?? "");
				attributes.Add("opacity", Transcal ?? "");
		    }

			// BorderDetailed
			BorderDetailed.FillStyleAttributes(attributes, urlResolver);
		}

		/// <summary>
		/// Null is ignored. Only values the source has stored overwrite this style, and they go
		/// through the normal setters, so Transparent still gets its range check. Border details
		/// are copied only from another ExtendedItemStyle.
		/// </summary>
		public override void CopyFrom(Style s)
		{
			if (s != null)
			{
				base.CopyFrom(s);
				
				ExtendedItemStyle ExtendedStyle = s as ExtendedItemStyle;
				if (ExtendedStyle != null)
				{
					if (ExtendedStyle.IsSet("BackgroundImage")) BackgroundImage = ExtendedStyle.BackgroundImage;										
					if (ExtendedStyle.IsSet("Cursor")) Cursor = ExtendedStyle.Cursor;
			
					if (ExtendedStyle.IsSet("Transparent")) Transparent = ExtendedStyle.Transparent;
														
					BorderDetailed.CopyFrom(ExtendedStyle.BorderDetailed);
				}
			}
		}

		/// <summary>
		/// Fills gaps only: a source value is taken when the source has it stored and this style
		/// does not, so settings already stored here win.
		/// </summary>
		public override void MergeWith(Style s)
		{
			if (s != null) 
			{
				base.MergeWith(s);
				
				if (s is ExtendedItemStyle) 
				{
					ExtendedItemStyle ExtendedStyle = (ExtendedItemStyle) s;
					if (ExtendedStyle.IsSet("BackgroundImage") && !IsSet("BackgroundImage")) 
					{
						BackgroundImage = ExtendedStyle.BackgroundImage;
					}
					if (ExtendedStyle.IsSet("Cursor") && !IsSet("Cursor"))
					{
						Cursor = ExtendedStyle.Cursor;
					}
			
					if (ExtendedStyle.IsSet("Transparent") && !IsSet("Transparent"))
					{
						Transparent = ExtendedStyle.Transparent;
					}
					
					BorderDetailed.MergeWith(ExtendedStyle.BorderDetailed);
				}
			}
		}

		/// <summary>
		/// Removing the keys makes the getters fall back to their defaults: empty, NotSet and 100.
		/// Border details and then the base values are reset afterwards.
		/// </summary>
		public override void Reset()
		{
			if (IsSet("BackgroundImage"))
			{
				ViewState.Remove("BackgroundImage");		//don't use Reset for strings here
			}
			if (IsSet("Cursor"))
			{
				ViewState.Remove("Cursor");				// Cursor is an enumeration ==> remove, not use Reset
			}
			if (IsSet("Transparent"))
			{
                ViewState.Remove("Transparent");
			}
			
			BorderDetailed.Reset();
			base.Reset();
		}
		
		public override bool IsEmpty
		{
			get 
			{
                // True only when the base reports empty and none of BackgroundImage, Cursor or
                // Transparent has a stored value.
                return base.IsEmpty && !IsSet("BackgroundImage") && !IsSet("Cursor") && !IsSet("Transparent");
			}
		}
        
		#endregion

        #region Helpers
		/// <summary>
		/// A property counts as set when its ViewState key holds any value, even one equal to its
		/// default, such as Transparent = 100.
		/// </summary>
		internal bool IsSet(string propName) 
		{
		    return (ViewState[propName] != null);
		}

        /// <summary>
        /// Returns an empty string whatever the settings are.
        /// </summary>
        public override string ToString()
        {
            return "";
        }
		#endregion
	}
	#endregion
}
