using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.FlexReport.FlexChart
{
    /// <summary>
    /// Base class for all chart non UI objects. Includes serialization and accessor of <see cref="BraneLia"/>.
    /// </summary>
    public abstract class ChartObject : OwnedObject, IC1Serializable
    {
        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>
        /// Returns <see cref="FlexChartField"/> in order to get <see cref="BraneLia"/>.
        /// </summary>
        public abstract FlexChartFieldBase Field { get; }

        /// <summary>
        /// Invokes <see cref="FlexChartFieldBase.OnPropertyChanged"/>.
        /// </summary>
        protected virtual void OnPropertyChanged()
        {
            // Without an owning field the change raises no notification.
            Field?.OnPropertyChanged();
        }

        /// <summary>
        /// Gets the <see cref="BraneLia"/> this object belongs to.
        /// </summary>
        public BraneLia ParentReport
        {
            get { return Field?.ParentReport; }
        }

        #region IC1Serializable

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Every property is read and written through the table returned by GetPropsTable, so
            // each concrete subclass must return a table registering its own properties.
            GetPropsTable().Deserialize(reader, this);
        }

        /// <summary>
        /// Intentionally empty; properties are read through the props table instead.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        #endregion
    }
}
