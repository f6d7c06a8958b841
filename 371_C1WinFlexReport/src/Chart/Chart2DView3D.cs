namespace C1.Win.FlexReport.Chart
{
	using System.ComponentModel;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Localization;

	// CLASSES: Chart2DView3D

	/// <summary>
	/// Contains properties which specify 3D appearance of <see cref="ChartElement"/>.
	/// </summary>
	public class Chart2DView3D : ChartObject
	{
		#region Fields ------------------------------------------------------------

		/// <summary>
		/// These names are used both as change-notification property names and as serialization
		/// keys, so renaming one changes the saved format.
		/// </summary>
		private const string c_Depth = "Depth";
		private const string c_Elevation = "Elevation";
		private const string c_Rotation = "Rotation";
		private const string c_Shading = "Shading";

		private const int c_DefDepth = 0;
		private const int c_DefElevation = 0;
		private const int c_DefRotation = 0;
		private const ChartShading c_DefShading = ChartShading.None;

		// Data members
		private int _depth;
		private int _elevation;
		private int _rotation;
		private ChartShading _shading;

		#endregion

		#region Properties --------------------------------------------------------

		/// <summary>
		/// Gets or sets a value indicating the apparent chart depth as a percentage of chart width.
		/// </summary>
		[DefaultValue(c_DefDepth)]
		[C1Description(typeof(AttrStrings), "Chart2DView3D.Depth", "The apparent chart depth as a percentage of chart width.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				// An equal value returns early, so setting the same value raises no
				// PropertyChanged.
				if (_depth == value)
					return;
				_depth = value;
				OnPropertyChanged(c_Depth);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the apparent degree of inclination of the eye-point above the X-axis.
		/// </summary>
		[DefaultValue(c_DefElevation)]
		[C1Description(typeof(AttrStrings), "Chart2DView3D.Elevation", "The apparent degree of inclination of the eye-point above the X-axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Elevation
		{
			get
			{
				return _elevation;
			}
			set
			{
				if (_elevation == value)
					return;
				_elevation = value;
				OnPropertyChanged(c_Elevation);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the apparent degree of rotation of the eye-point to the right of the Y-axis.
		/// </summary>
		[DefaultValue(c_DefRotation)]
		[C1Description(typeof(AttrStrings), "Chart2DView3D.Rotation", "The apparent degree of rotation of the eye-point to the right of the Y-axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				if (_rotation == value)
					return;
				_rotation = value;
				OnPropertyChanged(c_Rotation);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the type of shading applied to 3D areas of the chart.
		/// </summary>
		[DefaultValue(c_DefShading)]
		[C1Description(typeof(AttrStrings), "Chart2DView3D.Shading", "The type of shading applied to 3D areas of the chart.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartShading Shading
		{
			get
			{
				return _shading;
			}
			set
			{
				if (_shading == value)
					return;
				_shading = value;
				OnPropertyChanged(c_Shading);
			}
		}

		#endregion

		#region Overrides ---------------------------------------------------------

		internal override bool IsDefault
		{
			get
			{
				// The literals here must match c_DefDepth, c_DefElevation, c_DefRotation and
				// c_DefShading; changing a default constant without updating this check makes
				// IsDefault disagree with the DefaultValue attributes and with what serialization
				// omits.
				return
					base.IsDefault
					&& _depth == 0
					&& _elevation == 0
					&& _rotation == 0
					&& _shading == ChartShading.None;
			}
		}

		/// <summary>
		/// Initialize object using another instance.
		/// </summary>
		/// <param name="source">Source object.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// A source of any other chart object type still gets the base values copied, but the
			// four 3D values here are left unchanged.
			Chart2DView3D other = source as Chart2DView3D;
			if (other == null)
				return;

			// Fields are copied directly rather than through the properties, so no change
			// notifications are raised for the copied values; callers that need a refresh must
			// raise it themselves.
			this._depth = other._depth;
			this._elevation = other._elevation;
			this._rotation = other._rotation;
			this._shading = other._shading;
		}

		// get props table for this object type.
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region Serialization

		#region PropsTable--------------------------------------------------------
		// Holds the serialization information for the class.
		private static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1PropsTable<Chart2DView3D>
		{
			public PropsTable()
			{
				// Each writer is given the default constant, so the default must stay the same on
				// both the save and load sides or values that are omitted on save will come back
				// different.
				RegisterProp(c_Depth,
					(w, o) => w.WriteInt(c_Depth, o._depth, c_DefDepth),
					(r, o) => o._depth = r.ReadInt()
				);

				// Rotation is registered before Elevation, unlike the property order; the readers
				// only assign fields, so the order carries no dependency between values.
				RegisterProp(c_Rotation,
					(w, o) => w.WriteInt(c_Rotation, o._rotation, c_DefRotation),
					(r, o) => o._rotation = r.ReadInt()
				);

				RegisterProp(c_Elevation,
					(w, o) => w.WriteInt(c_Elevation, o._elevation, c_DefElevation),
					(r, o) => o._elevation = r.ReadInt()
				);

				// Shading is saved by enum member through WriteEnum, so renaming or removing a
				// ChartShading member can affect loading of saved reports.
				RegisterProp(c_Shading,
					(w, o) => w.WriteEnum(c_Shading, o._shading, c_DefShading),
					(r, o) => o._shading = r.ReadEnum<ChartShading>()
				);
			}
		}

		#endregion

		#endregion
	}
}
