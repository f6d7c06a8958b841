using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using C1.Web.Wijmo.Extenders.Localization;



namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Represents the polygon shape for DorviRo annotation.
	/// </summary>
	public class PolygonAnnotation : ShapeAnnotation
	{
		#region Fields

		/// <summary>
		/// Created lazily by Points; there is no setter, so callers edit the list in place.
		/// </summary>
		private List<PointF> _points;

		#endregion

		#region Regular Properties

		/// <summary>
		///  Gets list point of polygon.
		/// </summary>
		[WidgetOption]
		[C1Description("DorviRo.Polygon.Points")]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionItemType(typeof(PointF))]
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		public List<PointF> Points
		{
			get
			{
				// Because the getter always builds the list, Points is never null and the null
				// test in ShouldSerialize never fails.
				if (_points == null)
				{
					_points = new List<PointF>();
				}
				return _points;
			}
		}

		#endregion

		#region Public Regular Properties

		/// <summary>
		/// Gets the type of annotation.
		/// </summary>
		public override string Type
		{ 
			get
			{
				return "polygon";
			}
		}

		

		#endregion

		#region Constructors

		#endregion

		#region Public Methods and Functions

		/// <summary>
		/// Returns a value that indicates whether serialization processes should serialize the object's state.
		/// </summary>
		/// <returns>
		/// true if serialization processes should serialize; otherwise, false.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override bool ShouldSerialize()
		{
			// An empty list is treated like no points; a polygon with at least one point is always
			// serialized.
			if (this.Points != null && this.Points.Count > 0)
			{
				return true;
			}
			return base.ShouldSerialize();
		}

		#endregion

		#region Private Methods and Functions

		#endregion

		#region protected and internal methods and Functions

		#endregion
	}
}
