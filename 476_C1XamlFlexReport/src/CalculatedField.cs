using System;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents the calculated field (binding).
    /// </summary>
    public class CalculatedField : NamedObject, IC1Serializable
    {
        private Type _type;
        private string _expression;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedField"/> class.
        /// </summary>
        public CalculatedField()
            : this(null, typeof(string), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedField"/> class.
        /// </summary>
        /// <param name="name">Calculated field name.</param>
        /// <param name="type">Calculated field type.</param>
        /// <param name="expression">Calculated field expression.</param>
        public CalculatedField(string name, Type type, string expression)
        {
            Name = name;
            _type = type;
            _expression = expression;
        }

        /// <summary>
        /// The string type is the default, so it is left out of serialized output. Only other types
        /// are written.
        /// </summary>
        private bool ShouldSerializeType()
        {
            return _type != typeof(string);
        }

        private void ResetType()
        {
            Type = typeof(string);
        }

        /// <summary>
        /// Notifies the report only when the field is attached through a collection and data source
        /// to a report. A detached field raises nothing.
        /// </summary>
        private void OnPropertyChanged()
        {
            BraneLia report = this.ParentReport;
            if (report != null)
            {
                report.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Name property.
        /// </summary>
        /// <param name="value">Calculated field name.</param>
        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }

        #region ICloneable members

        /// <summary>
        /// Create a new instance of the <see cref="CalculatedField"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="CalculatedField"/> class.</returns>
        public override object CreateSame()
        {
            return new CalculatedField();
        }

        /// <summary>
        /// Copies specified <see cref="CalculatedField"/> instance's property values to this one.
        /// </summary>
        /// <param name="source">Another CalculatedField instance to copy property values from.</param>
        public override void AssignFrom(object source)
        {
            // A source that is not a CalculatedField is ignored. The expression and type are
            // assigned to the fields directly, so no cache reset or change notice is raised for
            // them. Name still goes through SetName.
            CalculatedField cfield = source as CalculatedField;
            if (cfield != null)
            {
                Name = cfield.Name;
                _expression = cfield._expression;
                _type = cfield._type;
            }
        }

        #endregion ICloneable members

        #region Public properties

        /// <summary>
        /// Report this calculated field belongs to.
        /// </summary>
        public BraneLia ParentReport
        {
            get
            {
                // The chain is CalculatedField, collection, DataSource, report. Any missing link
                // gives null.
                DataSource dataSource = this.DataSource;
                if (dataSource != null)
                {
                    return dataSource.ParentReport;
                }
                return null;
            }
        }

        /// <summary>
        /// Calculated field collection this calculated field belongs to.
        /// </summary>
        public new CalculatedFieldCollection Owner
        {
            get {
                return (CalculatedFieldCollection)base.Owner; }
        }


        /// <summary>
        /// Data source this calculated field belongs to.
        /// </summary>
        public DataSource DataSource
        {
            get
            {
                if (this.Owner != null)
                {
                    return this.Owner.Owner;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets type of the calculated field.
        /// </summary>
        public Type Type
        {
            get { return _type; }
            set
            {
                // Setting the same type again does nothing, which avoids an extra cache reset and
                // change notice.
                if (_type == value)
                    return;
                _type = value;
                // Changing the type invalidates the data source's cached values, so they are reset
                // before the report is notified.
                if (this.DataSource != null)
                {
                    this.DataSource.ResetCachedData();
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Calculated field expression.
        /// Gets or sets the formula.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            set
            {
                // Uses string equality. Setting the same text again raises no reset or notice.
                if (_expression == value)
                    return;
                _expression = value;
                // A new formula makes the cached calculated values stale.
                if (this.DataSource != null)
                {
                    this.DataSource.ResetCachedData();
                }
                OnPropertyChanged();
            }
        }

        #endregion Public properties
        #region IC1Serializable members

        /// <summary>
        /// Write attribute values to XML.
        /// </summary>
        /// <param name="writer">XmlWriter object.</param>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        /// <summary>
        /// Read attribute values from XML.
        /// </summary>
        /// <param name="reader">C1XmlReader object.</param>
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion IC1Serializable members

        #region Internal fields

        private class PropsTable : C1PropsTable<CalculatedField>
        {
            private const string c_Name = "Name";
            private const string c_Expression = "Expression";
            private const string c_Type = "Type";

            public PropsTable()
            {
                // Reading writes the backing fields, except for Name, so loading does not reset
                // caches or notify the report for expression and type.
                RegisterProp(c_Name,
                    (w, o) => w.WriteString(c_Name, o.Name),
                    (r, o) => o.Name = r.ReadString());

                RegisterProp(c_Expression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Expression, o._expression),
                    (r, o) => o._expression = r.ReadString());

                // Writes the type only when ShouldSerializeType allows it. A missing attribute
                // therefore means string, the value the default constructor sets.
                RegisterProp(c_Type,
                    (w, o) => { if (o.ShouldSerializeType()) w.WriteType(c_Type, o._type, null); },
                    (r, o) => o._type = r.ReadType());
            }
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        #endregion Internal fields
    }
}
