/*
 * Holds the diagram rectangle of a schema object. Each change made through a property setter is
 * reported to SchemaManager together with the owner object.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DesignTimeInfo
	{
		/// <summary>
		/// The constructor overwrites these initial values, so a new instance starts at (10,10),
		/// 150 wide and 100 high.
		/// </summary>
		private Rectangle m_bounds = new Rectangle(0, 0, 100, 100);
		private object m_owner;

		/// <summary>
		/// Initializes a new instance of the DesignTimeInfo class.
		/// </summary>
		public DesignTimeInfo()
		{
			m_bounds.X = 10;
			m_bounds.Y = 10;
			m_bounds.Height = 100;
			m_bounds.Width = 150;
		}
		
		/// <summary>
		/// Writes all four values directly, without the clamping and change notification that the
		/// property setters apply.
		/// </summary>
		public void SetBounds(int left, int top, int width, int height)
		{
			m_bounds.X = left;
			m_bounds.Y = top;
			m_bounds.Width = width;
			m_bounds.Height = height;
		}

		internal object Owner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		//------------------------------------------------------------------
		// properties

		public int Left
		{
			get { return m_bounds.X; }
			// Values are clamped to the range -32768 to 32768, so setting 40000 stores 32768;
			// Width and Height below have no such limit.
			set 
			{
				if (value > 32768)
				{
					value = 32768;
				}
				else if (value < -32768)
				{
					value = -32768;
				}
				m_bounds.X = value;
				SchemaManager.NotifyDesignTimeInfoChanged(m_owner);
			}
		}

		public int Top
		{
			get { return m_bounds.Y; }
			set 
			{
				if (value > 32768)
				{
					value = 32768;
				}
				else if (value < -32768)
				{
					value = -32768;
				}
				m_bounds.Y = value;
				SchemaManager.NotifyDesignTimeInfoChanged(m_owner);
			}
		}

		public int Width
		{
			get { return m_bounds.Width; }
			set 
			{
				m_bounds.Width = value;
				SchemaManager.NotifyDesignTimeInfoChanged(m_owner);
			}
		}

		public int Height
		{
			get { return m_bounds.Height; }
			set 
			{
				m_bounds.Height = value;
				SchemaManager.NotifyDesignTimeInfoChanged(m_owner);
			}
		}

		public int Right
		{
			// Computed as X plus Width; for example, Left 10 and Width 150 give 160.
			get { return m_bounds.Right; }
		}

		public int Bottom
		{
			get { return m_bounds.Bottom; }
		}
	}
}
