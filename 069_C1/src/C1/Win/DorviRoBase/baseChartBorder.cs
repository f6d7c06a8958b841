/*
 * Exposes a chart style's border as designer properties by reading and writing a Border attribute
 * kept in the style's utility Style; it also defines the event arguments for style changes. Every
 * getter fetches the Border from the style again. Each setter checks the value, calls Init,
 * updates the border and raises NotifyChange with the property name and the old and new values.
 * BorderStyle also resets the color to Transparent unless SnapshotColor recorded a non-transparent
 * color earlier.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Styles.Borders;
using C1.Util.Styles;

namespace C1.Win.DorviRoBase
{
	//***********************************************************
	#region baseDataBorder
	//***********************************************************

	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class baseChartBorder
	{
		#region members
		//
		private baseChartStyle style;
		/// <summary>
		/// An inherited border gets no Border of its own from the constructor, so reads depend on
		/// what the style returns for the Border attribute.
		/// </summary>
		private bool inherited = false;
		/// <summary>
		/// Holds the color captured by SnapshotColor; while it is still Transparent, changing
		/// BorderStyle also sets the border color to Transparent.
		/// </summary>
		private Color writeAfterColor = Color.Transparent;


		//***********************
		private baseChartBorder()
		{
			;
		}

		internal baseChartBorder(baseChartStyle style)
		{
			this.style = style;
			border = new Border();
		}

		internal baseChartBorder(baseChartStyle style, bool inherited)
		{
			this.style = style;
			this.inherited = inherited;
			if (!inherited)
				border = new Border();
		}
		private void Init()
		{
			// If style.HasBorder() reports false, the current border's style, color, thickness and
			// four radii are copied into a new object from AnyBorder.Create and stored in the
			// style, so the setter's change lands on that new border. Otherwise the existing
			// border is changed in place.
			if (style.HasBorder())
				return;

			Border b = border;
			Border nb = AnyBorder.Create(b.BorderStyle, b.Color, b.Thickness,
				b.BottomLeftRadius, b.TopLeftRadius, b.TopRightRadius, b.BottomRightRadius);
			border = nb;
        }

		internal bool inherits
		{
			get { return inherited; }
		}

		internal void SnapshotColor()
		{
			writeAfterColor = border.Color;

		}

		// Borders have an extra property not contained in styles, like BorderLeft or BorderRight.
		// Backing it up in a member variable seems to work OK. 
		#endregion

		#region properties (proxied to baseChartStyle)
		private Style c1Style
		{
			get {return style.utilStyle(); }
		}

		private Border border
		{
			get {
				return (Border)c1Style.GetAttribute(StyleAttributesEnum.Border);
			}
			set {
				c1Style.SetAttribute(StyleAttributesEnum.Border, value);
			}

		}


		private void notify(string propName, object oldV, object newV)
		{
			c1Style.NotifyChange(propName, oldV, newV);
		}
		#endregion

		// kept for compatability
		private void legacySetStyle(BorderStyleEnum v)
		{
			// The local BorderStyleEnum is cast to the utility library's enum of the same name, so
			// the mapping relies on matching numeric values.
			border = AnyBorder.NewStyleFromOldStyle((C1.Util.Styles.Borders.BorderStyleEnum)v, border);
		}
		//
		//----------------------------------------------------------
		#region Exposed Properties

		[ChartDescription("Gets or sets the border style")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [ChartCategory("Appearance")]
        public BorderStyleEnum BorderStyle
		{
            get { return (BorderStyleEnum)border.BorderStyle; }
			set
			{
				object oldV = border.BorderStyle;
				legacySetStyle(value);
				if (writeAfterColor.Equals(Color.Transparent))
					Color = Color.Transparent;
				c1Style.NotifyChange("BorderStyleEnum", oldV, value);
			}
		}

		internal void RemoveBorder() {
			c1Style.RemoveAttribute("Border");
		}

		internal void SetColor(Color c)
		{
            border.Color = c;
		}

		[ChartDescription("Gets or sets the border color")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [ChartCategory("Appearance")]
        public Color Color
		{
			get { return border.Color; }
			set
			{
                object oldV;
                // Setting an equal color returns at once, without Init or a notification.
                if (border.Color.Equals(value))
                    return;

				oldV = border.Color;
                Init();
                border.Color = value;
				c1Style.NotifyChange("BorderColor", oldV, value);
			}
		}

		[ChartDescription("Gets or sets the border thickness")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [ChartCategory("Appearance")]
        public int Thickness
		{
			get { return border.Thickness; }
			set
			{
				// A thickness below 0 or above 100 is ignored without notification; the radius
				// setters use the same range.
				if (value < 0 || value > 100) return;
				int oldV = (int)border.Thickness;
                Init();
                border.Thickness = value;
				c1Style.NotifyChange("BorderThickness", oldV, value);
			}
		}
		//
		//----------------------------------------------------------
		#region for legacy

		internal int RadLeftTop
		{
			// Each legacy radius maps to the Border corner named in its code: RadLeftTop to
			// BottomLeftRadius, RadLeftBottom to BottomRightRadius, RadRightTop to TopLeftRadius
			// and RadRightBottom to TopRightRadius.
			get { return border.BottomLeftRadius; }
			set
			{
				if (value < 0 || value > 100) return;
				int oldV = (int)border.BottomLeftRadius;
                Init();
                border.BottomLeftRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
			}
		}

		internal int RadLeftBottom
		{
			get { return border.BottomRightRadius; }
			set
			{
				if (value < 0 || value > 100) return;
				int oldV = (int)border.BottomRightRadius;
                Init();
                border.BottomRightRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
			}
		}

		internal int RadRightTop
		{
			get { return border.TopLeftRadius; }
			set
			{
				if (value < 0 || value > 100) return;
				int oldV = (int)border.TopLeftRadius;
                Init();
                border.TopLeftRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
			}
		}

		internal int RadRightBottom
		{
			get { return border.TopRightRadius; }
			set
			{
				if (value < 0 || value > 100) return;
				int oldV = (int)border.TopRightRadius;
                Init();
                border.TopRightRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
			}
		}

		internal int RadAll
		{
			get
			{
				// Returns the first positive radius, checking bottom-left, top-left, top-right and
				// then bottom-right. Radii 0, 5, 8, 0 give 5, and all zeros give 0.
				if (border.BottomLeftRadius > 0)
					return border.BottomLeftRadius;
				else if (border.TopLeftRadius > 0)
					return border.TopLeftRadius;
				else if (border.TopRightRadius > 0)
					return border.TopRightRadius;
				else if (border.BottomRightRadius > 0)
					return border.BottomRightRadius;
				else
					return 0;
			}
			set
			{
				if (value < 0 || value > 100) return;
				// Sets all four corners and raises one "BorderRadius" notification per corner with
				// that corner's previous value, so listeners see four changes.
				int oldV = (int)border.BottomLeftRadius;
                Init();
                border.BottomLeftRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
				oldV = (int)border.TopLeftRadius;
				border.TopLeftRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
				oldV = (int)border.TopRightRadius;
				border.TopRightRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
				oldV = (int)border.BottomRightRadius;
				border.BottomRightRadius = value;
				c1Style.NotifyChange("BorderRadius", oldV, value);
			}
		}
		#endregion
		#endregion
	}
	#endregion

	//***********************************************************
	#region baseChartStyleEventArgs
	//***********************************************************

	public class baseChartStyleEventArgs : EventArgs
	{
		public readonly baseChartStyle style;
		public readonly object oldValue;
		public readonly object newValue;
		/// <summary>
		/// Only the StyleEventArgs constructor fills oldValue and newValue; the other two leave
		/// them null, and the single-argument one leaves attributeName empty.
		/// </summary>
		public readonly string attributeName = ""; // may be empty (when client)
		public baseChartStyleEventArgs(baseChartStyle s)
			: base()
		{
			this.style = s;
		}
		public baseChartStyleEventArgs(baseChartStyle s, string attname)
			: base()
		{
			this.style = s;
			this.attributeName = attname;
		}

		public baseChartStyleEventArgs(baseChartStyle s, C1.Util.Styles.StyleEventArgs e)
			: base()
		{
			this.style = s;
			this.attributeName = e.attName;
			this.oldValue = e.oldValue;
			this.newValue = e.newValue;
		}
	}
	#endregion
	//***********************************************************
}
