using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;
using System.Collections.Generic;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Data specific to the series in the chart.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartData : ICollectionOwner
    {
        #region Fields
        /// <summary>
        /// Represents a collection of data points and groups that define the data plotted for a given
        /// data element within a chart
        /// </summary>
        [XmlElement("ChartSeriesCollection")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartSeriesCollection _series;

        /// <summary>
        /// Defines derived series collection.
        /// </summary>
        [XmlElement("ChartDerivedSeriesCollection")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDerivedSeriesCollection _derivedSeries;
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Builds an instance.
        /// </summary>
        public ChartData()
        {
            // Both collections are owned by this object and are never null.
            _series = new ChartSeriesCollection(this);
            _derivedSeries = new ChartDerivedSeriesCollection(this);
        }
        #endregion Ctor

        #region ** ShouldSerialize

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartSeriesCollection()
        {
            return _series.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartDerivedSeriesCollection()
        {
            return _derivedSeries.ShouldSerialize();
        }

        /// <summary>
        /// Only the plain series collection decides whether the chart data is written at all.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeChartSeriesCollection();
        }
        #endregion ** ShouldSerialize

        /// <summary>
        /// Plain series are added first, then the owners of each derived series, in collection
        /// order.
        /// </summary>
        internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
        {
            foreach (ChartSeries series in _series)
                owners.Add(series);
            foreach (ChartDerivedSeries ser in _derivedSeries)
                ser.AddScriptHostOwners(owners);
        }

        /// <summary>
        /// Copies the series and derived series of another chart data object into this one.
        /// </summary>
        /// <param name="source">The chart data to copy from.</param>
        public void AssignFrom(ChartData source)
        {
            // A null source throws NullReferenceException. Contents are copied into the existing
            // collections.
            _series.AssignFrom(source._series);
            _derivedSeries.AssignFrom(source._derivedSeries);
        }

        #region ** Object Model
        /// <summary>
        /// Gets the collection of data points and groups.
        /// </summary>
        public ChartSeriesCollection Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets the list of derived series.
        /// </summary>
        public ChartDerivedSeriesCollection DerivedSeries
        {
            get { return _derivedSeries; }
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
        #endregion ICollectionOwner
    }
}
