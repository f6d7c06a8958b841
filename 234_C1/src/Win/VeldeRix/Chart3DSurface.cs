/*
 * Stores the mesh-line settings of a 3D surface: a column filter value, a row filter value, and
 * whether each family of mesh lines is shown. Changes are reported to the owning chart group when
 * there is one. The filter setters ignore negative and unchanged values, and for accepted ones
 * they invalidate the group's view before notifying it. The two show flags notify on every
 * assignment, even when the value does not change. IsDefaultMesh checks all four settings against
 * the defaults declared on the properties.
 */
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverterAttribute(typeof(ExpandableObjectConverter)) ]
	public class Chart3DSurface
	{
		#region Fields (10)

		internal static float	DefaultScale = 8.0f;
		internal int columnMeshFilterValue; 
		internal int rowMeshFilterValue;
		internal Chart3DGroup group = null;
		internal bool isRowMeshShowing = true;
		internal bool isColumnMeshShowing = true;
		#endregion
		#region Constructors (3)

		internal Chart3DSurface()
		{}

		internal Chart3DSurface(Chart3DGroup owner)
		{	group = owner; }

		/// <summary>
		/// Row value comes first in the argument order; the group stays null, so setters report
		/// nothing until Owner is assigned.
		/// </summary>
		internal Chart3DSurface(int rf, int cf)
		{
			columnMeshFilterValue = cf; 
			rowMeshFilterValue = rf; 
		}
		#endregion
		#region Properties (4)

		[DefaultValue(0)]
		[LocalizedDescription("Gets or sets the frequency with which column mesh lines are drawn.")]
		[XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ColumnMeshFilter
        {
            get { return columnMeshFilterValue; }
            set 
            {
                // Setting -1 keeps the old value without notifying, and setting 3 when the value
                // is already 3 also notifies nothing.
                if (value >= 0)
                {
                    if (columnMeshFilterValue != value)
                    {
                        columnMeshFilterValue = value;
                        // The view is invalidated before the change notice goes out, and both
                        // steps are skipped without an owner.
                        if (group != null)
                            group.InvalidateView();
                        OnItemChanged();
                    }
                }
            }
        }

		[DefaultValue(0)]
		[LocalizedDescription("Gets or sets the frequency with which row mesh lines are drawn.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int RowMeshFilter
        {
            get { return rowMeshFilterValue; }
            set 
            {
                if (value >= 0)
                {
                    if (rowMeshFilterValue != value)
                    {
                        rowMeshFilterValue = value;
                        if (group != null)
                            group.InvalidateView();
                        OnItemChanged();
                    }
                }
            }
        }

		[DefaultValue(true)]
		[LocalizedDescription("Gets or sets whether the row mesh lines are to appear.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsRowMeshShowing
        {
            get { return isRowMeshShowing; }
            set 
            {
                // Unlike the filters, no equality check is made, so the notice goes out even for
                // the same value.
                isRowMeshShowing = value;
                OnItemChanged();
            }
        }

		[DefaultValue(true)]
		[LocalizedDescription("Gets or sets whether the column mesh lines are to appear.")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsColumnMeshShowing
        {
            get { return isColumnMeshShowing; }
            set 
            {
                isColumnMeshShowing = value;
                OnItemChanged();
            }
        }
		#endregion
		#region Methods (3)

		// Private Methods (1) 

        private void OnItemChanged()
        {
            // Surfaces built without an owner change silently.
            if (group != null)
                group.NotifyChanges();
        }

		// Internal Methods (2) 

		internal bool IsDefaultMesh()
		{
			// Matches the DefaultValue attributes: both filters 0 and both mesh families shown.
			return columnMeshFilterValue == 0
				&& rowMeshFilterValue == 0
				&& isRowMeshShowing == true
				&& isColumnMeshShowing == true;
		 
		}
		/// <summary>
		/// Write-only, so the owner can be attached after construction and later changes reach it.
		/// </summary>
		internal Chart3DGroup Owner { set { group = value; } }					
		#endregion
	}
}
