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
    /// Represents the calculated field collection.
    /// </summary>
    public class CalculatedFieldCollection : ReportNamedCollection<CalculatedField>
    {
        /// <summary>
        /// The collection is always tied to its data source. The overrides below rely on Owner
        /// being non-null.
        /// </summary>
        internal CalculatedFieldCollection(DataSource owner)
        {
            base.Owner = owner;
        }

        #region Protected Members

        /// <summary>
        /// Insert the <see cref="CalculatedField"/> instance into specified index.
        /// </summary>
        /// <param name="index">Index of the <see cref="CalculatedField"/> instance.</param>
        /// <param name="item">The <see cref="CalculatedField"/> instance.</param>
        protected override void InsertItem(int index, CalculatedField item)
        {
            // Any insertion, removal or replacement changes the calculated columns, so the data
            // source's cached data is reset after each one.
            base.InsertItem(index, item);
            this.Owner.ResetCachedData();
        }

        /// <summary>
        /// Remove the <see cref="CalculatedField"/> instance from specified index.
        /// </summary>
        /// <param name="index">Index of the <see cref="CalculatedField"/> instance to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.Owner.ResetCachedData();
        }

        /// <summary>
        /// Set the specified <see cref="CalculatedField"/> instance at the specified index.
        /// </summary>
        /// <param name="index">Index of the <see cref="CalculatedField"/> instance to set.</param>
        /// <param name="item">A <see cref="CalculatedField"/> instance to set.</param>
        protected override void SetItem(int index, CalculatedField item)
        {
            base.SetItem(index, item);
            this.Owner.ResetCachedData();
        }

        #endregion Protected Members
        #region Public Members

        /// <summary>
        /// Gets the data source this collection belongs to.
        /// </summary>
        public new DataSource Owner
        {
            get
            {
                return (DataSource)base.Owner; }
        }

        /// <summary>
        /// Gets the report this collection belongs to.
        /// </summary>
        public override BraneLia Report
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.ParentReport;
                }
                return null;
            }
        }

        #endregion Public Members
    }
}
