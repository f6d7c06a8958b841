using System.Xml.Serialization;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Clases that represents padding adjustments for layout objects with use of <see cref="baseChartStyle"/> object.
    /// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class Margin
	{
		#region Private members
		/// <summary>
		/// Owner to notify when a side changes. It is null for a margin built without one, and then
		/// setters change values silently.
		/// </summary>
		private baseChartRect m_owner = null;
		/// <summary>
		/// A value of -1 on any side means "not set"; IsEmpty and MergeFrom treat every negative
		/// value this way.
		/// </summary>
		private int m_top = -1;
		private int m_left = -1;
		private int m_bottom = -1;
		private int m_right = -1;
		#endregion

		#region constructors
		/// <summary>
		/// Creates an instance of Margin object.
		/// </summary>
		public Margin()
		{
		}
		/// <summary>
		/// Creates an instance of Margin object with specified owner.
		/// </summary>
		/// <param name="owner"><see cref="baseChartRect"/> that is a padding owner style.</param>
		internal Margin(baseChartRect owner)
		{
			m_owner = owner;
		}
		/// <summary>
		/// Creates an instance of Margin object with same padding from all sides.
		/// </summary>
		/// <param name="all">Padding that will apply from all sides.</param>
		public Margin(int all)
		{
			m_top = all;
			m_left = all;
			m_bottom = all;
			m_right = all;
		}
		/// <summary>
		/// Creates an instance of Margin object with specified padding size from all sides.
		/// </summary>
		/// <param name="top">Padding for top side.</param>
		/// <param name="left">Padding for left side.</param>
		/// <param name="bottom">Padding for bottom side.</param>
		/// <param name="right">Padding for right side.</param>
		public Margin(int top, int left, int bottom, int right)
		{
			m_top = top;
			m_left = left;
			m_bottom = bottom;
			m_right = right;
		}
		#endregion

		#region Private members
		/// <summary>
		/// Sets padding owner
		/// </summary>
		internal void SetOwner(baseChartRect owner)
		{
			m_owner = owner;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets value for the padding on the top side.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(-1)]
		public int Top
		{
			get
			{
				return m_top;
			}
			set
			{
				m_top = value;
				NotifyOwner();
			}
		}
		/// <summary>
		/// Gets or sets value for the padding on the left side.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(-1)]
		public int Left
		{
			get
			{
				return m_left;
			}
			set
			{
				m_left = value;
				NotifyOwner();
			}
		}
		/// <summary>
		/// Gets or sets value for the padding on the bottom side.
		/// </summary>
		[DefaultValue(-1)]
		[XmlAttribute]
		public int Bottom
		{
			get
			{
				return m_bottom;
			}
			set
			{
				m_bottom = value;
				NotifyOwner();
			}
		}
		/// <summary>
		/// Gets or sets value for the padding on the right side.
		/// </summary>
		[DefaultValue(-1)]
		[XmlAttribute]
		public int Right
		{
			get
			{
				return m_right;
			}
			set
			{
				m_right = value;
				NotifyOwner();
			}
		}
		/// <summary>
		/// Gets a value indiciating whether this padding object has padding side.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return m_top < 0 && m_bottom < 0 && m_left < 0 && m_right < 0;
			}
		}
		#endregion
		#region methods

		/// <summary>
		/// Overlays only the sides that are set in p, leaving the rest unchanged. For example,
		/// merging (5,-1,-1,-1) into (1,2,3,4) gives (5,2,3,4). It does not notify the owner.
		/// </summary>
		public void MergeFrom(Margin p)
		{
			if (p.m_top >= 0)
			{
				this.m_top = p.m_top;
			}
			if (p.m_bottom >= 0)
			{
				this.m_bottom = p.m_bottom;
			}
			if (p.m_left >= 0)
			{
				this.m_left = p.m_left;
			}
			if (p.m_right >= 0)
			{
				this.m_right = p.m_right;
			}
		}

		/// <summary>
		/// Copies every side, including unset ones, and does not notify the owner.
		/// </summary>
		public void CopyFrom(Margin p)
		{
			m_top = p.m_top;
			m_left = p.m_left;
			m_bottom = p.m_bottom;
			m_right = p.m_right;
		}

		/// <summary>
		/// Fires changes in the owner of this padding.
		/// </summary>
		public void NotifyOwner()
		{
			if(m_owner!=null)
				m_owner.NotifyChanges();
		}
		#endregion methods
	}
}
