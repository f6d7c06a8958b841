using System;
using System.Text;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    ///  Provides GS1 Composite 2D component. 
    /// </summary>
    public class GS1CompositeOptions : BarCodeOptionsBase
    {
        #region Private member
        /// <summary>
        /// Key names used only by ToString here. There is no string constructor in this class to
        /// parse them back.
        /// </summary>
        const string Option_Type = "Type";
        const string Option_Value = "Value";

        const GS1CompositeType c_DefType = GS1CompositeType.None;

        GS1CompositeType _type;
        internal const char FNC1 = '\x2000';
        /// <summary>
        /// Starts empty rather than null so ShouldSerialize and ToString treat an unset value as
        /// the default.
        /// </summary>
        string _value = string.Empty;
        #endregion
        #region Constructor
        /// <summary>
        /// Create a new instance of <see cref="GS1CompositeOptions"/>.
        /// </summary>
        public GS1CompositeOptions() {

        }

        internal GS1CompositeOptions(GS1CompositeType type, string value)
            :this()
        {
            _type = type;
            // A null value is stored as empty.
            _value = value ?? string.Empty;                                               
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Serialization method producing XML for code saving requirements.
        /// </summary>
        /// <returns>
        /// True if any parameters deviate from defaults, False otherwise.
        /// </returns>
        protected bool ShouldSerializeValue()
        {
            // Both null and empty count as the default, so either leaves Value unsaved.
            return !string.IsNullOrEmpty(_value);
        }
        /// <summary>
        /// Resets Value to the default.
        /// </summary>
        protected void ResetValue()
        {
            _value = string.Empty;
        }
        /// <summary>
        /// Serialization method producing XML for code saving requirements.
        /// </summary>
        /// <returns>
        /// True if any parameters deviate from defaults, False otherwise.
        /// </returns>
        public bool ShouldSerialize()
        {
            return _type != c_DefType ||
                ShouldSerializeValue();
        }

        /// <summary>
        /// Resets values to the defaults
        /// </summary>
        public void Reset()
        {
            // Fields are set directly, so no notification is raised.
            _type = c_DefType;
            _value = string.Empty;
        }
        /// <summary>
        /// Gets or sets the Composite 2D component type.
        /// <para>None: indicates the barcode is stand-alone.</para>
        /// <para>CCA: indicates the type is CC-A.</para>
        /// <para>CCB: indicates the type is CC-B.</para>
        /// <para>CCC: indicates the type is CC-C.</para>
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefType)]
        public GS1CompositeType Type
        {
            get { return _type; }
            set {
                if (_type != value)
                {
                    _type = value;
                    this.NotifyChangeValue();
                }
            }
        }
        /// <summary>
        /// Gets or sets the value of the Composite 2D component.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set {
                // Unlike the internal constructor, null is stored as given here; the serialization
                // and ToString checks treat it the same as empty.
                if (_value != value)
                {
                    _value = value;
                    this.NotifyChangeValue();
                }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns a string that describes the object.
        /// </summary>
        /// <returns>A <see cref="String"/> that describes the object.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            if (_type != c_DefType)
                sb.Append(string.Format(", {0}={1}", Option_Type, _type));

            // The value is written raw, so a value containing commas or '=' cannot be split back
            // into the same entries.
            if (!string.IsNullOrEmpty(_value))
                sb.Append(string.Format(", {0}={1}", Option_Value, _value));

            if (sb.Length > 2)
                return sb.ToString().Substring(2);
            return string.Empty;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns> A <see cref="GS1CompositeOptions"/> instance that is a copy of this instance.</returns>
        public override object Clone()
        {
            GS1CompositeOptions options = new GS1CompositeOptions();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Init the options according to the specified options.
        /// </summary>
        /// <param name="source">The specified BarCode.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            var options = source as GS1CompositeOptions;
            if (options == null)
                return;

            // Strings are immutable, so sharing the reference is enough for a copy.
            this._type = options._type;
            this._value = options._value;
            this.NotifyChangeValue();
        }

        #endregion
        #region Internal BarEngine method
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
                return;

            // Value is not pushed to the engine here, only the type and the column count.
            engine.GS1CompositeType = this.Type;
            // The column count depends on the engine's current code type, so this must run after
            // the code type is set.
            engine.GS1CompositeColumn = GetCompositeColumn((CodeType)engine.CodeType);
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static int GetCompositeColumn(CodeType codeType)
        {
            // Only the RSS code types listed here get a nonzero column count: 2 for the stacked
            // forms, 3 for Limited and 4 for the others. Every other code type returns 0.
            switch (codeType)
            {
                case CodeType.RSS14Stacked:
                case CodeType.RSS14StackedOmnidirectional:
                    return 2;
                case CodeType.RSSLimited:
                    return 3;
                case CodeType.RSS14:
                case CodeType.RSS14Truncated:
                case CodeType.RSSExpanded:
                case CodeType.RSSExpandedStacked:
                    return 4;
                default:
                    return 0;
            }
        }
        #endregion
    }
}
