/*
 * Holds a chart legend's settings: position, text, style, entry orientation, 2D group order, and
 * the 3D separator, type and number format. Each setter stores the new value and raises a change
 * notification named by a string constant, but only when the value differs. A nested props table
 * registers one writer and reader pair per setting under those same constants, and these work on
 * the backing fields directly. IsDefault and AssignFrom walk the same fields. The style object
 * belongs to the legend for its whole life, and its own changes are reported as a change of Style.
 */
using System;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    ///     Represents legend in the Chart.
    /// </summary>
    public class ChartLegend : ChartRect
    {
        /// <summary>
        /// These names serve both as change-notification names and as the keys under which the
        /// props table writes and reads each value, so renaming one changes the serialized name.
        /// </summary>
        const string c_Compass              = "Compass";
        const string c_Style                = "Style";
        const string c_Text                 = "Text";
        const string c_Orienntation         = "Orientation";
        const string c_Reversed             = "Reversed";
        const string c_Separator            = "Separator";
        const string c_Type                 = "Type";
        const string c_FormatString         = "FormatString";

        /// <summary>
        /// Each default is shared by the field initializers, the DefaultValue attributes, IsDefault
        /// and the props table writers, so one edit here keeps all four consistent.
        /// </summary>
        const ChartCompass c_DefCompass                                 = ChartCompass.East;
        const string c_DefText                                          = "";
        const ChartLegendOrientation c_DefOrientation                   = ChartLegendOrientation.Auto;
        const bool c_DefReversed                                        = false;
        const Chart3DLegendSeparator c_DefSeparator                     = Chart3DLegendSeparator.Ellipsis;
        const Chart3DLegendType c_DefType                               = Chart3DLegendType.Continuous;
        const string c_DefFormatString                                  = "";

        /// <summary>
        /// The owning chart is fixed at construction; Init reads its DefaultStyle.
        /// </summary>
        readonly ChartField _chart;
        ChartCompass _compass = c_DefCompass;
        /// <summary>
        /// Readonly and with no property setter, so reset, copy and load all act on this one
        /// instance and the handler attached in Init stays attached.
        /// </summary>
        readonly ChartStyle _style = new ChartStyle();
        string _text = c_DefText;
        ChartLegendOrientation _orientation = c_DefOrientation;
        /// <summary>
        /// Only code inside this assembly can create a legend. _chart must be set before Init runs,
        /// because Init dereferences it.
        /// </summary>
        internal ChartLegend(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        void Init()
        {
            // The legend starts with a default visibility of false.
            SetDefaultVisible(false);
            // Makes the chart's DefaultStyle the base of the legend style.
            _style.SetBaseStyle(_chart.DefaultStyle);
            // The delegate ignores the event arguments, so any change inside the style surfaces as
            // a single Style change on the legend.
            _style.PropertyChanged += delegate { OnPropertyChanged(c_Style); };
        }

        internal ChartField Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// Gets or sets the general positioning of the legend.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Compass", "Gets or sets the general positioning of the legend.")]
        [DefaultValue(c_DefCompass)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartCompass Compass
        {
            get { return _compass; }
            set
            {
                // The equality guard suppresses redundant notifications; for example, assigning
                // East while the value is already East raises nothing.
                if (_compass == value)
                    return;
                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        /// <summary>
        /// Gets the legend style.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Style", "The legend style.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style { get { return _style; } }
        /// <summary>
        /// Style is an object, so it carries no DefaultValue attribute. The designer finds this
        /// ShouldSerialize method and ResetStyle by name through reflection, and the props table
        /// writer also calls it.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
        }
        private void ResetStyle()
        {
            // This resets the existing style in place rather than replacing it.
            _style.ResetProperties();
        }
        /// <summary>
        /// Gets or sets the legend text.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Text", "The legend text.")]
        [DefaultValue(c_DefText)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get { return _text; }
            set
            {
                // Strings compare by value. Assigning null while the text is "" counts as a
                // change, and null is stored.
                if (_text == value)
                    return;
                _text = value;
                OnPropertyChanged(c_Text);
            }
        }
        /// <summary>
        /// Gets or sets the orientation of the legend entries.
        /// </summary>

        [C1Description(typeof(AttrStrings), "ChartLegend.Orientation", "The orientation of the legend entries.")]
        [DefaultValue(c_DefOrientation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLegendOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value)
                    return;
                _orientation = value;
                // The notification uses c_Orienntation as spelled; it must match the props table
                // key.
                OnPropertyChanged(c_Orienntation);
            }
        }

        /// <summary>
        /// Backs Legend2DReversed, but its notification and serialization key is c_Reversed, not
        /// the property name.
        /// </summary>
        bool _reversed = c_DefReversed;
        /// <summary>
        /// Gets or sets the order of the <see cref="ChartGroups2D"/> in the legend of a 2D chart.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Legend2DReversed", "The order of the ChartGroups2D in the legend of a 2D chart.")]
        [DefaultValue(c_DefReversed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Legend2DReversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed == value)
                    return;
                _reversed = value;
                OnPropertyChanged(c_Reversed);
            }
        }
        /// <summary>
        /// Backs Legend3DSeparator and is keyed by c_Separator.
        /// </summary>
        Chart3DLegendSeparator _separator = c_DefSeparator;
        /// <summary>
        /// Gets or sets a separator between range values of a stepped legend of a 3D chart.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Legend3DSeparator", "The separator between range values of a stepped legend of a 3D chart.")]
        [DefaultValue(c_DefSeparator)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DLegendSeparator Legend3DSeparator
        {
            get { return _separator; }
            set
            {
                if (_separator == value)
                    return;
                _separator = value;
                OnPropertyChanged(c_Separator);
            }
        }
        /// <summary>
        /// Backs Legend3DType and is keyed by c_Type.
        /// </summary>
        Chart3DLegendType _type = c_DefType;
        /// <summary>
        /// Gets or sets the type of a 3D chart legend.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Legend3DType", "The type of a 3D chart legend.")]
        [DefaultValue(c_DefType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DLegendType Legend3DType
        {
            get { return _type; }
            set
            {
                if (_type == value)
                    return;
                _type = value;
                OnPropertyChanged(c_Type);
            }
        }
        /// <summary>
        /// Backs Legend3DFormatString and is keyed by c_FormatString.
        /// </summary>
        string _formatString = c_DefFormatString;
        /// <summary>
        /// Gets or sets the 3D chart legend format string for numerical values.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLegend.Legend3DFormatString", "The 3D chart legend format string for numerical values.")]
        [DefaultValue(c_DefFormatString)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Legend3DFormatString
        {
            get { return _formatString; }
            set
            {
                if (_formatString == value)
                    return;
                _formatString = value;
                OnPropertyChanged(c_FormatString);
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // True only when the base part and every field equal their defaults. The style is
                // checked through its own IsDefault rather than by reference.
                return base.IsDefault
                    && _compass == c_DefCompass
                    && _style.IsDefault
                    && _text == c_DefText
                    && _orientation == c_DefOrientation
                    && _reversed == c_DefReversed
                    && _separator == c_DefSeparator
                    && _type == c_DefType
                    && _formatString == c_DefFormatString;
            }
        }

        /// <summary>
        /// A source that is not a ChartLegend copies only the base part. The fields are assigned
        /// directly instead of through the setters, so the setters' per-property notifications are
        /// not raised here.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartLegend;
            if (src == null)
                return;
            _compass = src._compass;
            _text = src._text;
            // Copies into the existing style rather than taking the source's instance, so the two
            // legends never share one style.
            _style.AssignFrom(src._style);
            _orientation = src._orientation;
            _reversed = src._reversed;
            _separator = src._separator;
            _type = src._type;
            _formatString = src._formatString;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            // Every legend returns the same static table.
            return s_PropsTable;
        }

        /// <summary>
        /// One table instance, built once, serves all legends because its delegates receive the
        /// target object as a parameter.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : ChartRect.PropsTable<ChartLegend>
        {

            public PropsTable()
            {
                // Each writer passes the default constant alongside the value. Each enum reader
                // casts the result of ReadEnum back to the field type.
                RegisterProp(c_Compass,
                    (w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
                    (r, o) => o._compass = (ChartCompass)r.ReadEnum<ChartCompass>());
                // Text is written only when it is neither null nor empty, so both of those values
                // produce no entry.
                RegisterProp(c_Text,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
                    (r, o) => o._text = r.ReadString());
                // Style is written only when ShouldSerializeStyle finds it non-default. The reader
                // fills the existing _style object rather than replacing it, which keeps the
                // readonly field and its change handler intact.
                RegisterProp(c_Style,
                    (w, o) => { 
                        if (o.ShouldSerializeStyle()) 
                            w.WriteObject(c_Style, o._style, false, false);
                    },
                    (r, o) => r.ReadObject(o._style, null));
                RegisterProp(c_Orienntation,
                    (w, o) => w.WriteEnum(c_Orienntation, o._orientation, c_DefOrientation),
                    (r, o) => o._orientation = (ChartLegendOrientation)r.ReadEnum<ChartLegendOrientation>());
                // The Legend2DReversed value is stored under the c_Reversed key, and the reader
                // assigns the field without raising a notification.
                RegisterProp(c_Reversed,
                    (w, o) => w.WriteBool(c_Reversed, o._reversed, c_DefReversed),
                    (r, o) => o._reversed = r.ReadBool());
                RegisterProp(c_Separator,
                    (w, o) => w.WriteEnum(c_Separator, o._separator, c_DefSeparator),
                    (r, o) => o._separator = (Chart3DLegendSeparator)r.ReadEnum<Chart3DLegendSeparator>());
                RegisterProp(c_Type,
                    (w, o) => w.WriteEnum(c_Type, o._type, c_DefType),
                    (r, o) => o._type = (Chart3DLegendType)r.ReadEnum<Chart3DLegendType>());
                // Unlike Text, the format string goes through WriteString with its default
                // constant.
                RegisterProp(c_FormatString,
                    (w, o) => w.WriteString(c_FormatString, o._formatString, c_DefFormatString),
                    (r, o) => o._formatString = r.ReadString());
            }
        }
    }
}
