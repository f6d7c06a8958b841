/*
 * Holds a separate color, style and width for each of the four sides of a border, and turns them
 * into CSS. The values are not kept in fields. Every property reads and writes a key in a StateBag
 * handed in by the owning control, so the values travel with that owner's view state, and a value
 * counts as set once its key is present in the bag. Three outputs follow the same per-side rule.
 * StyleStringUsingConditionParams builds style text, AddAttributesToRender writes to an
 * HtmlTextWriter, and FillStyleAttributes rewrites a CssStyleCollection. When all three values of
 * a side are usable, each output writes one shorthand declaration for that side; otherwise it
 * writes separate color, style and width declarations for whichever values are usable. CopyFrom,
 * MergeWith and Reset act on which keys are present, not on what the values are.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using C1.Util.Licensing;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.LandeRoChecker
{
	#region Detailed Style class

	/// <summary>
	/// The InnerProperty persistence mode writes this object as a nested element of the owner's
	/// markup rather than as an attribute. ExpandableObjectConverter lets a property grid open it
	/// to show the twelve side properties.
	/// </summary>
	[Themeable(true)]
	[PersistenceMode(PersistenceMode.InnerProperty),
	TypeConverter(typeof(ExpandableObjectConverter))]
	public class BorderDetailedStyle : global::System.ComponentModel.Component, IStateManager
	{
        /// <summary>
        /// This is the owner's bag, not a copy. Its twelve keys are plain property names with no
        /// prefix, so any other code that writes the same key names into this bag would read and
        /// overwrite these values.
        /// </summary>
        private StateBag ownerViewState;
		
		#region Constructors and initialization code

		/// <summary>
		/// The bag must not be null. The constructor does not check it, so a null bag only shows up
		/// at the first property access, as a NullReferenceException. Two instances built on the
		/// same bag share every value.
		/// </summary>
		public BorderDetailedStyle(StateBag ownerViewState)
		{
			this.ownerViewState = ownerViewState;
		}

		#endregion

		#region border left

		/// <summary>
		/// Left border color.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), ""),        
        Themeable(true),
        TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter)),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderLeftColor", "Left border color."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All),
        NotifyParentProperty(true)]
		public virtual System.Drawing.Color BorderLeftColor
		{
			get
			{
				// A key that holds anything other than a boxed Color makes this cast throw
				// InvalidCastException. A missing key gives Color.Empty, which the output methods
				// treat as empty and leave out.
				if (IsSet("BorderLeftColor"))
					return (global::System.Drawing.Color)(this.ownerViewState["BorderLeftColor"]);

				return global::System.Drawing.Color.Empty;
			}

			// Color is a value type, so the boxed value is never null and the key always becomes
			// present. Even assigning Color.Empty marks the property as set, so CopyFrom and
			// MergeWith will then carry that empty value across. Only Reset removes the key again.
			set
            {
                this.ownerViewState["BorderLeftColor"] = value;
            }
		}

		/// <summary>
		/// Right border color.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), ""),        
        Themeable(true),
        TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter)),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderRightColor", "Right border color."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All),
        NotifyParentProperty(true)]
		public virtual System.Drawing.Color BorderRightColor
		{
			get
			{
				if (IsSet("BorderRightColor"))
					return (global::System.Drawing.Color)(this.ownerViewState["BorderRightColor"]);

				return global::System.Drawing.Color.Empty;
			}

			set
            {
                this.ownerViewState["BorderRightColor"] = value;
            }
		}

		/// <summary>
		/// Top border color.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), ""),        
        Themeable(true),
        TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter)),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderTopColor", "Top border color."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All),
        NotifyParentProperty(true)]
		public virtual System.Drawing.Color BorderTopColor
		{
			get
			{
				if (IsSet("BorderTopColor"))
					return (global::System.Drawing.Color)(this.ownerViewState["BorderTopColor"]);

				return global::System.Drawing.Color.Empty;
			}

			set
            {
                this.ownerViewState["BorderTopColor"] = value;
            }
		}

		/// <summary>
		/// Bottom border color.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), ""),        
        Themeable(true),
        TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter)),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderBottomColor", "Bottom border color."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All),
        NotifyParentProperty(true)]
		public virtual System.Drawing.Color BorderBottomColor
		{
			get
			{
				if (IsSet("BorderBottomColor"))
					return (global::System.Drawing.Color)(this.ownerViewState["BorderBottomColor"]);

				return global::System.Drawing.Color.Empty;
			}

			set
            {
                this.ownerViewState["BorderBottomColor"] = value;
            }
		}
        
		/// <summary>
		/// Left border style.
		/// </summary>
		[DefaultValue(BorderStyle.NotSet),
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderLeftStyle", "Left border style."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.BorderStyle BorderLeftStyle
		{
			// An absent key reads as BorderStyle.NotSet, the same value as the DefaultValue
			// attribute, so the designer treats an unset style as the default and does not persist
			// it.
			get
			{
				if (IsSet("BorderLeftStyle"))
					return (BorderStyle)(this.ownerViewState["BorderLeftStyle"]);

				return BorderStyle.NotSet;
			}

			// Assigning NotSet still stores the key, so IsSet reports the style as set even though
			// the getter returns the same value as when it is absent.
			set
            {
                this.ownerViewState["BorderLeftStyle"] = value;
            }
		}

		/// <summary>
		/// Right border style.
		/// </summary>
		[DefaultValue(BorderStyle.NotSet),
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderRightStyle", "Right border style."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.BorderStyle BorderRightStyle
		{
			get
			{
				if (IsSet("BorderRightStyle"))
					return (BorderStyle)(this.ownerViewState["BorderRightStyle"]);

				return BorderStyle.NotSet;
			}

			set
            {
                this.ownerViewState["BorderRightStyle"] = value;
            }
		}

		/// <summary>
		/// Top border style.
		/// </summary>
		[DefaultValue(BorderStyle.NotSet),
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderTopStyle", "Top border style."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.BorderStyle BorderTopStyle
		{
			get
			{
				if (IsSet("BorderTopStyle"))
					return (BorderStyle)(this.ownerViewState["BorderTopStyle"]);

				return BorderStyle.NotSet;
			}

			set
            {
                this.ownerViewState["BorderTopStyle"] = value;
            }
		}

		/// <summary>
		/// Bottom border style.
		/// </summary>
		[DefaultValue(BorderStyle.NotSet),
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderBottomStyle", "Bottom border style."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.BorderStyle BorderBottomStyle
		{
			get
			{
				if (IsSet("BorderBottomStyle"))
					return (BorderStyle)(this.ownerViewState["BorderBottomStyle"]);

				return BorderStyle.NotSet;
			}

			set
            {
                this.ownerViewState["BorderBottomStyle"] = value;
            }
		}

        /// <summary>
		/// Left border width.
		/// </summary>
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),        
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderLeftWidth", "Left border width."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.Unit BorderLeftWidth
		{
			get
			{
				if (IsSet("BorderLeftWidth"))
					return (System.Web.UI.WebControls.Unit)(this.ownerViewState["BorderLeftWidth"]);

                return System.Web.UI.WebControls.Unit.Empty;
			}

			set
			{
				// A negative width is dropped without an error, and the stored width stays as it
				// was. For example, after setting Unit.Pixel(2) and then Unit.Pixel(-1), the
				// getter still returns 2px. Zero passes this check and is stored.
				if (value.Value < (double)0)  // can't be less than zero
					return;

				this.ownerViewState["BorderLeftWidth"] = value;
			}
		}

		/// <summary>
        /// Right border width.
		/// </summary>
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),        
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderRightWidth", "Right border width."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.Unit BorderRightWidth
		{
			get
			{
				if (IsSet("BorderRightWidth"))
					return (System.Web.UI.WebControls.Unit)(this.ownerViewState["BorderRightWidth"]);

                return System.Web.UI.WebControls.Unit.Empty;
			}

			set
			{
				if (value.Value < (double)0)  // can't be less than zero
					return;

				this.ownerViewState["BorderRightWidth"] = value;
			}
		}

		/// <summary>
        /// Top border width.
		/// </summary>
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),        
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderTopWidth", "Top border width."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.Unit BorderTopWidth
		{
			get
			{
				if (IsSet("BorderTopWidth"))
					return (System.Web.UI.WebControls.Unit)(this.ownerViewState["BorderTopWidth"]);

                return System.Web.UI.WebControls.Unit.Empty;
			}

			set
			{
				if (value.Value < (double)0)  // can't be less than zero
					return;
				this.ownerViewState["BorderTopWidth"] = value;
			}
		}

        /// <summary>
        /// Bottom border width.
        /// </summary>
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),
        Themeable(true),
        NotifyParentProperty(true),
        C1Category("Style"),
        C1Description("BorderDetailedStyle.BorderBottomWidth", "Bottom border width."),
        RefreshProperties(global::System.ComponentModel.RefreshProperties.All)]
		public virtual System.Web.UI.WebControls.Unit BorderBottomWidth
		{
			get
			{
				if (IsSet("BorderBottomWidth"))
					return (System.Web.UI.WebControls.Unit)(this.ownerViewState["BorderBottomWidth"]);

                return System.Web.UI.WebControls.Unit.Empty;
			}

			set
			{
				if (value.Value < (double)0)  // can't be less than zero
					return;

				this.ownerViewState["BorderBottomWidth"] = value;
			}

        }
        #endregion

		#region helper methods

        /// <summary>
        /// Represent resulting string that will apply to style HTML attribute.
        /// </summary>
        [C1Description("BorderDetailedStyle.StyleString", "Represent resulting string that will apply to style HTML attribute."), 
        C1Category("Style")]
        public string StyleString
        {
            // Passing null means no side is skipped, so all four sides that have usable values
            // appear in the text.
            get
            {
                return StyleStringUsingConditionParams(null);
            }
        }

        /// <summary>
        /// Represent resulting string that will apply to style HTML attribute.
        /// </summary>
        /// <param name="aConditionParams">Here set conditions that will effect on resulting string of method.
        /// For example: 'skip-border-left' - you will exclude 'border-left' part from result string.
        /// </param>
		public virtual string StyleStringUsingConditionParams(Hashtable aConditionParams)
		{
			// A null table is replaced with an empty one, so each skip lookup below reads null and
			// every side is written.
			if (aConditionParams == null) 
				aConditionParams = new Hashtable();

            StringBuilder sb = new StringBuilder();

            // A side is skipped only when its key maps to a non-null value. For example, a table
            // holding "skip-border-top" = true leaves out every top declaration, while a key
            // mapped to null does not skip anything.
            if (aConditionParams["skip-border-left"] == null)
            {
                // The shorthand is used only when the helper accepts all three values of the side.
                // A single empty or rejected value sends the side to the per-value branch below.
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
                {
                    // The shorthand is written in the order width, style, color, with a semicolon
                    // at the end. For example, a 2px Solid left border gives "border-left:2px
                    // Solid" followed by the converter's color text and ";".
                    sb.Append("border-left" + ":" +
                                this.BorderLeftWidth.ToString() + " " +
                                this.BorderLeftStyle.ToString() + " " +
                                C1WebColorConverter.ToStringHexColor(this.BorderLeftColor) + ";");
                }
                else
                {
                    // Each value is tested on its own here, so a side with only a color and a
                    // width gives a border-left-color and a border-left-width declaration and no
                    // style. A side with none of the three adds nothing.
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor))
                    {
                        sb.Append("border-left-color" + ":" + C1WebColorConverter.ToStringHexColor(this.BorderLeftColor) + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle))
                    {
                        sb.Append("border-left-style" + ":" + this.BorderLeftStyle.ToString() + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
                    {
                        sb.Append("border-left-width" + ":" + this.BorderLeftWidth.ToString() + ";");
                    }
                }
            }
            // The right, top and bottom blocks repeat the left block's logic with their own skip
            // key and properties. The order of the output is always left, right, top, bottom.
            if (aConditionParams["skip-border-right"] == null)
            {
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
                {
                    sb.Append("border-right" + ":" +
                                this.BorderRightWidth.ToString() + " " +
                                this.BorderRightStyle.ToString() + " " +
                                C1WebColorConverter.ToStringHexColor(this.BorderRightColor) + ";");
                }
                else
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor))
                    {
                        sb.Append("border-right-color" + ":" + C1WebColorConverter.ToStringHexColor(this.BorderRightColor) + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle))
                    {
                        sb.Append("border-right-style" + ":" + this.BorderRightStyle.ToString() + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
                    {
                        sb.Append("border-right-width" + ":" + this.BorderRightWidth.ToString() + ";");
                    }
                }
            }
            // Top side: the "skip-border-top" key, then the shorthand-or-separate choice, exactly
            // as for the left side.
            if (aConditionParams["skip-border-top"] == null)
            {
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
                {
                    sb.Append("border-top" + ":" +
                                this.BorderTopWidth.ToString() + " " +
                                this.BorderTopStyle.ToString() + " " +
                                C1WebColorConverter.ToStringHexColor(this.BorderTopColor) + ";");
                }
                else
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor))
                    {
                        sb.Append("border-top-color" + ":" + C1WebColorConverter.ToStringHexColor(this.BorderTopColor) + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle))
                    {
                        sb.Append("border-top-style" + ":" + this.BorderTopStyle.ToString() + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
                    {
                        sb.Append("border-top-width" + ":" + this.BorderTopWidth.ToString() + ";");
                    }
                }
            }
            // Bottom side: the "skip-border-bottom" key and the same choice between one shorthand
            // and up to three separate declarations.
            if (aConditionParams["skip-border-bottom"] == null)
            {
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle) &&
                    !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
                {
                    sb.Append("border-bottom" + ":" +
                                this.BorderBottomWidth.ToString() + " " +
                                this.BorderBottomStyle.ToString() + " " +
                                C1WebColorConverter.ToStringHexColor(this.BorderBottomColor) + ";");
                }
                else
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor))
                    {
                        sb.Append("border-bottom-color" + ":" + C1WebColorConverter.ToStringHexColor(this.BorderBottomColor) + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle))
                    {
                        sb.Append("border-bottom-style" + ":" + this.BorderBottomStyle.ToString() + ";");
                    }
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
                    {
                        sb.Append("border-bottom-width" + ":" + this.BorderBottomWidth.ToString() + ";");
                    }
                }
            }
            // With nothing set, or with every side skipped, the result is an empty string, not
            // null.
            return sb.ToString();
		}

        /// <summary>
        /// Fills out HtmlTextWriter with CSS styles.
        /// </summary>
        public virtual void AddAttributesToRender(HtmlTextWriter w, global::System.Web.UI.WebControls.WebControl owner, Hashtable aConditionParams)
		{
			// The whole write runs inside a catch that ignores every exception. If one helper call
			// throws, the attributes already written stay on the writer, the later sides are not
			// written, and the caller gets no error.
			try
			{
				// With no writer there is nothing to render to, so the method returns without
				// reading any property.
				if (w == null)
					return;

				// A null table turns into an empty one, so a call with no conditions renders all
				// four sides.
				if (aConditionParams == null) 
					aConditionParams = new Hashtable();

                // The skip keys and the choice between shorthand and separate values are the same
                // as in StyleStringUsingConditionParams, but each declaration goes to the writer
                // through the helper, with no semicolon added here.
                if (aConditionParams["skip-border-left"] == null)
                {
                    // All three left values must pass the helper's check before the single
                    // border-left attribute is used in place of three separate ones.
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
                    {
                        // The shorthand value has the same width, style, color order as in the
                        // string builder, so both outputs describe a side in the same way.
                        CssStyleTranslatorHelper.AddStyleAttribute(w, "border-left", 
                                                                            this.BorderLeftWidth.ToString() + " " +
                                                                            this.BorderLeftStyle.ToString() + " " +
                                                                            C1WebColorConverter.ToStringHexColor(this.BorderLeftColor));                                                                                    
                    }
                    else
                    {
                        // Only the left values that pass the check are written, each under its own
                        // border-left-* name.
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-left-color", C1WebColorConverter.ToStringHexColor(this.BorderLeftColor));
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-left-style", this.BorderLeftStyle.ToString());
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-left-width", this.BorderLeftWidth.ToString());
                        }
                    }
                }
                // The right side follows the left side's rules, with the key "skip-border-right".
                if (aConditionParams["skip-border-right"] == null)
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
                    {
                        CssStyleTranslatorHelper.AddStyleAttribute(w, "border-right",
                                                                            this.BorderRightWidth.ToString() + " " +
                                                                            this.BorderRightStyle.ToString() + " " +
                                                                            C1WebColorConverter.ToStringHexColor(this.BorderRightColor));
                    }
                    else
                    {
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-right-color", C1WebColorConverter.ToStringHexColor(this.BorderRightColor));
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-right-style", this.BorderRightStyle.ToString());
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-right-width", this.BorderRightWidth.ToString());
                        }
                    }
                }
                // The top side follows the same rules, with the key "skip-border-top".
                if (aConditionParams["skip-border-top"] == null)
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
                    {
                        CssStyleTranslatorHelper.AddStyleAttribute(w, "border-top",
                                                                            this.BorderTopWidth.ToString() + " " +
                                                                            this.BorderTopStyle.ToString() + " " +
                                                                            C1WebColorConverter.ToStringHexColor(this.BorderTopColor));
                    }
                    else
                    {
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-top-color", C1WebColorConverter.ToStringHexColor(this.BorderTopColor));
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-top-style", this.BorderTopStyle.ToString());
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-top-width", this.BorderTopWidth.ToString());
                        }
                    }
                }
                // The bottom side is last and follows the same rules, with the key
                // "skip-border-bottom".
                if (aConditionParams["skip-border-bottom"] == null)
                {
                    if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle) &&
                        !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
                    {
                        CssStyleTranslatorHelper.AddStyleAttribute(w, "border-bottom",
                                                                            this.BorderBottomWidth.ToString() + " " +
                                                                            this.BorderBottomStyle.ToString() + " " +
                                                                            C1WebColorConverter.ToStringHexColor(this.BorderBottomColor));
                    }
                    else
                    {
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-bottom-color", C1WebColorConverter.ToStringHexColor(this.BorderBottomColor));
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-bottom-style", this.BorderBottomStyle.ToString());
                        }
                        if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(w, "border-bottom-width", this.BorderBottomWidth.ToString());
                        }
                    }
                }
			}
			catch
			{
			}
		}

        /// <summary>
        /// Fills out HtmlTextWriter with CSS styles.
        /// </summary>
        public virtual void AddAttributesToRender(HtmlTextWriter w, global::System.Web.UI.WebControls.WebControl owner)
        {
            // This overload passes null conditions, so every side is rendered.
            AddAttributesToRender(w, owner, null);
        }

        /// <summary>
        /// This method rewrites a style collection so that the whole-border entries become per-side
        /// entries. Any per-side value set on this object overrides the whole-border one. It reads
        /// no skip conditions, so all four sides are always processed.
        /// </summary>
        internal void FillStyleAttributes(CssStyleCollection attributes,
			IUrlResolutionService urlResolver)
		{

			// The whole-border values are read before anything is removed, so they stay available
			// below as fallbacks for each side.
			string borderColor = (string)attributes[HtmlTextWriterStyle.BorderColor];
			string borderStyle = (string)attributes[HtmlTextWriterStyle.BorderStyle];
			string borderWidth = (string)attributes[HtmlTextWriterStyle.BorderWidth];


			// The whole-border entries are removed so that they do not remain in the collection
			// next to the per-side entries written below.
			if (borderColor != null)
				attributes.Remove(HtmlTextWriterStyle.BorderColor);

			if (borderStyle != null)
				attributes.Remove(HtmlTextWriterStyle.BorderStyle);

			if (borderWidth != null)
				attributes.Remove(HtmlTextWriterStyle.BorderWidth);

            // When all three left values are usable, the left side gets one border-left shorthand,
            // and the saved whole-border values are not used for that side.
            if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
            {
				attributes.Add("border-left", this.BorderLeftWidth.ToString()	+ " " +
													this.BorderLeftStyle.ToString()	+ " " +
													C1WebColorConverter.ToStringHexColor(this.BorderLeftColor));
			}
			else
			{
                // Here each left value is chosen separately, in this order: this object's own
                // value, then the removed whole-border value, then nothing. For example, if only a
                // left color is set here and the collection held border-style "solid", the left
                // side gets its own color and border-left-style "solid".
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftColor))
                {
					attributes.Add("border-left-color",	C1WebColorConverter.ToStringHexColor(this.BorderLeftColor));
				}
				else if (borderColor != null)
				{
					attributes.Add("border-left-color",	borderColor);
				}

                // The style falls back the same way as the color: the left style set here, then
                // the removed border-style entry.
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftStyle))
                {
					attributes.Add("border-left-style",	this.BorderLeftStyle.ToString());
				}
				else if (borderStyle != null)
				{
					attributes.Add("border-left-style",	borderStyle);
				}

                // The width falls back the same way: the left width set here, then the removed
                // border-width entry.
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderLeftWidth))
                {
					attributes.Add("border-left-width",	this.BorderLeftWidth.ToString());
				}
				else if (borderWidth != null)
				{
					attributes.Add("border-left-width",	borderWidth);
				}
			}

            // The right side repeats the same choices. So if none of the side properties is set,
            // each removed whole-border value is copied to all four sides. For example,
            // border-color "red" becomes four per-side color entries.
            if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
            {
				attributes.Add("border-right", this.BorderRightWidth.ToString()	+ " " +
													this.BorderRightStyle.ToString()	+ " " +
													C1WebColorConverter.ToStringHexColor(this.BorderRightColor));
			}
			else
			{
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightColor))
                {
					attributes.Add("border-right-color",	C1WebColorConverter.ToStringHexColor(this.BorderRightColor));
				}
				else if (borderColor != null)
				{
					attributes.Add("border-right-color",	borderColor);
				}

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightStyle))
                {
					attributes.Add("border-right-style",	this.BorderRightStyle.ToString());
				}
				else if (borderStyle != null)
				{
					attributes.Add("border-right-style",	borderStyle);
				}

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderRightWidth))
                {
					attributes.Add("border-right-width",	this.BorderRightWidth.ToString());
				}
				else if (borderWidth != null)
				{
					attributes.Add("border-right-width",	borderWidth);
				}
			}

            // The top side uses the same shorthand test and the same fallbacks to the saved
            // whole-border values.
            if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
            {
				attributes.Add("border-top", this.BorderTopWidth.ToString()	+ " " +
											this.BorderTopStyle.ToString()	+ " " +
											C1WebColorConverter.ToStringHexColor(this.BorderTopColor));
			}
			else
			{
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopColor))
                {
					attributes.Add("border-top-color",	C1WebColorConverter.ToStringHexColor(this.BorderTopColor));
				}
				else if (borderColor != null)
				{
					attributes.Add("border-top-color",	borderColor);
				}

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopStyle))
                {
					attributes.Add("border-top-style",	this.BorderTopStyle.ToString());
				}
				else if (borderStyle != null)
				{
					attributes.Add("border-top-style",	borderStyle);
				}

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderTopWidth))
                {
					attributes.Add("border-top-width",	this.BorderTopWidth.ToString());
				}
				else if (borderWidth != null)
				{
					attributes.Add("border-top-width",	borderWidth);
				}
			}

            // The bottom side is last and makes the same choices. After it, the collection holds
            // only per-side border entries and no whole-border ones.
            if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle) &&
                !CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
            {
				attributes.Add("border-bottom", this.BorderBottomWidth.ToString()	+ " " +
											this.BorderBottomStyle.ToString()	+ " " +
											C1WebColorConverter.ToStringHexColor(this.BorderBottomColor));
            }
            else
            {
                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomColor))
                {
                    attributes.Add("border-bottom-color", C1WebColorConverter.ToStringHexColor(this.BorderBottomColor));
                }
                else if (borderColor != null)
                {
                    attributes.Add("border-bottom-color", borderColor);
                }

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomStyle))
                {
                    attributes.Add("border-bottom-style", this.BorderBottomStyle.ToString());
                }
                else if (borderStyle != null)
                {
                    attributes.Add("border-bottom-style", borderStyle);
                }

                if (!CssStyleTranslatorHelper.IsValueEmptyOrNotSupported(this.BorderBottomWidth))
                {
                    attributes.Add("border-bottom-width", this.BorderBottomWidth.ToString());
                }
                else if (borderWidth != null)
                {
                    attributes.Add("border-bottom-width", borderWidth);
                }
            }
		}

		/// <summary>
		/// Copies non-blank elements from the specified BorderDetailedStyle object 
		/// to this style object. 
		/// </summary> 
		public void CopyFrom(BorderDetailedStyle s)
		{
			// A null source changes nothing.
			if (s == null) return;

			// Properties are copied by key presence, not by value. Any property set on the source,
			// even to Color.Empty, NotSet or a zero width, overwrites this object. Properties not
			// set on the source are left as they are here.
			if (s.IsSet("BorderLeftColor"))
				this.BorderLeftColor = s.BorderLeftColor;

			if (s.IsSet("BorderRightColor"))
				this.BorderRightColor = s.BorderRightColor;

			if (s.IsSet("BorderTopColor"))
				this.BorderTopColor = s.BorderTopColor;

			if (s.IsSet("BorderBottomColor"))
				this.BorderBottomColor = s.BorderBottomColor;

			if (s.IsSet("BorderLeftStyle"))
				this.BorderLeftStyle = s.BorderLeftStyle;

			if (s.IsSet("BorderRightStyle"))
				this.BorderRightStyle = s.BorderRightStyle;

			if (s.IsSet("BorderTopStyle"))
				this.BorderTopStyle = s.BorderTopStyle;

			if (s.IsSet("BorderBottomStyle"))
				this.BorderBottomStyle = s.BorderBottomStyle;

			// The copied widths pass through this object's width setters, so a negative source
			// width would be dropped and not copied.
			if (s.IsSet("BorderLeftWidth"))
				this.BorderLeftWidth = s.BorderLeftWidth;

			if (s.IsSet("BorderRightWidth"))
				this.BorderRightWidth = s.BorderRightWidth;

			if (s.IsSet("BorderTopWidth"))
				this.BorderTopWidth = s.BorderTopWidth;

			if (s.IsSet("BorderBottomWidth"))
				this.BorderBottomWidth = s.BorderBottomWidth;
		}

		/// <summary>
		/// Copies non-blank elements from the specified BorderDetailedStyle object 
		/// that are not yet set in this style object.
		/// </summary> 
		public void MergeWith(BorderDetailedStyle s)
		{
			// A null source leaves this object unchanged.
			if (s == null) return;

			// A value is taken only when the source has it set and this object does not, so values
			// already here always win. For example, if both have a left color but only the source
			// has a top color, only the top color is copied.
			if (s.IsSet("BorderLeftColor") && (!this.IsSet("BorderLeftColor")))
				this.BorderLeftColor = s.BorderLeftColor;

			if (s.IsSet("BorderRightColor") && (!this.IsSet("BorderRightColor")))
				this.BorderRightColor = s.BorderRightColor;

			if (s.IsSet("BorderTopColor") && (!this.IsSet("BorderTopColor")))
				this.BorderTopColor = s.BorderTopColor;

			if (s.IsSet("BorderBottomColor") && (!this.IsSet("BorderBottomColor")))
				this.BorderBottomColor = s.BorderBottomColor;


			if (s.IsSet("BorderLeftStyle") && (!this.IsSet("BorderLeftStyle")))
				this.BorderLeftStyle = s.BorderLeftStyle;

			if (s.IsSet("BorderRightStyle") && (!this.IsSet("BorderRightStyle")))
				this.BorderRightStyle = s.BorderRightStyle;

			if (s.IsSet("BorderTopStyle") && (!this.IsSet("BorderTopStyle")))
				this.BorderTopStyle = s.BorderTopStyle;

			if (s.IsSet("BorderBottomStyle") && (!this.IsSet("BorderBottomStyle")))
				this.BorderBottomStyle = s.BorderBottomStyle;


			if (s.IsSet("BorderLeftWidth") && (!this.IsSet("BorderLeftWidth")))
				this.BorderLeftWidth = s.BorderLeftWidth;

			if (s.IsSet("BorderRightWidth") && (!this.IsSet("BorderRightWidth")))
				this.BorderRightWidth = s.BorderRightWidth;

			if (s.IsSet("BorderTopWidth") && (!this.IsSet("BorderTopWidth")))
				this.BorderTopWidth = s.BorderTopWidth;

			if (s.IsSet("BorderBottomWidth") && (!this.IsSet("BorderBottomWidth")))
				this.BorderBottomWidth = s.BorderBottomWidth;


		}

		/// <summary>
		/// Resets the style to empty
		/// </summary> 
		public void Reset()
		{
			// Removing the keys makes every getter fall back to its default: Color.Empty, NotSet
			// or Unit.Empty. After this, IsSet is false for all twelve properties, so MergeWith
			// will fill any of them and CopyFrom will not read them as set.
			if (this.IsSet("BorderLeftColor"))
				this.ownerViewState.Remove("BorderLeftColor");

			if (this.IsSet("BorderRightColor"))
				this.ownerViewState.Remove("BorderRightColor");

			if (this.IsSet("BorderTopColor"))
				this.ownerViewState.Remove("BorderTopColor");

			if (this.IsSet("BorderBottomColor"))
				this.ownerViewState.Remove("BorderBottomColor");


			if (this.IsSet("BorderLeftStyle"))
				this.ownerViewState.Remove("BorderLeftStyle");

			if (this.IsSet("BorderRightStyle"))
				this.ownerViewState.Remove("BorderRightStyle");

			if (this.IsSet("BorderTopStyle"))
				this.ownerViewState.Remove("BorderTopStyle");

			if (this.IsSet("BorderBottomStyle"))
				this.ownerViewState.Remove("BorderBottomStyle");


			if (this.IsSet("BorderLeftWidth"))
				this.ownerViewState.Remove("BorderLeftWidth");

			if (this.IsSet("BorderRightWidth"))
				this.ownerViewState.Remove("BorderRightWidth");

			if (this.IsSet("BorderTopWidth"))
				this.ownerViewState.Remove("BorderTopWidth");

			if (this.IsSet("BorderBottomWidth"))
				this.ownerViewState.Remove("BorderBottomWidth");

        }
		
		#endregion


		#region System.Object overrides

		/// <summary>
		/// Presence in the owner's bag is the only test of whether a value is set. The key strings
		/// used here, in the properties and in Reset must stay identical, or a property will always
		/// read as unset.
		/// </summary>
		private bool IsSet(string propName)
		{
			return (this.ownerViewState[propName] != null);
		}

		#endregion


        /// <summary>
		/// Returns a string containing all property values. 
		/// </summary> 
		public override string ToString()
		{
			// The result is the full style text for all four sides, so an object with nothing set
			// prints as an empty string.
			return this.StyleString;
		}

        /// <summary>
        /// The IStateManager members keep no state of their own. Tracking always reports false,
        /// loading ignores its input, and saving returns a fresh empty object, because the values
        /// already live in the owner's bag.
        /// </summary>
        [Browsable(false)]
        public bool IsTrackingViewState
        {
            get { return false; }
        }

        public void LoadViewState(object state)
        {
        }

        public object SaveViewState()
        {
            return new Object();
        }

        public void TrackViewState()
        {
        }
    }
	#endregion
}
