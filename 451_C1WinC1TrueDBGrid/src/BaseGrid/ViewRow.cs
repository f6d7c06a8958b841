using System;
using System.Drawing;

using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Localization;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// Represents a row in the grid view (not the grid display).
	/// </summary>
	public class ViewRow
	{
		internal ViewRowList m_owner;

		#region Fields
		private object m_tag = null;
		private bool m_selected = false;
		private bool m_visible = true;
		/// <summary>
		/// Width and Height read -1 until assigned.
		/// </summary>
		internal Size m_size = new Size(-1, -1);
		private Point m_location = new Point(0,0);
		private int m_ordinal = -1;
		#endregion

		#region Constructor & Clone
		internal ViewRow()
		{
		}

		/// <summary>
		/// The copy gets no owner and no location, so its setters raise no change notifications
		/// until it is attached to a list.
		/// </summary>
		internal ViewRow(ViewRow other)
		{
			this.m_tag = other.m_tag;
			this.m_visible = other.m_visible;
			this.m_selected = other.m_selected;
			this.m_size = other.m_size;
			this.m_ordinal = other.m_ordinal;
		}

		internal virtual ViewRow Clone()
		{
			return new ViewRow(this);
		}
		#endregion

		#region Properties
		internal object Tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value;
			}
		}

		/// <summary>
		/// Sets visibility without notifying the owning list.
		/// </summary>
		internal bool internalVisible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
			}
		}
		/// <summary>
		/// Specifies whether the row is visible in the grid.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				if(m_visible != value)
				{
					m_visible = value;
					if(m_owner != null)
						m_owner.OnVisibilityChanged(this);
				}
			}
		}

		/// <summary>
		/// Specifies the type of row.
		/// </summary>
		[C1Description("ViewRow.RowType","Type of row that this object represents")]
		virtual public RowTypeEnum RowType
		{
			get
			{
				return RowTypeEnum.DataRow;
			}
		}
		
		internal bool Selected
		{
			get
			{
				return m_selected;
			}
			set
			{
				m_selected = value;
			}
		}

		/// <summary>
		/// Specifies the height of the row.
		/// </summary>
		public int Height
		{
			get
			{
				return m_size.Height;
			}
			set
			{
				if(m_size.Height != value)
				{
					m_size.Height = value;
					if(m_owner != null)
						m_owner.RowSizeChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the width of the row.
		/// </summary>
		public int Width
		{
			get
			{
				return m_size.Width;
			}
			set
			{
				if(m_size.Width != value)
				{
					m_size.Width = value;
					if(m_owner != null)
						m_owner.RowSizeChanged();
				}
			}
		}

		/// <summary>
		/// Returns the index of the data row that this view row represents.
		/// </summary>
		public int DataRowIndex
		{
			get
			{
				// Rows under a GroupByView or with no owning view report their stored ordinal;
				// otherwise the row's position in the list is mapped to a data index. The owning
				// list must be set, since it is read without a null check.
				if(m_owner.Owner != null && !(m_owner.Owner is GroupByView))
				{
					int viewInd = m_owner.IndexOf(this);
					return m_owner.Owner.GetDataRowIndex(viewInd);
				}
				else
					return ordinal;
			}
		}

		internal int Left
		{
			get
			{
				return m_location.X;
			}
			set
			{
				m_location.X = value;
			}
		}

		internal int Top
		{
			get
			{
				return m_location.Y;
			}
			set
			{
				m_location.Y = value;
			}
		}

		internal int ordinal
		{
			get
			{
				return m_ordinal;
			}
			set
			{
				m_ordinal = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Automatically fits the height of this row based on the cell contents.
		/// </summary>
		public void AutoSize()
		{
			if(m_owner != null)
				m_owner.AutoSize(this);
		}
		#endregion

		#region RowError
		/// <summary>
		/// Specifies the error text of the data row that this view row represents.
		/// Returns an empty string when the data item reports no error.
		/// </summary>
		public string RowError
		{
			get
			{
				if(m_owner.Owner != null)
				{
					// Items that do not implement IDataErrorInfo, or report a null error, give an
					// empty string.
					System.ComponentModel.IDataErrorInfo obj = m_owner.Owner.m_owner.m_currencyManager.List[DataRowIndex] 
						as System.ComponentModel.IDataErrorInfo;
					if(obj != null && obj.Error != null)
					{
						return obj.Error;
					}
				}
			
				return string.Empty;
			}
			set
			{
				if (m_owner.Owner != null)
				{
					System.Data.DataTable dataTable = m_owner.Owner.m_owner.DataSource as System.Data.DataTable;
					// Setting the error only takes effect when the data source is a DataTable; any
					// other source ignores the value. The text is written only when it differs
					// from the current one.
					if(dataTable != null)
					{
						System.Data.DataRow row = ((System.Data.DataRowView)m_owner.Owner.m_owner.m_currencyManager.List[DataRowIndex]).Row;
						if(value != row.RowError)
							row.RowError = value;
					}
				}
			}
		}
		#endregion
	}
}
