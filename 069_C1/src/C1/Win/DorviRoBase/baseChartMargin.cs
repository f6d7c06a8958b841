/*
 * Holds four margin values, where a negative value, -1 by default, means unset. Each property
 * setter notifies the owning baseChartRect, but only after an owner has been attached through the
 * internal constructor or SetOwner. MergeFrom overlays just the non-negative values of another
 * margin, while CopyFrom copies all four, unset ones included. Neither method notifies the owner.
 * isDefault is true only when all four values are negative.
 */
namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Represents margins within area.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(dorviRoTypeConverter))]
	internal class baseChartMargin
	{
		private baseChartRect m_rect;
		private int m_top = -1;
		private int m_left = -1;
		private int m_bottom = -1;
		private int m_right = -1;
		/// <summary>
		/// Gets or sets a top position.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1), 
		System.Xml.Serialization.XmlAttribute]
		public int Top { get { return m_top; } set { m_top = value; NotifyOwner(); } }
		/// <summary>
		/// Gets or sets a left position.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1), 
		System.Xml.Serialization.XmlAttribute]
		public int Left { get { return m_left; } set { m_left = value; NotifyOwner(); } }
		/// <summary>
		/// Gets or sets a bottom position.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1), 
		System.Xml.Serialization.XmlAttribute]
		public int Bottom { get { return m_bottom; } set { m_bottom = value; NotifyOwner(); } }
		/// <summary>
		/// Gets or sets a right position.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1), 
		System.Xml.Serialization.XmlAttribute]
		public int Right { get { return m_right; } set { m_right = value; NotifyOwner(); } }
		
		public baseChartMargin()
		{
		}
		internal baseChartMargin(baseChartRect r)
		{
			m_rect = r;
		}
		/// <summary>
		/// Sets all four sides to one value; no owner is attached, so later sets notify nobody
		/// until SetOwner is called.
		/// </summary>
		public baseChartMargin(int value)
		{
			m_top = value;
			m_left = value;
			m_bottom = value;
			m_right = value;
		}
		public baseChartMargin(int top, int left, int bottom, int right)
		{
			m_top = top;
			m_left = left;
			m_bottom = bottom;
			m_right = right;
		}
		internal void SetOwner(baseChartRect owner)
		{
			m_rect = owner;
		}
		public bool isDefault { get { return this.m_top < 0 && this.m_bottom < 0 && this.m_left < 0 && this.m_right < 0; } }
		public void MergeFrom(baseChartMargin margin)
		{
			// Unset sides in the source leave this margin's values in place; for example, merging
			// (top 5, others -1) changes only the top.
			if(margin.m_top >= 0)
			{
				m_top = margin.m_top;
			}
			if(margin.m_bottom >= 0)
			{
				m_bottom = margin.m_bottom;
			}
			if(margin.m_left >= 0)
			{
				m_left = margin.m_left;
			}
			if(margin.m_right >= 0)
			{
				m_right = margin.m_right;
			}
		}
		public void CopyFrom(baseChartMargin margin)
		{
			m_top = margin.m_top;
			m_left = margin.m_left;
			m_bottom = margin.m_bottom;
			m_right = margin.m_right;
		}
		public void NotifyOwner()
		{
			if(m_rect != null)
				m_rect.NotifyChanges();
		}
	}
}
