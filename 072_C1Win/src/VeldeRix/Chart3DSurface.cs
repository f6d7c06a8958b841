namespace C1.Win.VeldeRix
{
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Xml.Serialization;

	using C1.Win.DorviRoBase;
	using C1.Util;

	/// <summary>
	/// Represents object containing the attributes of surface in the 3D chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DSurface
	{
		internal int columnFilter = 0;
		internal int rowFilter = 0;
		internal Chart3DGroup ownerGroup = null;

		internal Chart3DGroup OwnerGroup
		{
			set
			{
				ownerGroup = value;
			}
		}
		internal bool showRowMesh = true;
		internal bool showColumnMesh = true;
		/// <summary>
		/// Shared by all instances; changing it affects every surface.
		/// </summary>
		internal static float DefaultLineWidth = 8.0f;
		internal Chart3DSurface()
		{
		}

		internal Chart3DSurface(Chart3DGroup owner)
		{
			ownerGroup = owner;
		}

		internal Chart3DSurface(int rowFilter, int colFilter)
		{
			columnFilter = colFilter;
			this.rowFilter = rowFilter;
		}

		/// <summary>
		/// Gets or sets the frequency with which column mesh lines are drawn. 
		/// </summary>
		/// <value>
		///   The frequency with which column mesh lines are drawn. 
		/// </value>
		[C1.Util.Localization.C1Description("Gets or sets the frequency with which column mesh lines are drawn.")]
		[XmlAttribute()]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		public int ColumnMeshFilter
		{
			get
			{
				return columnFilter;
			}
			set
			{
				// Negative values are ignored, and the old value is kept without any notification.
				if(value < 0)
					return;
				// The view is reset only when the value actually changes, because a new filter
				// changes the mesh.
				if (columnFilter != value)
				{
					columnFilter = value;
					if (ownerGroup!=null)
						ownerGroup.ResetView();
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the frequency with which row mesh lines are drawn. 
		/// </summary>
		/// <value>
		///   The frequency with which row mesh lines are drawn. 
		/// </value>
		[C1.Util.Localization.C1Description("Gets or sets the frequency with which row mesh lines are drawn.")]
		[XmlAttribute()]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		public int RowMeshFilter
		{
			get
			{
				return rowFilter;
			}
			set
			{
				if(value < 0)
					return;
				if (rowFilter != value)
				{
					rowFilter = value;
					if (ownerGroup!=null)
						ownerGroup.ResetView();
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the row mesh lines are to appear.
		/// </summary>
		/// <value>
		///   The value which determines whether the row mesh lines are to appear. 
		/// </value>
		[C1.Util.Localization.C1Description("Gets or sets whether the row mesh lines are to appear.")]
		[XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsRowMeshShowing
		{
			get
			{
				return showRowMesh;
			}
			set
			{
				// Unlike the filters, this notifies even when the value is unchanged.
				showRowMesh = value;
				NotifyOwner();
			}
		}

		/// <summary>
		/// Gets or sets whether the column mesh lines are to appear.
		/// </summary>
		/// <value>
		///   The value which determines whether the column mesh lines are to appear. 
		/// </value>
		[C1.Util.Localization.C1Description("Gets or sets whether the column mesh lines are to appear.")]
		[XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsColumnMeshShowing
		{
			get
			{
				return showColumnMesh;
			}
			set
			{
				showColumnMesh = value;
				NotifyOwner();
			}
		}
	
		void NotifyOwner()
		{
			if (ownerGroup != null)
			{
				ownerGroup.NotifyChanges();
			}
		}

		/// <summary>
		/// Matches the declared defaults (0, 0, true, true).
		/// </summary>
		internal bool IsDefault()
		{
			return columnFilter == 0 && rowFilter == 0 && showRowMesh && showColumnMesh;
		}
	}
}
