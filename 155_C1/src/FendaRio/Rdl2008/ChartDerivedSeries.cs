using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Identifies the derived data to be charted in a chart.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartDerivedSeries : IOwnedCollectionItem, ICollectionOwner
    {
        #region Fields
        /// <summary>
        /// Set by the owning collection through IOwnedCollectionItem.Owner.
        /// </summary>
        [C1ParentReference]
        private ChartDerivedSeriesCollection _owner;

        /// <summary>
        /// Defines the series data.
        /// </summary>
        [XmlElement("ChartSeries")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartSeries _series;

        /// <summary>
        /// Defines the source series name.
        /// </summary>
        [XmlElement("SourceChartSeriesName")]
        private string _sourceSeriesName;

        /// <summary>
        /// Defines the parameters of the expression specified in <see cref="_formula"/>. 
        /// </summary>
        [XmlElement("ChartFormulaParameters")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartFormulaParameters _formulaParameters;

        /// <summary>
        /// Defines the derived series formula.
        /// The value of this element represents name of the RDL expression
        /// that calculates the derived data using the values of the <see cref="_formulaParameters"/> parameters.
        /// </summary>
        [XmlElement("DerivedSeriesFormula")]
        private ChartFormula _formula;
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Builds an instance.
        /// </summary>
        public ChartDerivedSeries()
        {
            // Both children are created here, so they are never null. The parameter collection is
            // owned by this derived series.
            _series = new ChartSeries();
            _formulaParameters = new ChartFormulaParameters(this);
        }
        #endregion Ctor

        #region ** ShouldSerialize
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartSeries()
        {
            return _series.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartFormulaParameters()
        {
            return _formulaParameters.ShouldSerialize();
        }
        #endregion ** ShouldSerialize

        /// <summary>
        /// Adds the series definition and each formula parameter for expression compilation. The
        /// formula itself adds no owner.
        /// </summary>
        internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
        {
            owners.Add(_series);
            foreach (ChartFormulaParameter param in _formulaParameters)
                owners.Add(param);
        }

        /// <summary>
        /// Copies the properties of another derived series into this one.
        /// </summary>
        /// <param name="source">The derived series to copy from.</param>
        public void AssignFrom(ChartDerivedSeries source)
        {
            // A null source throws NullReferenceException. The series and parameters are copied
            // into the existing instances, while the formula is shared by reference.
            _series.AssignFrom(source._series);
            _sourceSeriesName = source._sourceSeriesName;
            _formulaParameters.AssignFrom(source._formulaParameters);
            _formula = source._formula;
        }

        #region ** Object Model

        /// <summary>
        /// Gets the owner collection.
        /// </summary>
        public ChartDerivedSeriesCollection Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the definition of the series.
        /// </summary>
        public ChartSeries Series
        {
            get { return _series; }
        }

        /// <summary>
        /// The name of the series to calculate the data for.
        /// </summary>
        public string SourceSeriesName
        {
            get { return _sourceSeriesName; }
            set { _sourceSeriesName = value; }
        }

        /// <summary>
        /// Gets the list of formula parameters.
        /// </summary>
        public ChartFormulaParameters FormulaParameters
        {
            get { return _formulaParameters; }
        }

        /// <summary>
        /// Gets the name of the expression that defines the data formula.
        /// </summary>
        public ChartFormula Formula
        {
            get { return _formula; }
        }
        #endregion Object Model

        #region ICollectionOwner
        void ICollectionOwner.OnClear(object sender)
        {
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            // The cast throws InvalidCastException if the item is placed in any collection other
            // than ChartDerivedSeriesCollection.
            set { _owner = (ChartDerivedSeriesCollection)value; }
        }
        #endregion ICollectionOwner
    }
}
