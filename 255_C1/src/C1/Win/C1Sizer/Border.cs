using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;
using System.ComponentModel.Design.Serialization;


namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Provides properties that control border thickness, color, and corner radii.
	/// The <see cref="Border"/> class exposes properties that define the thickness, color, and corner 
	/// radii of a border surrounding a <see cref="C1Sizer"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Border
	{
        /// <summary>
        /// The border keeps no state of its own; everything lives in the owning sizer's Style.
        /// </summary>
        private C1Sizer _sizer;

        internal Border(C1Sizer sizer) 
		{
            _sizer = sizer;
		}

		/// <summary>
		/// Gets or sets the radii of the control corners.
		/// </summary>
		[
		C1Description(typeof(Strings), "Border.Corners", "Gets or sets the radii of the control corners."),
        C1Category(typeof(Strings), "Border"),
		DefaultValue(typeof(Corners), "0")
        ]
		public Corners Corners
		{
			// Reads through the sizer's current Style, so assigning a new Style to the sizer
			// changes what this returns.
			get { return Style.Corners; }
			set 
			{ 
				Style.Corners = value; 
				OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the border around the control.
		/// </summary>
		[
		C1Description(typeof(Strings), "Border.Thickness", "Gets or sets the thickness of the border around the control."),
		C1Category(typeof(Strings), "Border"),
		DefaultValue(typeof(System.Windows.Forms.Padding), "0, 0, 0, 0")
		]
		public System.Windows.Forms.Padding Thickness
		{
			get { return Style.Border; }
			set 
			{ 
				Style.Border = value; 
                // Thickness moves the grid area, so the layout is rebuilt instead of only
                // repainting.
                _sizer.OnPaddingChanged();
            }
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[
		C1Description(typeof(Strings), "Border.Color", "Gets or sets the border color."),
		C1Category(typeof(Strings), "Border"),
		DefaultValue(typeof(System.Drawing.Color), "Black")
		]
		public Color Color
		{
			get { return Style.BorderColor; }
			set 
			{ 
				Style.BorderColor = value; 
				OnChanged();
			}
		}

        private Style Style
            { get { return _sizer.Style; } }

		//--------------------------------------------------------------------
		#region ** implementation        

        internal void OnChanged() 
		{
            // Color and corners affect drawing only, so a repaint is enough.
            _sizer.Invalidate();
		}

		#endregion
	}
}
