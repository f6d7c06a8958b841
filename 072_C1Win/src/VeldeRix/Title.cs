using System.Drawing;
using System.ComponentModel;
using C1.Win;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// A Title object enables to display text in title form.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Title
	{
		/// <summary>
		/// The base title every property below forwards to.
		/// </summary>
		C1.Win.DorviRoBase.baseChartTitle _title = null;
		/// <summary>
		/// Built on first use from the base title's style and cached, so later reads return the
		/// same Style wrapper.
		/// </summary>
		Style _style = null;

		internal Title(C1.Win.DorviRoBase.baseChartTitle title)
		{
			_title = title;
		}

		/// <summary>Gets or sets the general positioning of the object</summary>
		[C1Description("Gets or sets the general positioning of the object"), RefreshProperties(RefreshProperties.Repaint)]
		public CompassEnum Compass
		{
			// The public and base CompassEnum share members and numbers, which this cast depends
			// on.
			get{ return (CompassEnum)_title.Compass; }
			set { _title.Compass = (C1.Win.DorviRoBase.CompassEnum)value; }
		}

		/// <summary>Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault</summary>
		[C1Description("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault"), RefreshProperties(RefreshProperties.Repaint)]
		public Point Location 
		{
			get { return _title.Location; }
			set { _title.Location = value; }
		}

		/// <summary>Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.</summary>
		[C1Description("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault."), RefreshProperties(RefreshProperties.Repaint)]
		public Size Size 
		{
			get { return _title.Size; }
			set { _title.Size = value; }
		} 

		/// <summary>Gets or sets the default location of the object.  Negative values will allow autopositioning.</summary>
        [C1Description("Gets or sets the default location of the object.  Negative values will allow autopositioning."), RefreshProperties(RefreshProperties.Repaint)]
		public Point LocationDefault 
		{
			get { return _title.LocationDefault; }
			set { _title.LocationDefault = value; }
		}

		/// <exclude/>
		public bool ShouldSerializeLocationDefault()
		{
            // (-1, -1) is treated as the unset value; any other coordinate is serialized.
            return (_title.LocationDefault.X != -1) || (_title.LocationDefault.Y != -1);		
		}

		/// <summary>Gets or sets the default size of the object.  Negative values will allow autopositioning.</summary>
        [C1Description("Gets or sets the default size of the object.  Negative values will allow autopositioning."), RefreshProperties(RefreshProperties.Repaint)]
		public Size SizeDefault 
		{
			get { return _title.SizeDefault; }
			set { _title.SizeDefault = value; }
		} 
		/// <exclude/>
		public bool ShouldSerializeSizeDefault()
		{
			// As with LocationDefault, a size of (-1, -1) is treated as unset and is not
			// serialized.
			return (_title.SizeDefault.Width != -1) || (_title.SizeDefault.Height != -1);			
		} 

		/// <summary>Gets or sets the primary text of the object</summary>
		[C1Description("Gets or sets the primary text of the object"), RefreshProperties(RefreshProperties.Repaint)]
		public string Text 
		{
			get { return _title.Text; }
			set { _title.Text = value; }
		}

		/// <summary>
		/// Gets the object style.  A object's style usually inherits from its parent object 
		/// </summary>
		[C1Description("Gets the object style.  A object's style usually inherits from its parent object "), RefreshProperties(RefreshProperties.Repaint)]
		public Style Style 
		{
			get 
			{
				// The cache is not rebuilt if the base title later holds a different style object,
				// and it stays null if that style is null.
				if (_style == null) _style = Style.FromBase(_title.Style);
				return _style; 
			}
		}
		/// <exclude/>
		public bool ShouldSerializeStyle()
		{
			// Reads the base title's style directly, so it needs no cached Style wrapper to exist
			// yet.
			return _title.Style.ShouldSerialize();
		}
		/// <summary>reset Style</summary>
		public void ResetStyle()
		{
			_title.Style.Reset();
		}
		/// <summary>Gets or sets the object visibility</summary>
        [C1Description("Gets or sets the object visibility"), RefreshProperties(RefreshProperties.Repaint)]
        public bool Visible
        {
            get { return _title.Visible; }
            set { _title.Visible = value; }
        } 
		internal C1.Win.DorviRoBase.baseChartTitle BaseTitle
		{
			get { return _title; }
		}
	}
}
