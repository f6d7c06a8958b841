/*
 * Holds the stroke, fill, font and dash settings for one chart element, tracks which of them
 * differ from their defaults, and raises a property-changed notification whenever one changes. Its
 * font lives in a FontHolder that can inherit from a parent holder, and edits to that holder are
 * forwarded as changes of the style itself. A static props table maps each setting to a write and
 * a read callback for report serialization, and CopyTo pushes the current values onto a
 * BeldaTor.FlexChart.ChartStyle. Ownership goes through IStyleOwner, so Field is whatever the
 * owner reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using SmartAssembly.Attributes;
using SD = System.Drawing;
using Sdd = System.Drawing.Drawing2D;
using IOE = System.ComponentModel.EditorBrowsableState;
using C1.Win.BeldaTor.FlexChart;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Encapsulates the style of chart elements.
    /// </summary>
    public class ChartStyle : ChartObject
    {
        #region Private fields
        private const double c_DefStrokeWidth = 15d;

        Color? _strokeColor;        
        /// <summary>
        /// Starts at the same value as c_DefStrokeWidth, so ShouldSerialize, Reset and the
        /// serializer all treat 15 as the unset width.
        /// </summary>
        double _strokeWidth = 15d;
        Color? _fillColor;
        FontHolder _font;
        /// <summary>
        /// Null stands for a solid line; the setter turns an empty array into null, so "no pattern"
        /// has a single representation.
        /// </summary>
        double[] _strokePattern;
        #endregion

        #region Ctors
        internal ChartStyle(IStyleOwner owner, FontHolder parentFontHolder)
        {
            Owner = owner;
            _font = new FontHolder(parentFontHolder);
            // The handler stays attached for the life of the style, so changes made directly on
            // the Font holder still reach this style's listeners.
            _font.PropertyChanged += FontChanged;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// True as soon as any setting differs from its default; for example, a StrokeWidth of 2 or
        /// any non-null FillColor makes the style worth writing.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return _strokeColor.HasValue ||
                _strokeWidth != c_DefStrokeWidth ||
                _fillColor.HasValue ||
                _font.ShouldSerialize() ||
                _strokePattern != null;
        }

        /// <summary>
        /// Restores every setting to the values ShouldSerialize treats as defaults; no change
        /// notification is raised here.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void Reset()
        {
            _strokeColor = null;
            _strokeWidth = c_DefStrokeWidth;
            _fillColor = null;
            _font.Reset();
            _strokePattern = null;
        }

        /// <summary>
        /// Lets the Font property report and restore its default through the font holder's own
        /// state.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// Every ChartStyle instance returns the same static table.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Turns any change on the font holder into a change of this style, so callers only need to
        /// listen to the style.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Re-parents the font holder; unset font attributes then come from the new parent.
        /// </summary>
        internal void SetParentFontHolder(FontHolder value)
        {
            _font.Parent = value;
        }

        internal IStyleOwner Owner
        {
            get { return (IStyleOwner)base.Owner; }
            set { base.Owner = value; }            
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the <see cref="FlexChart.Field"/> that contains the <see cref="ChartStyle"/> object.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            // Null when the style has no owner, otherwise whatever field the owner reports.
            get
            {
                if (Owner != null)
                    return Owner.Field;
                else
                    return null;
            }
        }

        /// <summary>
        /// The color of the stroke.
        /// </summary>
        [DefaultValue((string)null)]
        public Color? StrokeColor
        {
            get { return _strokeColor; }
            set
            {
                // Nullable comparison: setting null over null, or the same colour again, returns
                // without a notification.
                if (_strokeColor == value) return;

                _strokeColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The width of the stroke.
        /// </summary>
        [DefaultValue(c_DefStrokeWidth)]
        public double StrokeWidth
        {
            get { return _strokeWidth; }
            set
            {
                if (_strokeWidth == value) return;

                _strokeWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The fill color.
        /// </summary>
        [DefaultValue((string)null)]
        public Color? FillColor
        {
            get { return _fillColor; }
            set
            {
                if (_fillColor == value) return;

                _fillColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The font attributes.
        /// </summary>
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // AssignFrom copies the values into the existing holder, so the holder instance
                // and its subscription are kept; a false result means nothing changed and no
                // notification is raised.
                if (!_font.AssignFrom(value)) return;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A custom dash style (null indicates to use <see cref="System.Drawing.Drawing2D.DashStyle.Solid"/> style).
        /// The pattern needs to be specified as an array of doubles defining the dash with the first element indicating the length of the dash
        /// drawn (in units of the pen width) and the second element indicating the space.
        /// </summary>
        public double[] StrokePattern
        {
            get { return _strokePattern; }
            set
            {
                if (_strokePattern == value) return; 

                // An empty array such as new double[0] is stored as null, so ShouldSerialize stays
                // false and the pattern is not written.
                _strokePattern = (value != null && value.Length != 0) ? value : null;
                
                OnPropertyChanged();
            }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Copies the values onto the BeldaTor style; the font is passed as the holder's Font value
        /// rather than the holder itself.
        /// </summary>
        [EditorBrowsable(IOE.Never)]        
        public void CopyTo(BeldaTor.FlexChart.ChartStyle dst)
        {
            dst.FillColor = this.FillColor;
            dst.StrokeColor = this.StrokeColor;
            dst.Font = this.Font.Font;
            dst.StrokeWidth = this.StrokeWidth;
            dst.StrokePattern = this.StrokePattern;
        }

        /// <summary>
        /// Returns a style with default values bound to the same owner and parent font holder;
        /// AssignFrom then fills in the values.
        /// </summary>
        public override object CreateSame()
        {
            return new ChartStyle(Owner, _font.Parent);
        }

        /// <summary>
        /// A source that is not a ChartStyle is ignored; fields are written directly, so no change
        /// notification is raised.
        /// </summary>
        public override void AssignFrom(object source)
        {
            var src = source as ChartStyle;

            if (src == null)
                return;

            _fillColor = src._fillColor;
            _font.AssignFrom(src._font);
            _strokeColor = src._strokeColor;
            _strokeWidth = src._strokeWidth;
            _strokePattern = src._strokePattern;
        }
        #endregion

        #region Props table
        /// <summary>
        /// Built once per type and shared by all instances.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Serialization props table for the <see cref="ChartStyle"/> class.
        /// </summary>
        class PropsTable : C1PropsTable<ChartStyle>
        {
            const string c_StrokeColor = "StrokeColor";
            const string c_StrokeWidth = "StrokeWidth";
            const string c_FillColor = "FillColor";
            const string c_Font = "Font";
            const string c_StrokePattern = "StrokePattern";

            public PropsTable()
            {
                RegisterProp(c_StrokeColor,
                    (w, o) => w.WriteNullableColor(c_StrokeColor, o._strokeColor),
                    (r, o) => o._strokeColor = r.ReadNullableColor());

                RegisterProp(c_StrokeWidth,
                    (w, o) => w.WriteDouble(c_StrokeWidth, o._strokeWidth, c_DefStrokeWidth),
                    (r, o) => o._strokeWidth = r.ReadDouble());

                RegisterProp(c_FillColor,
                    (w, o) => w.WriteNullableColor(c_FillColor, o._fillColor),    
                    (r, o) => o._fillColor = r.ReadNullableColor());

                RegisterProp(c_Font,
                    (w, o) => w.WriteFont(c_Font, o._font),
                    (r, o) => r.ReadFont(o._font));

                // The pattern is written only when set; on read the collection comes back as a
                // List<double> and is stored as an array.
                RegisterProp(c_StrokePattern,
                    (w, o) => { if (o._strokePattern != null) w.WriteCollection(c_StrokePattern, o._strokePattern); },
                    (r, o) => o._strokePattern = (r.ReadCollection(null, typeof(List<double>)) as List<double>).ToArray());
            }
        }
        #endregion
    }
}
