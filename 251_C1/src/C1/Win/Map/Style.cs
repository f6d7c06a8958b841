using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents style element appearance.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Style : StyleObject, C1.FlexMap.IMapStyle 
    {
        #region fields
        /// <summary>
        /// Empty colour here means no background fill unless a style sets one; Border.Color also
        /// treats Empty as "not set".
        /// </summary>
        static readonly System.Drawing.Color emptyBack = System.Drawing.Color.Empty;
        static readonly System.Drawing.Color emptyBack2 = System.Drawing.Color.Empty;
        const GradientStyle defGradientStyle = GradientStyle.None;
        static readonly System.Drawing.Color defFore = System.Drawing.Color.Black;
        const System.Drawing.ContentAlignment defAlign = System.Drawing.ContentAlignment.TopLeft;
        /// <summary>
        /// This is a shared Control.DefaultFont instance that every style without its own Font
        /// reads, so it must not be disposed through a style.
        /// </summary>
        static readonly System.Drawing.Font defFont = System.Windows.Forms.Control.DefaultFont;

        readonly Border _Border;
        readonly Line _Stroke;

        /// <summary>
        /// This is the root base style that public and parameterless constructors chain to, so
        /// every Alignment, BackColor, BackColor2, Font, ForeColor and GradientStyle lookup can end
        /// in a value and the casts in the getters do not fail.
        /// </summary>
        static readonly Style _StyleDefault;
        #endregion fields

        #region ctors
        /// <summary>
        /// Static constructor.
        /// </summary>
        static Style()
        {
            // This root is built with neither a base nor a parent, so the six SetValue calls below
            // are its only values.
            _StyleDefault = new Style(null, null);

            // These keys must match the strings used by the property getters; a key missing here
            // leaves that property with no fallback value on the root.
            _StyleDefault.SetValue("Alignment", defAlign);
            _StyleDefault.SetValue("BackColor", emptyBack);
            _StyleDefault.SetValue("BackColor2", emptyBack2);
            _StyleDefault.SetValue("Font", defFont);
            _StyleDefault.SetValue("ForeColor", defFore);
            _StyleDefault.SetValue("GradientStyle", defGradientStyle);
        }

        /// <summary>
        /// A parameterless style draws its defaults from the root style and has no parent to
        /// inherit from.
        /// </summary>
        internal Style() : this(_StyleDefault, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        /// <param name="parentStyle">Specifies the parent style.</param>
        public Style(Style parentStyle) : this(_StyleDefault, parentStyle)
        {
        }

        /// <summary>
        /// The base style supplies fallback values; the parent style supplies inherited ones.
        /// Either may be null, and the root style passes null for both.
        /// </summary>
        internal Style(Style baseStyle, Style parentStyle) : base(baseStyle, parentStyle)
        {
            // Border and Stroke form parallel chains: their base and parent are the matching
            // sub-objects of this style's base and parent. For example, a style whose parent is P
            // gets a Border whose parent is P.Border.
            _Border = new Border(baseStyle == null ? null : baseStyle.Border, parentStyle == null ? null : parentStyle.Border);
            _Stroke = new Line(baseStyle == null ? null : baseStyle.Stroke, parentStyle == null ? null : parentStyle.Stroke);

            // The border and stroke report their changes through this style, so an edit such as
            // Border.Left.Width also raises this style's change notification.
            _Border.SetNotifier(this);
            _Stroke.SetNotifier(this);
        }
        #endregion ctors

        #region properties
        /// <summary>
        /// Gets or sets the alignment of the content.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Alignment", "Gets or sets the alignment of the content.")]
        [NotifyParentProperty(true)]
        public System.Drawing.ContentAlignment Alignment
        {
            // The cast assumes the chain always yields a ContentAlignment, which the root style
            // guarantees.
            get { return (System.Drawing.ContentAlignment)GetValue("Alignment"); }
            set { SetValue("Alignment", value); }
        }

        /// <summary>
        /// Defines if the <see cref="Alignment"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Alignment"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeAlignment()
        {
            return HasValue("Alignment");
        }

        /// <summary>
        /// Resets the <see cref="Alignment"/> property to the default value.
        /// </summary>
        public void ResetAlignment()
        {
            RemoveValue("Alignment");
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.BackColor", "Gets or sets the background color.")]
        [NotifyParentProperty(true)]
        public System.Drawing.Color BackColor
        {
            get { return (System.Drawing.Color)GetValue("BackColor"); }
            set { SetValue("BackColor", value); }
        }

        /// <summary>
        /// Defines if the <see cref="BackColor"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="BackColor"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBackColor()
        {
            return HasValue("BackColor");
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to the default value.
        /// </summary>
        public void ResetBackColor()
        {
            RemoveValue("BackColor");
        }

        /// <summary>
        /// Gets or sets the second gradient background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.BackColor2", "Gets or sets the second gradient background color.")]
        [NotifyParentProperty(true)]
        public System.Drawing.Color BackColor2
        {
            get { return (System.Drawing.Color)GetValue("BackColor2"); }
            set { SetValue("BackColor2", value); }
        }

        /// <summary>
        /// Defines if the <see cref="BackColor2"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="BackColor2"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBackColor2()
        {
            return HasValue("BackColor2");
        }

        /// <summary>
        /// Resets the <see cref="BackColor2"/> property to the default value.
        /// </summary>
        public void ResetBackColor2()
        {
            RemoveValue("BackColor2");
        }

        /// <summary>
        /// Gets or sets the type of gradient background filling.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.GradientStyle", "Gets or sets the type of gradient background filling.")]
        [NotifyParentProperty(true)]
        [DefaultValue(GradientStyle.None)]
        public GradientStyle GradientStyle
        {
            get { return (GradientStyle)GetValue("GradientStyle"); }
            set { SetValue("GradientStyle", value); }
        }

        /// <summary>
        /// Defines if the <see cref="GradientStyle"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="GradientStyle"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeGradientStyle()
        {
            return HasValue("GradientStyle");
        }

        /// <summary>
        /// Resets the <see cref="GradientStyle"/> property to the default value.
        /// </summary>
        public void ResetGradientStyle()
        {
            RemoveValue("GradientStyle");
        }

        /// <summary>
        /// Gets or sets the font object.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Font", "Gets or sets the font object.")]
        [NotifyParentProperty(true)]
        public System.Drawing.Font Font
        {
            // This never returns null through the root style, because the root holds the default
            // font and the setter rejects null.
            get { return (System.Drawing.Font)GetValue("Font"); }
            set
            {
                // Null is rejected so that a font cleared in the designer goes through ResetFont
                // instead, which drops the local value and falls back to the parent or root.
                if (value == null)
                    throw new System.ArgumentNullException();

                SetValue("Font", value);
            }
        }

        /// <summary>
        /// Defines if the <see cref="Font"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Font"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeFont()
        {
            return HasValue("Font");
        }

        /// <summary>
        /// Resets the <see cref="Font"/> property to the default value.
        /// </summary>
        public void ResetFont()
        {
            RemoveValue("Font");
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.ForeColor", "Gets or sets the foreground color.")]
        [NotifyParentProperty(true)]
        public System.Drawing.Color ForeColor
        {
            get { return (System.Drawing.Color)GetValue("ForeColor"); }
            set { SetValue("ForeColor", value); }
        }

        /// <summary>
        /// Defines if the <see cref="ForeColor"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="ForeColor"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeForeColor()
        {
            return HasValue("ForeColor");
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"/> property to the default value.
        /// </summary>
        public void ResetForeColor()
        {
            RemoveValue("ForeColor");
        }

        /// <summary>
        /// Gets the border object for this style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Border", "Gets the border object.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border
        {
            get { return _Border; }
        }

        /// <summary>
        /// Defines if the <see cref="Border"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Border"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBorder()
        {
            // The border is serialized as content only while it, or one of its sides or corners,
            // holds local values.
            return _Border.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Border"/> property.
        /// </summary>
        public void ResetBorder()
        {
            // Clearing does not replace the Border instance, so references held by callers stay
            // valid; NotifyChanges is raised here because ClearValues alone is not shown to
            // notify.
            _Border.ClearValues();
            NotifyChanges();
        }

        /// <summary>
        /// Gets the line object for stroke line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Stroke", "Gets the line object for stroke line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Stroke
        {
            get { return _Stroke; }
        }

        /// <summary>
        /// Defines if the <see cref="Stroke"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Stroke"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeStroke()
        {
            return _Stroke.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Stroke"/> property.
        /// </summary>
        public void ResetStroke()
        {
            _Stroke.ClearValues();
            NotifyChanges();
        }

        #endregion properties

        /// <summary>
        /// Re-parenting must also re-parent Border and Stroke, or they would keep inheriting from
        /// the old parent style.
        /// </summary>
        internal override void SetParentStyle(StyleObject styleHolder)
        {
            // A holder that is not a Style becomes null here, which detaches this style and its
            // sub-objects from any parent.
            Style style = styleHolder as Style;
            base.SetParentStyle(style);
            _Border.SetParentStyle(style == null ? null : style._Border);
            _Stroke.SetParentStyle(style == null ? null : style._Stroke);
        }

        internal override bool HasLocalValues()
        {
            // A style counts as modified when its own values, its border or its stroke hold local
            // values.
            return base.HasLocalValues() || ShouldSerializeBorder() || ShouldSerializeStroke();
        }

        internal override void ClearValues()
        {
            // The base values are cleared first; ResetBorder and ResetStroke then each raise a
            // change notification.
            base.ClearValues();
            ResetBorder();
            ResetStroke();
        }
    }
}
