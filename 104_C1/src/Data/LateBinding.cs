using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Data
{
    /// <summary>
    /// Provides an implemenation of the <see cref="IC1DataSource"/>
    /// interface using late binding.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class LateBindingIC1DataSource : IC1DataSource
    {
        /// <summary>
        /// Gets an instance of <see cref="LateBindingIC1DataSource"/>
        /// defined by the given object.
        /// </summary>
        /// <param name="obj">The object that defines the <see cref="LateBindingIC1DataSource"/>.</param>
        /// <returns>The <see cref="LateBindingIC1DataSource"/> object.</returns>
        /// <remarks>
        /// If the given object does not define a valid implementation of the
        /// <see cref="IC1DataSource"/> interface, null is returned.
        /// </remarks>
        public static LateBindingIC1DataSource GetDataSource(object obj)
        {
            // GetDataSource method
            MethodInfo getDataSrcMethod = obj.GetType().GetMethod("GetDataSource", new Type[] { });
            // Only a public GetDataSource method with no parameters is found; without one the
            // object is not treated as a data source and null is returned.
            if (getDataSrcMethod == null)
                return null;

            // Invoke GetDataSource method
            object dataSrcObj = getDataSrcMethod.Invoke(obj, null);
            // A null data source also means null is returned, not a wrapper around null.
            if (dataSrcObj == null)
                return null;

            // Create a new LateBindingIC1DataSource instance
            LateBindingIC1DataSource lateBindingObj = new LateBindingIC1DataSource(dataSrcObj);

            // Check that it that it defines a valid 
            // implementation of the IC1DataSource interface
            if (lateBindingObj.setBoundControlMethod == null ||
                lateBindingObj.getVirtualSegmentSizeMethod == null ||
                lateBindingObj.setVisibleRowCountMethod == null ||
                lateBindingObj.boundControlScrolledMethod == null)
            {
                // All four methods must be found; the null checks inside the interface methods
                // therefore never fire on instances created by this factory.
                return null;
            }

            // Return instance
            return lateBindingObj;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="LateBindingIC1DataSource"/> class.
        /// </summary>
        /// <param name="obj">The instance of the underlying object.</param>
        private LateBindingIC1DataSource(object obj)
        {
            this.obj = obj;
            // This lookup has no parameter types, so an overloaded SetBoundControl makes GetMethod
            // throw AmbiguousMatchException instead of returning null.
            setBoundControlMethod = obj.GetType().GetMethod("SetBoundControl");
            getVirtualSegmentSizeMethod = obj.GetType().GetMethod("GetVirtualSegmentSize", new Type[] { });
            setVisibleRowCountMethod = obj.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
            boundControlScrolledMethod = obj.GetType().GetMethod("BoundControlScrolled", new Type[] { });
        }

        #region IC1DataSource Implementation

        // Implements the IC1DataSource.SetBoundControl method
        void IC1DataSource.SetBoundControl(object boundControl, string name)
        {
            if (setBoundControlMethod == null)
                return;
            setBoundControlMethod.Invoke(obj, new object[] { boundControl, name });
        }

        // Implements the IC1DataSource.GetVirtualSegmentSize method
        int IC1DataSource.GetVirtualSegmentSize()
        {
            if (getVirtualSegmentSizeMethod == null)
                return 0;
            // The unboxing cast requires the method to return exactly int; any other return type
            // throws InvalidCastException.
            return (int)getVirtualSegmentSizeMethod.Invoke(obj, new object[] { });
        }

        // Implements the IC1DataSource.SetVisibleRowCount method
        void IC1DataSource.SetVisibleRowCount(int value, string name)
        {
            if (setVisibleRowCountMethod == null)
                return;
            setVisibleRowCountMethod.Invoke(obj, new object[] { value, name });
        }

        // Implements the IC1DataSource.BoundControlScrolled method
        void IC1DataSource.BoundControlScrolled()
        {
            if (boundControlScrolledMethod == null)
                return;
            boundControlScrolledMethod.Invoke(obj, new object[] { });
        }

        #endregion

        #region Fields

        // The underlying instance of the object that implements 
        // the IC1DataSource
        private object obj;

        // The method to invoke IC1DataSource.SetBoundControl
        private MethodInfo setBoundControlMethod;

        // The method to invoke IC1DataSource.GetVirtualSegmentSize
        private MethodInfo getVirtualSegmentSizeMethod;

        // The method to invoke IC1DataSource.SetVisibleRowCount
        private MethodInfo setVisibleRowCountMethod;

        // The method to invoke IC1DataSource.BoundControlScrolled
        private MethodInfo boundControlScrolledMethod;

        #endregion
    }

    /// <summary>
    /// Provides an implemenation of the <see cref="IC1ComplexBoundControl"/>
    /// interface using late binding.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
    {
        // Factory method for creating LateBindingIC1ComplexBoundControl instances
        public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
        {
            // Create a new LateBindingIC1ComplexBoundControl instance
            LateBindingIC1ComplexBoundControl lateBindingObj = new LateBindingIC1ComplexBoundControl(obj);

            // Check that it that it defines a valid 
            // implementation of the IC1ComplexBoundControl interface
            if (lateBindingObj.getFirstVisibleRowMethod == null ||
                lateBindingObj.getVisibleRowCountMethod == null ||
                lateBindingObj.scrollToRowMethod == null)
            {
                // Unlike the data source factory, the given object is wrapped directly, with no
                // getter call in between.
                return null;
            }

            // Return instance
            return lateBindingObj;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="LateBindingIC1ComplexBoundControl"/> class.
        /// </summary>
        /// <param name="obj">The instance of the underlying object.</param>
        private LateBindingIC1ComplexBoundControl(object obj)
        {
            this.obj = obj;
            getFirstVisibleRowMethod = obj.GetType().GetMethod("GetFirstVisibleRow", new Type[] { });
            getVisibleRowCountMethod = obj.GetType().GetMethod("GetVisibleRowCount", new Type[] { });
            scrollToRowMethod = obj.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) });
        }

        #region IC1ComplexBoundControl Implementation

        // Implements the IC1ComplexBoundControl.GetFirstVisibleRow method
        int IC1ComplexBoundControl.GetFirstVisibleRow()
        {
            // -1 is the value returned when no first visible row is known.
            if (getFirstVisibleRowMethod == null)
                return -1;
            return (int)getFirstVisibleRowMethod.Invoke(obj, new object[] { });
        }

        // Implements the IC1ComplexBoundControl.GetVisibleRowCount method
        int IC1ComplexBoundControl.GetVisibleRowCount()
        {
            if (getVisibleRowCountMethod == null)
                return 0;
            return (int)getVisibleRowCountMethod.Invoke(obj, new object[] { });
        }

        // Implements the IC1ComplexBoundControl.ScrollToRow method
        void IC1ComplexBoundControl.ScrollToRow(int firstVisibleRow, int rowCount)
        {
            if (scrollToRowMethod == null)
                return;
            scrollToRowMethod.Invoke(obj, new object[] { firstVisibleRow, rowCount });
        }

        #endregion

        #region Fields

        // The underlying instance of the object that implements 
        // the IC1ComplexBoundControl
        private object obj;

        // The method to invoke IC1ComplexBoundControl.GetFirstVisibleRow
        private MethodInfo getFirstVisibleRowMethod;

        // The method to invoke IC1ComplexBoundControl.GetVisibleRowCount
        private MethodInfo getVisibleRowCountMethod;

        // The method to invoke IC1ComplexBoundControl.ScrollToRow
        private MethodInfo scrollToRowMethod;

        #endregion
    }

    /// <summary>
    /// Provides an implemenation of the <see cref="IC1DataView"/>
    /// interface using late binding.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class LateBindingIC1DataView : IC1DataView
    {
        /// <summary>
        /// Gets an instance of <see cref="LateBindingIC1DataView"/>
        /// defined by the given object.
        /// </summary>
        /// <param name="obj">The object that defines the <see cref="LateBindingIC1DataView"/>.</param>
        /// <returns>The <see cref="LateBindingIC1DataView"/> object.</returns>
        /// <remarks>
        /// If the given object does not define a valid implementation of the
        /// <see cref="IC1DataView"/> interface, null is returned.
        /// </remarks>
        public static LateBindingIC1DataView GetDataView(object obj)
        {
            // GetDataView method
            MethodInfo getDataViewMethod = obj.GetType().GetMethod("GetDataView", new Type[] { });
            if (getDataViewMethod == null)
                return null;

            // Invoke GetDataView method
            object dataViewObj = getDataViewMethod.Invoke(obj, null);
            if (dataViewObj == null)
                return null;

            // Create a new LateBindingIC1DataView instance
            LateBindingIC1DataView lateBindingObj = new LateBindingIC1DataView(dataViewObj);

            // Check that it that it defines a valid 
            // implementation of the IC1DataView interface
            if (lateBindingObj.setRowFilterMethod == null ||
                lateBindingObj.setSortMethod == null ||
                lateBindingObj.refreshMethod == null)
            {
                // The wrapper is handed out only when SetRowFilter, SetSort and Refresh are all
                // found with the exact signatures looked up in the constructor.
                return null;
            }

            // Return instance
            return lateBindingObj;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="LateBindingIC1DataView"/> class.
        /// </summary>
        /// <param name="obj">The instance of the underlying object.</param>
        private LateBindingIC1DataView(object obj)
        {
            this.obj = obj;
            // Each method must take exactly one string; other signatures are not found and make
            // the factory return null.
            setRowFilterMethod = obj.GetType().GetMethod("SetRowFilter", new Type[] { typeof(string) });
            setSortMethod = obj.GetType().GetMethod("SetSort", new Type[] { typeof(string) });
            refreshMethod = obj.GetType().GetMethod("Refresh", new Type[] { });
        }

        #region IC1DataView Implementation

        // Implements the IC1DataView.SetRowFilter method
        void IC1DataView.SetRowFilter(string value)
        {
            if (setRowFilterMethod == null)
                return;
            setRowFilterMethod.Invoke(obj, new object[] { value });
        }

        // Implements the IC1DataView.SetSort method
        void IC1DataView.SetSort(string value)
        {
            if (setSortMethod == null)
                return;
            setSortMethod.Invoke(obj, new object[] { value });
        }

        // Implements the IC1DataView.Refresh method
        void IC1DataView.Refresh()
        {
            if (refreshMethod == null)
                return;
            refreshMethod.Invoke(obj, new object[] { });
        }

        #endregion

        #region Fields

        // The underlying instance of the object that implements 
        // the IC1DataView
        private object obj;

        // The method to invoke IC1DataView.SetRowFilter
        private MethodInfo setRowFilterMethod;

        // The method to invoke IC1DataView.SetSort
        private MethodInfo setSortMethod;

        // The method to invoke IC1DataView.Refresh
        private MethodInfo refreshMethod;

        #endregion
    }
}
