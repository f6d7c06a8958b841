/*
 * Represents a chart title: its text, whether a frame is drawn, its horizontal alignment, and two
 * ChartStyle objects, one for the text and one for the frame. The title owns both styles as their
 * IStyleOwner, so a style resolves its Field through the title to the containing field, and both
 * inherit their font from that field. Default tracking (ShouldSerialize/Reset), copying
 * (AssignFrom/CreateSame) and the static props table cover the scalar settings plus both nested
 * styles. CopyTo pushes all of this onto a BeldaTor.FlexChart.ChartTitle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using SmartAssembly.Attributes;
using IOE = System.ComponentModel.EditorBrowsableState;
using C1.Win.BeldaTor.FlexChart;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents FlexChart title.
    /// </summary>
    public class ChartTitle : ChartObject, IStyleOwner
    {
        #region Private fields
        private const bool c_DefBorder = false;
        private const HorizontalAlignment c_DefHorizontalAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// Null until set; null and empty are both treated as "no content".
        /// </summary>
        string _content;
        bool _border = c_DefBorder;
        ChartStyle _style;
        ChartStyle _borderStyle;
        HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
        #endregion

        #region Ctors
        /// <summary>
        /// Both styles take their parent font from the owning field; with a null owner they get no
        /// parent font.
        /// </summary>
        internal ChartTitle(FlexChartFieldBase owner)
        {
            base.Owner = owner;
            // The title passes itself as the owner, so each style's Field resolves through this
            // title to the containing field.
            _style = new ChartStyle(this, owner == null ? null : owner.Font);
            _borderStyle = new ChartStyle(this, owner == null ? null : owner.Font);
        }
        #endregion

        #region Implementation
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeContent()
        {
            // An empty string counts as unset: Content = "" is not written, and the title reads
            // back with null content.
            return !string.IsNullOrEmpty(_content);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetContent()
        {
            _content = null;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetStyle()
        {
            _style.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeBorderStyle()
        {
            return _borderStyle.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetBorderStyle()
        {
            _borderStyle.Reset();
        }

        /// <summary>
        /// True if the content, border flag, alignment or either style differs from its default.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return ShouldSerializeContent() || _border != c_DefBorder || _horizontalAlignment != c_DefHorizontalAlignment || _style.ShouldSerialize() ||
                _borderStyle.ShouldSerialize();
        }

        /// <summary>
        /// Restores all defaults, including both styles, without raising a change notification.
        /// </summary>
        internal virtual void Reset()
        {
            ResetContent();
            _border = c_DefBorder;
            _horizontalAlignment = c_DefHorizontalAlignment;
            _style.Reset();
            _borderStyle.Reset();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        #region Public properties
        #region Public ChartStyle
        /// <summary>
        /// Gets the <see cref="FlexChart.Field"/> that contains the <see cref="ChartTitle"/> object.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            // The owner set in the constructor is the field itself, so the cast returns it, or
            // null for a clone made by CreateSame.
            get { return (FlexChartFieldBase)Owner; }
        }

        /// <summary>
        /// The Title content.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set 
            {
                // String equality compares by value, so assigning equal text does not raise a
                // notification.
                if (_content == value) return; 

                _content = value;
                OnPropertyChanged(); 
            }
        }

        /// <summary>
        /// A value indicates whether a frame is rendered around the title.
        /// </summary>
        [DefaultValue(c_DefBorder)]
        public bool Border
        {
            get { return _border; }
            set
            {
                if (_border == value) return;

                _border = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The horizontal alignment of the title.
        /// </summary>
        [DefaultValue(c_DefHorizontalAlignment)]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                if (_horizontalAlignment == value) return;

                _horizontalAlignment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="ChartStyle"/> used to render the text.
        /// </summary>
        public ChartStyle Style
        {
            // The style instances are fixed for the title's lifetime; they are changed through
            // their own properties, and AssignFrom and the reader fill them in place.
            get { return _style; }
        }

        /// <summary>
        /// Gets the <see cref="ChartStyle"/> used to render the frame.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get { return _borderStyle; }
        }
        #endregion

        #endregion

        #region ICloneable
        /// <summary>
        /// The cast throws for a source of another type and a null source fails on the first field
        /// access; values are copied directly without change notifications.
        /// </summary>
        public override void AssignFrom(object source)
        {
            var src = (ChartTitle)source;

            _content = src._content;
            _border = src._border;
            _horizontalAlignment = src._horizontalAlignment;
            _style.AssignFrom(src._style);
            _borderStyle.AssignFrom(src._borderStyle);
        }

        public override object CreateSame()
        {
            // The clone has no owner, so its styles start without a parent font.
            return new ChartTitle(null);
        }

        /// <summary>
        /// Copies the scalar settings and delegates both styles to ChartStyle.CopyTo, writing into
        /// the destination's existing style objects.
        /// </summary>
        [EditorBrowsable(IOE.Never)]
        public void CopyTo(BeldaTor.FlexChart.ChartTitle dst)
        {
            dst.Border = _border;
            _borderStyle.CopyTo(dst.BorderStyle);
            dst.Content = _content;
            dst.HorizontalAlignment = _horizontalAlignment;
            _style.CopyTo(dst.Style);
        }
        #endregion

        #region Props table
        /// <summary>
        /// Built once and shared by all ChartTitle instances.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Serialization props table for the <see cref="ChartTitle"/> class.
        /// </summary>
        class PropsTable : C1PropsTable<ChartTitle>
        {
            const string c_Content = "Content";
            const string c_Border = "Border";
            const string c_HorizontalAlignment = "HorizontalAlignment";
            const string c_Style = "Style";
            const string c_BorderStyle = "BorderStyle";

            public PropsTable()
            {
                // The content is written only when non-empty, matching ShouldSerializeContent.
                RegisterProp(c_Content,
                    (w, o) => { if (o.ShouldSerializeContent()) w.WriteString(c_Content, o._content); },
                    (r, o) => o._content = r.ReadString());

                // The default is passed along with the value so the writer can compare against
                // c_DefBorder.
                RegisterProp(c_Border,
                    (w, o) => w.WriteBool(c_Border, o._border, c_DefBorder),
                    (r, o) => o._border = r.ReadBool());

                RegisterProp(c_HorizontalAlignment, (w, o) => w.WriteEnum(c_HorizontalAlignment, o._horizontalAlignment, c_DefHorizontalAlignment),
                    (r, o) => o._horizontalAlignment = r.ReadEnum<HorizontalAlignment>());

                // Each style is written as a nested object only when it differs from its defaults;
                // reading fills the existing instance instead of replacing it.
                RegisterProp(c_Style,
                    (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
                    (r, o) => r.ReadObject(o._style));

                RegisterProp(c_BorderStyle,
                    (w, o) => { if (o.ShouldSerializeBorderStyle()) w.WriteObject(c_BorderStyle, o._borderStyle); },
                    (r, o) => r.ReadObject(o._borderStyle));
            }
        }
        #endregion
    }
}
