// Frame's layout and initialization members, which stand in no part (131's Frame files and 451's control call
// them): written from their callers. The data area is the client area below the caption and the group area; the
// splits share it (ViewList); BeginInit/EndInit hold the binding back while the designer's code sets properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		private bool m_initializing;
		private Color m_expandColor = Color.Black;
		private Color m_collapseColor = Color.Black;

		/// <summary>Whether BeginInit was called and EndInit not yet.</summary>
		internal bool Initializing
		{
			get { return m_initializing; }
		}

		public void BeginInit()
		{
			m_initializing = true;
		}

		/// <summary>Ends the initialization: the grid binds to its data source now.</summary>
		public void EndInit()
		{
			m_initializing = false;
			if (m_data != null)
			{
				SetDataSource(m_data, m_displayBindingMember, true);
				rebindData(m_holdFields);
			}
			m_initComplete = true;
		}

		internal bool IsRTL
		{
			get { return RightToLeft == RightToLeft.Yes; }
		}

		/// <summary>The grid's columns: one for each field of the data source (or each added).</summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public C1DataColumnCollection Columns
		{
			get { return m_gridColumns; }
		}

		/// <summary>The grid's caption, drawn above the splits.</summary>
		[DefaultValue("")]
		public string Caption
		{
			get { return _caption; }
			set
			{
				_caption = value ?? string.Empty;
				ComputeSize();
				Invalidate();
			}
		}

		/// <summary>The caption's height (its style's font height and 4 pixels, until set).</summary>
		internal int CaptionHeight
		{
			get { return _captionHeight < 0 ? Font.Height + 4 : _captionHeight; }
			set
			{
				_captionHeight = value;
				ComputeSize();
			}
		}

		/// <summary>The rows' height.</summary>
		internal int RowHeight
		{
			get { return _rowHeight; }
			set { setRowHeight(value); }
		}

		/// <summary>The colour of the expand glyphs of hierarchical rows.</summary>
		public Color ExpandColor
		{
			get { return m_expandColor; }
			set { m_expandColor = value; Invalidate(); }
		}

		/// <summary>The colour of the collapse glyphs of hierarchical rows.</summary>
		public Color CollapseColor
		{
			get { return m_collapseColor; }
			set { m_collapseColor = value; Invalidate(); }
		}

		/// <summary>The data area: the client area less the caption and the group area.</summary>
		internal void calcDataArea()
		{
			Rectangle r = ClientRectangle;
			int top = 0;
			if (!string.IsNullOrEmpty(_caption))
				top += CaptionHeight;
			if (m_groupVisible)
				top += _groupRect.Height;
			r.Y += top;
			r.Height = Math.Max(0, r.Height - top);
			m_dataRect = r;
		}

		/// <summary>The data area again, and the splits laid out over it.</summary>
		internal void ComputeSize()
		{
			if (m_views == null)
				return;
			calcDataArea();
			m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
			m_oldDataRect = m_dataRect;
		}

		internal void ComputeViewSize()
		{
			// split columns share the width by their split sizes (a loaded layout's splits have no rectangles yet)
			if (m_views != null && m_splits.ColCount > 1)
				m_views.AdjustViewWidths();
			else if (m_views != null)
				m_views.ComputeViewSize(m_dataRect);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ComputeSize();
			if (m_views != null)
				m_views.OnSizeChanged();
		}
	}
}
