/*
 * Adapts any object to IC1DataSource by looking up public methods on it by name through reflection
 * and forwarding each interface call to them. TryCreate is the only way to build one. It asks the
 * owner for its data source, and it keeps the wrapper only if all four target methods were found.
 */
namespace C1.Data
{
    using System;
    using System.Reflection;

    internal class ReflectedDataSource : IC1DataSource
    {
        private object target;
        private MethodInfo setBoundControlMethod;
        private MethodInfo getSegmentSizeMethod;
        private MethodInfo setVisibleRowCountMethod;
        private MethodInfo boundControlScrolledMethod;

        /// <summary>
        /// Looks up the four methods on the runtime type and stores null for any that is absent.
        /// SetBoundControl is found by name alone, so more than one public overload with that name
        /// would make GetMethod throw AmbiguousMatchException.
        /// </summary>
        private ReflectedDataSource(object dataSource)
        {
            this.target = dataSource;
            this.setBoundControlMethod = this.target.GetType().GetMethod("SetBoundControl");
            this.getSegmentSizeMethod = this.target.GetType().GetMethod("GetVirtualSegmentSize", new Type[0]);
            this.setVisibleRowCountMethod = this.target.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
            this.boundControlScrolledMethod = this.target.GetType().GetMethod("BoundControlScrolled", new Type[0]);
        }

        void IC1DataSource.SetValue(object control, string dataMember)
        {
            if (this.setBoundControlMethod != null)
            {
                this.setBoundControlMethod.Invoke(this.target, new object[] { control, dataMember });
            }
        }

        int IC1DataSource.GetCount()
        {
            if (this.getSegmentSizeMethod == null)
            {
                return 0;
            }
            // The returned value is unboxed, so the target method must return an int.
            return (int) this.getSegmentSizeMethod.Invoke(this.target, null);
        }

        void IC1DataSource.SetItem(int count, string dataMember)
        {
            if (this.setVisibleRowCountMethod != null)
            {
                this.setVisibleRowCountMethod.Invoke(this.target, new object[] { count, dataMember });
            }
        }

        void IC1DataSource.Refresh()
        {
            if (this.boundControlScrolledMethod != null)
            {
                this.boundControlScrolledMethod.Invoke(this.target, null);
            }
        }

        /// <summary>
        /// Returns null in three cases: the owner has no public parameterless GetDataSource, that
        /// method returns null, or the returned object lacks any of the four methods. A null owner
        /// throws at GetType.
        /// </summary>
        public static ReflectedDataSource TryCreate(object owner)
        {
            MethodInfo method = owner.GetType().GetMethod("GetDataSource", new Type[0]);
            if (method == null)
            {
                return null;
            }
            object dataSource = method.Invoke(owner, null);
            if (dataSource == null)
            {
                return null;
            }
            ReflectedDataSource source = new ReflectedDataSource(dataSource);
            if (((source.boundControlScrolledMethod == null) || (source.getSegmentSizeMethod == null)) || ((source.setBoundControlMethod == null) || (source.setVisibleRowCountMethod == null)))
            {
                return null;
            }
            return source;
        }
    }
}
