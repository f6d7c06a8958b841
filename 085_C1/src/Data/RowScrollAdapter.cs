/*
 * Wraps any control object that exposes GetFirstVisibleRow, GetVisibleRowCount and ScrollToRow,
 * finds those methods once by reflection, and forwards the IC1ComplexBoundControl calls to them.
 * Construction goes through Create, which discards the adapter unless all three methods were
 * found.
 */
namespace C1.Data
{
    using System;
    using System.Reflection;

    internal class RowScrollAdapter : IC1ComplexBoundControl
    {
        private object target;
        private MethodInfo getFirstVisibleRow;
        private MethodInfo getVisibleRowCount;
        private MethodInfo scrollToRow;

        /// <summary>
        /// Returns null when any of the three methods is missing, so callers must check the result
        /// before use.
        /// </summary>
        public static RowScrollAdapter Create(object control)
        {
            RowScrollAdapter adapter = new RowScrollAdapter(control);
            if (((adapter.getFirstVisibleRow == null) || (adapter.getVisibleRowCount == null)) || (adapter.scrollToRow == null))
            {
                return null;
            }
            return adapter;
        }

        private RowScrollAdapter(object control)
        {
            this.target = control;
            // An empty Type array makes GetMethod match only a public overload taking no
            // parameters.
            this.getFirstVisibleRow = this.target.GetType().GetMethod("GetFirstVisibleRow", new System.Type[0]);
            this.getVisibleRowCount = this.target.GetType().GetMethod("GetVisibleRowCount", new System.Type[0]);
            this.scrollToRow = this.target.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) });
        }

        int IC1ComplexBoundControl.GetCount()
        {
            if (this.getFirstVisibleRow == null)
            {
                return -1;
            }
            // The cast unboxes the reflected result and throws if the method returns anything but
            // an int.
            return (int) this.getFirstVisibleRow.Invoke(this.target, null);
        }

        int IC1ComplexBoundControl.GetIndex()
        {
            if (this.getVisibleRowCount == null)
            {
                return 0;
            }
            return (int) this.getVisibleRowCount.Invoke(this.target, null);
        }

        void IC1ComplexBoundControl.SetRange(int first, int count)
        {
            if (this.scrollToRow != null)
            {
                // Arguments are boxed in the order first, count, matching the (int, int) signature
                // looked up in the constructor.
                object[] parameters = new object[] { first, count };
                this.scrollToRow.Invoke(this.target, parameters);
            }
        }
    }
}
