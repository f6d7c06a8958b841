using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
#if WINFORMS
    using C1.Win.BeldaTor.Serialization;
#else
    using Document.Serialization;
#endif
    using ScriptEngine;

    /// <summary>
    ///   Defines <see cref="ReportParameterValue"/> object. 
    ///   This object exposes in a report definition the value of a report parameter.
    /// </summary>
#if WINFORMS
    public class ReportParameterValue : C1.Win.BeldaTor.NamedObject, IC1Serializable, IScriptContextProvider
#else
    public class ReportParameterValue : Document.NamedObject, IC1Serializable, IScriptContextProvider
#endif
    {
        #region Fields

        /// <summary>
        /// These are the property keys used in the serialized form. Changing either one breaks
        /// loading of definitions that were saved earlier.
        /// </summary>
        const string c_Name = "Name";
        const string c_Value = "Value";

        /// <summary>
        /// This object is created once in the constructor and is never replaced. Setters and
        /// loading change it in place, so it is never null.
        /// </summary>
        private ScriptObjectValue _value;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of <see cref="ReportParameterValue"/> class.
        /// </summary>
        public ReportParameterValue()
        {
            // Setting the owner links the value back to this object, which gives it a script
            // context and change notifications through IScriptContextProvider.
            _value = new ScriptObjectValue() { Owner = this };
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Lets serialization skip a value that holds nothing worth saving. The same test is used
        /// in Serialize.
        /// </summary>
        private bool ShouldSerializeValue()
        {
            return _value.ShouldSerialize(null);
        }

        /// <summary>
        /// Clears the contents in place instead of assigning a new object, so the owner link set in
        /// the constructor is kept.
        /// </summary>
        private void ResetValue()
        {
            _value.Clear();
        }

        #endregion Serialization

        /// <summary>
        /// Called when property is changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            // A parameter value that is not attached to a report raises no notification.
            var report = ParentReport;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Called when name of parameter value is changed
        /// </summary>
        /// <param name="value"></param>
        protected override void SetName(string value)
        {
            // The name is stored before the report is notified, so handlers see the new name.
            base.SetName(value);
            OnPropertyChanged();
        }

        #region Clone

        /// <summary>
        ///   Creates new object of the same kind.
        /// </summary>
        public override object CreateSame()
        {
            return new ReportParameterValue();
        }

        /// <summary>
        ///   Assigns object properties from another instance.
        /// </summary>
        public override void AssignFrom(object source)
        {
            // A source of any other type, or null, is ignored and leaves this object unchanged.
            ReportParameterValue rpv = source as ReportParameterValue;
            if (rpv != null)
            {
                Name = rpv.Name;
                // The contents are copied into this object's own value, not shared with the
                // source, so both stay independent.
                _value.AssignFrom(rpv._value);
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        ///   Gets the parent <see cref="BraneLia"/> of this one.
        /// </summary>
        public BraneLia ParentReport
        {
            get
            {
                // The ownership chain runs from this value to the collection and then to the
                // collection's owner. If either link is missing, the result is null.
                if (this.Owner != null && this.Owner.Owner != null)
                    return (this.Owner.Owner.Report);
                return (null);
            }
        }

        /// <summary>
        /// Gets the collection owning this object.
        /// </summary>
        public new ReportParameterValues Owner
        {
            get { return (ReportParameterValues)base.Owner; }
        }

        /// <summary>
        ///   Gets or sets value of parameter.
        /// </summary>
        public ScriptObjectValue Value
        {
            get { return _value; }
            // The report is notified only when SetProp reports a change, so assigning an equal
            // value raises nothing.
            set {  if (_value.SetProp(value)) OnPropertyChanged();}
        }
        #endregion Public properties


        #region Script context provider

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // There is no context when the value is detached from a report.
                var pr = ParentReport;
                if (pr != null)
                    return pr.ScriptContext;
                return null;
            }
        }

        /// <summary>
        /// Changes raised inside the script value are passed on as a change to the report
        /// definition.
        /// </summary>
        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }

        #endregion

        #region IC1Serializable

#if WINFORMS
        void C1.Win.BeldaTor.Serialization.IC1Serializable.Serialize(C1.Win.BeldaTor.Serialization.C1WriterBase writer)
#else
        void C1.Xaml.Document.Serialization.IC1Serializable.Serialize(C1.Xaml.Document.Serialization.C1WriterBase writer)
#endif
        {
            // An empty or null name is not written. When loaded, the name then keeps its default.
            writer.WriteIfNotNullOrEmpty(c_Name, Name);
            if (_value.ShouldSerialize(null)) writer.WriteObject(c_Value, _value, false, false);
        }

#if WINFORMS
        void C1.Win.BeldaTor.Serialization.IC1Serializable.Deserialize(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
#else
        void C1.Xaml.Document.Serialization.IC1Serializable.Deserialize(C1.Xaml.Document.Serialization.C1ReaderBase reader)
#endif
        {
            // Unknown property names are skipped, so newer files with extra keys still load.
            while (reader.ReadProp())
            {
                switch (reader.PropName)
                {
                    case c_Name:
                        Name = reader.ReadString();
                        break;
                    case c_Value:
                        // Reads into the existing value object, so its owner link survives
                        // loading.
                        reader.ReadObject(_value, (Type)null);
                        break;
                }
            }
        }

#if WINFORMS
        void C1.Win.BeldaTor.Serialization.IC1Serializable.ReadProp(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
#else
        void C1.Xaml.Document.Serialization.IC1Serializable.ReadProp(C1.Xaml.Document.Serialization.C1ReaderBase reader)
#endif
        {
        }
        #endregion
    }
}
