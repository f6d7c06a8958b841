using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Representes the border properties with use of <see cref="baseChartStyle"/> object.
    /// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class baseChartBorder
	{
        /// <summary>
        /// The border has no storage of its own. It reads and writes the Border attribute of this
        /// owner's style.
        /// </summary>
        private baseChartStyle m_ownerStyle = null;
        private bool m_siInherits = false;
        private Color m_boldColor = Color.Transparent;

		#region constructors
        /// <summary>
        /// Creates an instance of baseChartBorder object.
        /// </summary>
        private baseChartBorder() 
        {
        }

        /// <summary>
        /// Creates an instance of baseChartBorder object with specified owner style.
        /// </summary>
        /// <param name="ownerStyle"><see cref="baseChartStyle"/> that is an owner of this baseChartBorder object.</param>
        internal baseChartBorder(baseChartStyle ownerStyle) 
        {
            m_ownerStyle = ownerStyle;
            Border = new Border();
        }

        /// <summary>
        /// Creates an instance of baseChartBorder object with specified owner style and boolean value that specifies whether this object will inherits properties of a parent style.
        /// </summary>
        /// <param name="ownerStyle"><see cref="baseChartStyle"/> that is an owner of this baseChartBorder object.</param>
        /// <param name="inherits">Boolean value indicating whether this object will inherits properties of a parent style.</param>
        internal baseChartBorder(baseChartStyle ownerStyle, bool inherits) 
        {
            m_ownerStyle = ownerStyle;
            m_siInherits = inherits;
            // An inheriting border does not create a Border attribute, so its reads come from
            // whatever the owner style resolves.
            if (!inherits)
            {
                Border = new Border();
            }
        }
		#endregion

		#region private members
		/// <summary>
		/// Before a change, the border is replaced with a copy so the edit does not reach a Border
		/// object that other styles may share. This is skipped for default styles and styles that
		/// have an owner style.
		/// </summary>
		private void DeepAttributeClone()
		{
			if (m_ownerStyle.siDefaultOrHasOwnerStyle() )
			    return;

			Border b = this.Border;
			Border newB = AnyBorder.Create(b.BorderStyle, b.Color, b.Thickness, b.Rad0, b.Rad1, b.Rad2, b.Rad3);
			this.Border = newB;
		}

		#endregion
		#region public members

        /// <summary>
        /// Gets a value indicating whether the style inherits its color from the style of the chart object to which it belongs.
        /// </summary>
        internal bool IsInherited
        {
            get
            {
                return m_siInherits;
            }
        }

        /// <summary>
        /// Records the current color in m_boldColor.
        /// </summary>
        internal void SnapshotColor()
        {
            m_boldColor = this.Border.Color;
        }

        /// <summary>
        /// Gets the style object of the owner style.
        /// </summary>
		private Style utilStyle()
		{
			return m_ownerStyle.utilStyle();
		}

        private Border Border
        {
            get
            {
                return (Border)utilStyle().GetAttribute(StyleAttributesEnum.Border);
            }
            set
            {
                utilStyle().SetAttribute(StyleAttributesEnum.Border, value);
            }
        }
        /// <summary>
        /// Notify changes in the associated style object.
        /// </summary>
		private void NotifyChange(String attName, object oldValue, object newValue)
		{
			utilStyle().NotifyChange(attName, oldValue, newValue);
		}

		private void setStyle(BorderStyleEnum bse)
		{
            this.Border = AnyBorder.NewStyleFromOldStyle((C1.Util.Styles.Borders.BorderStyleEnum)bse, this.Border);
		}
		#endregion
		#region properties

        /// <summary>
        /// Gets or sets value for the border style.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Categorized("Appearance")]
        [C1Description("Gets or sets the border style")]
		public BorderStyleEnum BorderStyle
		{
			get
			{
                return (BorderStyleEnum)this.Border.BorderStyle;
			}
			set
			{
                object old = this.Border.BorderStyle;
                setStyle(value);
                this.utilStyle().NotifyChange("BorderStyleEnum", old, value);
			}
		}
        /// <summary>
        /// Remove the Border attribute from an attibute list to set edge attributes.
        /// </summary>
		internal void ClearBorder()
		{
            this.utilStyle().RemoveAttribute("Border");
		}

        internal void SetColor(Color c)
        {
            this.Border.Color = c;
        }

        /// <summary>
        /// Gets or sets value for the border color.
        /// </summary>
        [C1Categorized("Appearance")]
        [C1Description("Gets or sets the border color")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Drawing.Color Color
		{
			get
			{
                return this.Border.Color;
			}
			set
			{
                // Equal colors are ignored, so setting the same value neither clones the border
                // nor raises a notification.
                if (!this.Border.Color.Equals(value))
                {
                    object oldValue = this.Border.Color;
				    DeepAttributeClone();
                    this.Border.Color = value;
				    NotifyChange("BorderColor", oldValue, value);
                }
			}
		}
        /// <summary>
        /// Gets or sets value for the border thickness by pixels.
        /// </summary>
        [C1Categorized("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets the border thickness")]
		public int Thickness
		{
			get
			{
                return this.Border.Thickness;
			}
			set
			{
                // Values outside 0 to 100 are ignored without raising an error. The same range
                // applies to every radius setter.
                if (value < 0 || value > 100)
                    return;
                int oldValue = this.Border.Thickness;
				DeepAttributeClone();
                this.Border.Thickness = value;
				NotifyChange("BorderThickness", oldValue, value);
			}
		}

        /// <summary>
        /// Rad0 is top-left, Rad1 top-right, Rad2 bottom-right and Rad3 bottom-left.
        /// </summary>
        internal int TopLeftRadius
        {
            get
            {
                return this.Border.Rad0;
            }
            set
            {
                if (value < 0 || value > 100)
                    return;
                int oldValue = this.Border.Rad0;
                DeepAttributeClone();
                this.Border.Rad0 = value;
                NotifyChange("BorderRadius", oldValue, value);
            }
        }

        internal int BottomLeftRadius
        {
            get
            {
                return this.Border.Rad3;
            }
            set
            {
                if (value < 0 || value > 100)
                    return;
                int oldValue = this.Border.Rad3;
                DeepAttributeClone();
                this.Border.Rad3 = value;
                NotifyChange("BorderRadius", oldValue, value);
            }
        }

        internal int TopRightRadius
        {
            get
            {
                return this.Border.Rad1;
            }
            set
            {
                if (value < 0 || value > 100)
                    return;
                int oldValue = this.Border.Rad1;
                DeepAttributeClone();
                this.Border.Rad1 = value;
                NotifyChange("BorderRadius", oldValue, value);
            }
        }

        internal int BottomRightRadius
        {
            get
            {
                return this.Border.Rad2;
            }
            set
            {
                if (value < 0 || value > 100)
                    return;
                int oldValue = this.Border.Rad2;
                DeepAttributeClone();
                this.Border.Rad2 = value;
                NotifyChange("BorderRadius", oldValue, value);
            }
        }

        internal int Radius
        {
            get
            {
                // When the corners differ, the shared radius reads as 0.
                if (this.Border.Rad0 == this.Border.Rad1 && this.Border.Rad1 == this.Border.Rad2 && this.Border.Rad2 == this.Border.Rad3)
                    return this.Border.Rad0;
                else
                    return 0;
            }
            set
            {
                if (value < 0 || value > 100)
                    return;
                // Clones once and then sets all four corners. One notification is raised per
                // corner, so listeners see four changes.
                int oldValue = this.Border.Rad0;
                DeepAttributeClone();
                this.Border.Rad0 = value;
                NotifyChange("BorderRadius", oldValue, value);

                oldValue = this.Border.Rad1;
                this.Border.Rad1 = value;
                NotifyChange("BorderRadius", oldValue, value);

                oldValue = this.Border.Rad2;
                this.Border.Rad2 = value;
                NotifyChange("BorderRadius", oldValue, value);

                oldValue = this.Border.Rad3;
                this.Border.Rad3 = value;
                NotifyChange("BorderRadius", oldValue, value);
            }
        }
		#endregion properties
	}
}
