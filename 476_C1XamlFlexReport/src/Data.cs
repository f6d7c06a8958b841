#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document.Serialization;
using Windows.UI.Xaml;
using C1.Xaml.FlexReport.ScriptEngine;
#endif
using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    #region SubreportParameterValue

    /// <summary>
    /// Defines a value of a <see cref="SubreportParameter"/>.
    /// </summary>
    /// <include file='help.xml' path='FlexReport/SubreportParameterValue/class/*' />
#if WINFORMS
    public class SubreportParameterValue : C1.Win.BeldaTor.NamedObject, IC1Serializable, IScriptContextProvider
#else
    public class SubreportParameterValue : C1.Xaml.Document.NamedObject, IC1Serializable, IScriptContextProvider
#endif
    {
        #region Fields

        ScriptObjectValue _value;

        const string c_Name = "Name";
        const string c_Value = "Value";

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SubreportParameterValue"/> class.
        /// </summary>
        public SubreportParameterValue()
        {
            // Created once and never replaced. Owner is set so that edits made inside the script
            // value report back through IScriptContextProvider.OnChanged.
            _value = new ScriptObjectValue { Owner = this };
        }

        #endregion

        #region Serialize methods

        private bool ShouldSerializeValue()
        {
            return _value.ShouldSerialize(null);
        }

        private void ResetValue()
        {
            _value.Clear();
        }

        #endregion

        #region Object model

        /// <summary>
        /// Change notification reaches the report only when this value is attached through a
        /// collection, field and report. Detached values change silently.
        /// </summary>
        void OnPropertyChanged()
        {
            var report = ParentReport;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }

        public override object CreateSame()
        {
            return new SubreportParameterValue();
        }

        public override void AssignFrom(object source)
        {
            var value = source as SubreportParameterValue;

            if (value != null)
            {
                Name = value.Name;

                // Copies the source's expression into this object's own script value instead of
                // sharing the source instance.
                _value.AssignFrom(value._value);
            }
        }

        /// <summary>
        /// Walks the chain from value to collection to field to report. It returns null if any link
        /// is missing.
        /// </summary>
        public BraneLia ParentReport
        {
            get
            {
                var @field = this.Field;
                return @field != null ? @field.ParentReport : null;
            }
        }

        /// <summary>
        /// Gets the parent <see cref="SubreportParameterValues"/>.
        /// </summary>
        /// <include file='help.xml' path='FlexReport/SubreportParameterValue/Owner/*' />
        public new SubreportParameterValues Owner
        {
            get { return (SubreportParameterValues)base.Owner; }
        }

        /// <summary>
        /// Gets the report field this <see cref="SubreportParameterValue"/> belongs to.
        /// </summary>
        public SubreportField Field
        {
            get { return Owner != null ? Owner.Owner : null; }
        }

        /// <summary>
        /// Gets or sets a scripting expression to set to the subreport parameter.
        /// </summary>
        /// <include file='help.xml' path='FlexReport/SubreportParameterValue/Value/*' />
        public ScriptObjectValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Copies into the existing script value rather than swapping the instance, so
                // Owner stays set. It notifies only when SetProp reports a change.
                if (_value.SetProp(value))
                    OnPropertyChanged();
            }
        }

        #endregion

        #region Implementation of IScriptContextProvider

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                var report = ParentReport;
                return report != null ? report.ScriptContext : null;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }

        #endregion

        #region IC1Serializable implementation

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            writer.WriteIfNotNullOrEmpty(c_Name, Name);
            // Same test as ShouldSerializeValue, so an empty or default value is left out of the
            // saved definition. Name is skipped too when null or empty.
            if (_value.ShouldSerialize(null))
                writer.WriteObject(c_Value, _value, false, false);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Properties can arrive in any order. Unrecognised names fall through the switch
            // unread.
            while (reader.ReadProp())
            {
                switch (reader.PropName)
                {
                    case c_Name:
                        Name = reader.ReadString();
                        break;
                    case c_Value:
                        // Loads into the existing instance so the Owner link set in the
                        // constructor survives.
                        reader.ReadObject(_value, null);
                        break;
                }
            }
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion
    }

    #endregion

    #region SubreportParameterValues

    /// <summary>
    /// Defines a collection of <see cref="SubreportParameterValue"/> objects.
    /// </summary>
    /// <include file='help.xml' path='FlexReport/SubreportParameterValues/class/*' />
    public class SubreportParameterValues : ReportNamedCollection<SubreportParameterValue>
    {
        public SubreportParameterValues() { }

        public new SubreportField Owner
        {
            get { return (SubreportField)base.Owner; }
            internal set { base.Owner = value; }
        }

        public override BraneLia Report
        {
            // Requires the collection to be attached to a field. With no owner this throws instead
            // of returning null.
            get { return Owner.ParentReport; }
        }
    }

    #endregion
}
