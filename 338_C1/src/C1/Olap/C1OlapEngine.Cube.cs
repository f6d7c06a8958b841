// Written from its callers (149's panel, grid, tree view and field dialog): the engine's members for
// OLAP cubes on SQL Server Analysis Services. The cube pieces of this assembly (338's SSAS query
// builders over ADOMD.NET) are not built here and no Analysis Services server runs here, so no cube is
// ever connected: the controls take their data-table path, and ConnectCube says that cubes are not supported.
using System;
using System.ComponentModel;

namespace C1.Olap
{
    public partial class C1OlapEngine
    {
        /// <summary>
        /// Occurs while a cube query reports its progress (only cube updates report progress).
        /// </summary>
        public event ProgressChangedEventHandler UpdateProgressChanged;

        /// <summary>
        /// Raises the <see cref="UpdateProgressChanged"/> event.
        /// </summary>
        protected virtual void OnUpdateProgressChanged(ProgressChangedEventArgs e)
        {
            if (UpdateProgressChanged != null)
                UpdateProgressChanged(this, e);
        }

        /// <summary>
        /// Gets whether the engine is connected to an OLAP cube instead of a data source.
        /// </summary>
        internal bool isCubeConnected
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the cube view is defined (a cube is connected and a view is defined over it).
        /// </summary>
        internal bool IsCubeViewDefined
        {
            get { return isCubeConnected && IsViewDefined; }
        }

        /// <summary>
        /// Connects the engine to an OLAP cube on SQL Server Analysis Services.
        /// </summary>
        /// <param name="cubeName">Name of the cube.</param>
        /// <param name="connectionString">Connection string of the Analysis Services database.</param>
        public void ConnectCube(string cubeName, string connectionString)
        {
            throw new NotSupportedException("OLAP cubes (SQL Server Analysis Services) are not supported by this build of C1OlapEngine.");
        }
    }

    /// <summary>
    /// A field of an OLAP cube: a dimension, hierarchy, measure or folder, with its sub-fields.
    /// </summary>
    public class C1CubeField : C1OlapField
    {
        readonly C1OlapFieldList _subFields;

        internal C1CubeField(C1OlapEngine olap, PropertyDescriptor pd, DimensionType dimensionType)
            : base(olap, pd)
        {
            DimensionType = dimensionType;
            _subFields = new C1OlapFieldList(olap);
        }

        /// <summary>
        /// Gets the kind of cube member the field stands for.
        /// </summary>
        internal DimensionType DimensionType { get; private set; }

        /// <summary>
        /// Gets the fields below this one in the cube's tree (the hierarchies of a dimension, the
        /// measures of a folder).
        /// </summary>
        public C1OlapFieldList SubFields
        {
            get { return _subFields; }
        }
    }
}
