using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing;
using System.Xml.Serialization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Wrapper class for chart area and legend objects.
	/// </summary>
	internal class ChartRectData
	{
		// data
		protected string		text = "";
		internal bool			isVisible = false;
		protected CompassEnum	compass;
		/// <summary>
		/// The -1,-1 values match the DefaultValue attributes below, so unchanged positions and
		/// sizes are left out of the XML.
		/// </summary>
		protected Point			locationBackup = new Point(-1,-1);
		protected Point			locationDefault = new Point(-1,-1);
		protected Size			sizeBackup = new Size(-1,-1);
		protected Size			sizeDefault = new Size(-1,-1);

		/// <summary>
		/// Populate the data wrapper class from an object.
		/// </summary>
		/// <param name="obj">object to populate from.</param>
		public void LoadFrom(DorviRoBase.baseChartRect obj)
		{
			text = obj.Text;
			isVisible = obj.Visible;
			compass = obj.Compass;
			locationDefault = obj.LocationDefault;
			sizeDefault = obj.SizeDefault;
		}
		/// <summary>
		/// Populate the object with data from this wrapper class.
		/// </summary>
		/// <param name="obj">object to populate.</param>
		public void SaveTo(DorviRoBase.baseChartRect obj)
		{
			obj.Text = text;
			obj.Visible = isVisible;
			obj.Compass = compass;
			obj.LocationDefault = locationDefault;
			obj.SizeDefault = sizeDefault;
		}
		
		#region public properites to be serialized
		/// <summary>
		/// Text.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		/// <summary>
		/// Visible
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		public bool Visible
		{
			get { return isVisible; }
			set { isVisible = value; }
		}
		/// <summary>
		/// Compass.
		/// </summary>
		[XmlAttribute]
		public CompassEnum Compass
		{
			get { return compass; }
			set { compass = value; }
		}
		/// <summary>
		/// LocationDefault.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Point), "-1,-1")]
		public Point LocationDefault
		{
			get { return locationDefault; }
			set { locationDefault = value; }
		}
		/// <summary>
		/// SizeDefault
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Size), "-1,-1")]
		public Size SizeDefault
		{
			get { return sizeDefault; }
			set { sizeDefault = value; }
		}
		#endregion
	}

	/// <summary>
	/// Wrapper class for legend object for {de,}serialization.
	/// </summary>
	internal class LegendData : ChartRectData
	{
		#region data

		private LegendTypeEnum edType = LegendTypeEnum.Continuous;
		private LegendOrientationEnum edOrientation;

		#endregion

		// Overrides
		#region Populate

		/// <summary>
		/// Populate the data wrapper class from an object.
		/// </summary>
		/// <param name="obj">object to populate from.</param>
		public void LoadFrom(Chart3DLegend obj)
		{
			base.LoadFrom(obj);
			edType = obj.Type;
			edOrientation = obj.Orientation;
			// Repeats the Visible value already copied by base.LoadFrom; the legend and base share
			// the isVisible field.
			isVisible = obj.Visible;
		}
		/// <summary>
		/// Populate the object with data from this wrapper class.
		/// </summary>
		/// <param name="obj">object to populate.</param>
		public void SaveTo(Chart3DLegend obj)
		{
			base.SaveTo(obj);
			obj.Type = edType;
			obj.Orientation = edOrientation;
			obj.Visible = isVisible;
		}

		#endregion

		#region public properites to be serialized
		/// <summary>
		/// Type.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(LegendTypeEnum.Continuous)]
		public LegendTypeEnum Type
		{
			get { return edType; }
			set { edType = value; }
		}
		/// <summary>
		/// Orientation.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(LegendOrientationEnum.Auto)]
		public LegendOrientationEnum Orientation
		{
			get { return edOrientation; }
			set { edOrientation = value; }
		}
		#endregion
	}

	/// <summary>
	/// Wrapper class for chart area object for {de,}serialization.
	/// </summary>
	internal class AreaData : ChartRectData
	{
		/// <summary>
		/// Reset the data in this wrapper class to initial conditions.
		/// </summary>
		public AreaData()
		{
			// The area is visible by default, unlike the base class, which is why Visible is
			// redeclared with DefaultValue(true).
			isVisible = true;
		}

		// Overrides data
		#region public propertie to be shadowed
		/// <summary>
		/// Visible
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return isVisible; }
			set { isVisible = value; }
		}
		/// <summary>
		/// Compass.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CompassEnum Compass
		{
			get { return compass; }
			set { compass = value; }
		}
		#endregion

		#region public methods

		/// <summary>
		/// Populate the data wrapper class from an object.
		/// </summary>
		/// <param name="obj">object to populate from.</param>
		public void LoadFrom(Chart3DArea obj)
		{
			text = obj.Text;
			isVisible = obj.Visible;
			locationDefault = obj.LocationDefault;
			sizeDefault = obj.SizeDefault;
		}
		/// <summary>
		/// Populate the object with data from this wrapper class.
		/// </summary>
		/// <param name="obj">object to populate.</param>
		public void SaveTo(Chart3DArea obj)
		{
			obj.Text = text;
			obj.Visible = isVisible;
			obj.LocationDefault = locationDefault;
			obj.SizeDefault = sizeDefault;
		}
		/// <summary>
		/// Check if values are default.
		/// </summary>
		/// <returns>Returns false if new value is assigned to a property.</returns>
		internal bool HasDefaultLayout()
		{
			// True only for a visible area with no text and all four default coordinates at -1.
			return isVisible && text.Length == 0 &&
				locationDefault.X == -1 && locationDefault.Y == -1 &&
				sizeDefault.Width == -1 && sizeDefault.Height == -1;
		}

		#endregion
	}
}
