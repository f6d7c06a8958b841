/*
 * Exposes one table view of a data set as a read-only property whose value is a new InternalView.
 * The child variant is named with a leading underscore and passes inclVirtualJoined to the view.
 * BindingDescriptorList reads that flag back through GetIsChild to decide whether to follow
 * relations and whether to prefix list names.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Util;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Property descriptor that exposes a table view of a data set as a bindable list.
    /// </summary>
    internal class TableViewPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        #region Fields

        private C1DataSet dataSet;
        private TableView tableView;
        private bool inclVirtualJoined;

        #endregion

        #region Constructor

        /// <summary>
        /// Example: a view named Orders gives the property name "Orders", or "_Orders" for the
        /// child variant.
        /// </summary>
        public TableViewPropertyDescriptor(C1DataSet dataSet, TableView tableView, bool inclVirtualJoined)
            : base((inclVirtualJoined ? "_" : "") +
                tableView.Name, null)
        {
            this.dataSet = dataSet;
            this.tableView = tableView;
            this.inclVirtualJoined = inclVirtualJoined;
        }

        #endregion

        #region PropertyDescriptor override

        /// <summary>
        /// Together with PropertyType, this tells binders that the property lives on a table and
        /// yields a bindable list.
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                return typeof(C1DataTable);
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(IBindingList);
            }
        }

        public override PropertyDescriptorCollection GetChildProperties(object component, Attribute[] filter)
        {
            return base.GetChildProperties(component, filter);
        }

        /// <summary>
        /// Creates a view of the table view.
        /// </summary>
        /// <param name="owner">Not used.</param>
        /// <returns>A new view of the table view.</returns>
        public override object GetValue(object owner)
        {
            // The owner is not consulted, and each call builds a separate view, so two reads never
            // return the same object.
            return new InternalView(this.dataSet, this.tableView, null, this.inclVirtualJoined, null, null);
        }

        /// <summary>
        /// Writes are ignored, consistent with IsReadOnly.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            //No operation
        }
        #endregion

        #region An abstract from PropertyDescriptor but not used

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
            //No operation
        }

        /// <summary>
        /// Returning false keeps a designer from serializing a value for this property.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        #region Internals

        internal TableView GetTableView()
        {
            return tableView;
        }

        internal bool GetIsChild()
        {
            return inclVirtualJoined;
        }

        #endregion
    }
}
