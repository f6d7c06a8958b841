using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.ScriptEngine;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Value and the corresponding label.
    /// </summary>
    public class ReportLabeledValue:IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
    {
        private static PropsTable s_PropsTable = new PropsTable();

        private ReportLabeledValues _owner;
        private ScriptObjectValue _value;
        private ScriptStringValue _label;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLabeledValue"/> class.
        /// </summary>
        public ReportLabeledValue()
        {
            // Each script value gets this object as Owner, so a change made through it reaches
            // OnChanged below and flags the report.
            _value = new ScriptObjectValue() { Owner = this };
            _label = new ScriptStringValue() { Owner = this };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLabeledValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="label">The label.</param>
        public ReportLabeledValue(object value, string label)
            : this()
        {
            _value.Value = value;
            _label.Value = label;
        }

        /// <summary>
        /// Does nothing while the value is not attached to a report, such as during construction or
        /// before it is added to a collection.
        /// </summary>
        internal void OnPropertyChanged()
        {
            var report = ParentReport;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Copies the value and the label from another object.
        /// </summary>
        /// <param name="source">The source object.</param>
        public void AssignFrom(ReportLabeledValue source)
        {
            // Copies into the existing script value objects rather than replacing them, so their
            // Owner stays this instance.
            _value.AssignFrom(source._value);
            _label.AssignFrom(source._label);
        }

        /// <summary>
        /// Gets the owner collection.
        /// </summary>
        public ReportLabeledValues Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets the report parameter.
        /// </summary>
        public ReportParameter Parameter
        {
            get
            {
                // Assumes the item belongs to a collection whose definition has an owner; with no
                // owner collection this throws instead of returning null.
                return _owner.Owner.Owner;
            }
        }

        /// <summary>
        /// Parent report object.
        /// </summary>
        public BraneLia ParentReport
        {
            get
            {
                return _owner == null ? null : _owner.Report;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public ScriptObjectValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Flags the report definition only when SetProp reports an actual change, so
                // assigning an equal value does not mark the report as changed.
                if (_value.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public ScriptStringValue Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label.SetProp(value))
                    OnPropertyChanged();
            }
        }

        #region IOwnedObject

        object IOwnedObject.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // Set by the owning collection when the item is added; the cast fails for any
                // owner that is not a ReportLabeledValues.
                _owner = (ReportLabeledValues)value;
            }
        }

        #endregion

        #region ICloneableObject

        /// <summary>
        /// Returns an empty instance with no owner; the clone machinery fills it through
        /// AssignFrom.
        /// </summary>
        object ICloneableObject.CreateSame()
        {
            return new ReportLabeledValue();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((ReportLabeledValue)source);
        }

        #endregion

        #region IC1Serializable

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Properties are read through the props table in Deserialize, so no other property needs
        /// handling here.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion

        #region IScriptContextProvider

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // Without a parent report there is no script context, so scripted values cannot be
                // evaluated.
                return ParentReport == null ? null : ParentReport.ScriptContext;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The PropsTable class.
        /// </summary>
        private class PropsTable : C1PropsTable<ReportLabeledValue>
        {
            private const string c_Value = "Value";
            private const string c_Label = "Label";

            /// <summary>
            /// Value and Label are written as nested objects under these names, and reading fills
            /// the existing script value instances in place.
            /// </summary>
            public PropsTable()
            {
                RegisterProp(c_Value, (w, o) => w.WriteObject(c_Value, o._value),
                    (r, o) => r.ReadObject(o._value));
                RegisterProp(c_Label, (w, o) => w.WriteObject(c_Label, o._label),
                    (r, o) => r.ReadObject(o._label));
            }
        }

        #endregion
    }

    /// <summary>
    /// A labeled value collection of report parameter.
    /// </summary>
    public class ReportLabeledValues : ReportOwnedCollection<ReportLabeledValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLabeledValues"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        internal ReportLabeledValues(AllowedValuesDefinition owner)
        {
            ((IOwnedObject)this).Owner = owner;
        }

        /// <summary>
        /// Gets the owner instance.
        /// </summary>
        public AllowedValuesDefinition Owner
        {
            get
            {
                return (AllowedValuesDefinition)base.Owner;
            }
        }

        /// <summary>
        /// Parent report object.
        /// </summary>
        public override BraneLia Report
        {
            get
            {
                // Walks collection, definition, parameter to reach the report; returns null when
                // the collection has no definition.
                return Owner == null ? null : Owner.Owner.ParentReport;
            }
        }
    }
}
