// The grid's members that its design assembly (C1.Win.C1TrueDBGrid.4.Design: the designer, its glyph and action lists,
// the collection editors, the code DOM serializer) and its Excel export call, standing in no part: written from
// those callers. The grid names its designer and serializer there by name, as the drop-down does.
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	[Designer("C1.Win.C1TrueDBGrid.TDBGridDesigner, C1.Win.C1TrueDBGrid.4.Design")]
	[DesignerSerializer("C1.Win.C1TrueDBGrid.Design.C1TrueDBGridCodeDomSerializer, C1.Win.C1TrueDBGrid.4.Design",
		"System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public partial class C1TrueDBGrid
	{
		private bool m_filterBar;

		/// <summary>The split that has the focus (the current view).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Split FocusedSplit
		{
			get { return m_views.CurrentView as Split; }
		}

		/// <summary>The current column of the focused split (-1: none).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Col
		{
			get { return m_views.CurrentView == null ? -1 : m_views.CurrentView.m_currentColumn; }
			set { m_views.CurrentView.SetCurrentColumn(value, true); }
		}

		/// <summary>Whether the filter bar takes clicks (the band below the column headers).</summary>
		[DefaultValue(false)]
		public bool FilterBar
		{
			get { return m_filterBar; }
			set { m_filterBar = value; Invalidate(); }
		}

		/// <summary>The column header under a point of a split (-1: none).</summary>
		internal int HitTestColumn(Split split, Point p)
		{
			return split == null ? -1 : split.PointInColHeader(p);
		}

		/// <summary>A column's header rectangle in a split.</summary>
		internal Rectangle GetColumnRect(Split split, int col)
		{
			return split == null || col < 0 ? Rectangle.Empty : split.GetColumnHeadingRect(col);
		}

		/// <summary>The header rectangle of the column under a point, or empty.</summary>
		internal Rectangle GetHoverBounds(Point p)
		{
			int i = SplitContaining(p.X, p.Y);
			if (i < 0)
				return Rectangle.Empty;
			Split split = m_splits[i];
			return GetColumnRect(split, HitTestColumn(split, p));
		}

		/// <summary>The grouping area, or empty when it is hidden.</summary>
		internal Rectangle GetGroupByHoverBounds()
		{
			return GroupByAreaVisible ? GroupByRectangle : Rectangle.Empty;
		}
	}

	public partial class C1DisplayColumn
	{
		/// <summary>The view (split) the column belongs to (the designers' name for it).</summary>
		internal View m_owner
		{
			get { return m_view; }
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>Set while a designer's code is read back (the columns are not derived from the data then).</summary>
		internal static bool m_deserializing;
		/// <summary>Set while the designer writes the grid's code.</summary>
		internal bool m_serializing;

		/// <summary>Whether cells may be edited.</summary>
		[DefaultValue(true)]
		public bool AllowUpdate { get; set; } = true;

		/// <summary>Whether rows may be added (an import of a sheet needs it).</summary>
		[DefaultValue(false)]
		public bool AllowAddNew { get; set; }

		/// <summary>Whether rows may be deleted (an import of a sheet needs it).</summary>
		[DefaultValue(false)]
		public bool AllowDelete { get; set; }

		/// <summary>
		/// Before the designer writes the grid's code: the images the styles show are put in the grid's Images,
		/// which is written with it and which the styles' image indexes refer to.
		/// </summary>
		internal void saveImages()
		{
			if (m_namedStyles != null)
				foreach (Style s in m_namedStyles)
					saveImages(s);
			if (m_splits != null)
				foreach (Split split in m_splits)
					foreach (C1DisplayColumn dc in split.DisplayColumns)
					{
						saveImages(dc.Style);
						saveImages(dc.HeadingStyle);
						saveImages(dc.FooterStyle);
					}
		}

		private void saveImages(Style s)
		{
			if (s == null)
				return;
			foreach (Image img in new Image[] { s.BackgroundImage, s.ForegroundImage })
				if (img != null && m_propImages.IndexOf(img) < 0)
					m_propImages.Add(img);
		}
	}
}
