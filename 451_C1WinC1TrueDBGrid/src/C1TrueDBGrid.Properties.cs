using System;
using System.ComponentModel; 
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.Drawing.Design;
using System.Drawing.Text; 
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using Microsoft.Win32;

using C1.Win.C1Themes.Shared;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Util.Xml.Serialization;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Localization;

namespace C1.Win.C1TrueDBGrid 
{
	/// <summary>
	/// The C1TrueDBGrid control displays rich,
	/// customizable data in a variety of visual formats.
	/// </summary>
	/// <seealso cref="EditorStyle"/>
	/// <seealso cref="EvenRowStyle"/>
	/// <seealso cref="FilterBarStyle"/>
	/// <seealso cref="FilterWatermarkStyle"/>
	/// <seealso cref="FooterStyle"/>
	/// <seealso cref="GroupStyle"/>
	/// <seealso cref="HeadingStyle"/>
	/// <seealso cref="HighLightRowStyle"/>
	/// <seealso cref="InactiveStyle"/>
	/// <seealso cref="OddRowStyle"/>
	/// <seealso cref="RecordSelectorStyle"/>
	/// <seealso cref="SelectedStyle"/>
	/// <seealso cref="Style"/>
	public partial class C1TrueDBGrid : Frame, IC1ThemeControl
	{
		#region Properties

        /// <summary>
		/// Represents a child grid control when setting up master-detail layouts.
		/// </summary>
		[
		DefaultValue((string)null),
		C1Description("C1TrueDBGrid.ChildGrid", "Sets the child grid control when using master/detail"),
		]
		public C1TrueDBGrid ChildGrid
		{
			get { return m_childGrid; }
			set
			{
				m_childGrid = value;
				if( value != null )
				{
                    // The child is hidden only at run time, so it stays visible on the design
                    // surface.
                    if (!DesignMode)
					{
						value.Visible= false ;
					}
					// The grid reacts through OnChildLostFocus when the child grid loses focus.
					m_childGrid.Leave += new EventHandler(OnChildLostFocus);

					Invalidate();
                    // The child is kept out of tab navigation.
                    m_childGrid.TabStop = false;
				}
			}
		} // End of ChildGrid

		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.RowSelectorStyle", "Controls the row selector style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style RowSelectorStyle
		{
			get { return m_styleRowSelector;  }
			set { m_styleRowSelector = value; }
		}

		/// <summary>
		/// Controls the column selector style for the grid.
		/// </summary>
		/// <seealso cref="RecordSelectorStyle"/>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.ColumnSelectorStyle", "Controls the column selector style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style ColumnSelectorStyle
		{
			get { return m_styleColumnSelector;  }
			set { m_styleColumnSelector = value; }
		}

		/// <summary>
		/// Controls the caption style for the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.CaptionStyle", "Controls the caption style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style CaptionStyle
		{
			get { return m_styleCaption;  }
			set { m_styleCaption = value; }
		}
 
		/// <summary>
		/// Controls the editor style for the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.EditorStyle", "Controls the editor style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style EditorStyle
		{
			get { return m_styleEditor;  }
			set { m_styleEditor = value; }
		}

		/// <summary>
		/// The style of the even numbered rows.
		/// Valid only when the <see cref='C1TrueDBGrid.AlternatingRows'/> property is set to true.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.EvenRowStyle", "Controls the row style for even numbered rows"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style EvenRowStyle
		{
			get { return m_styleEvenRow;  }
			set { m_styleEvenRow = value; }
		}

		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.FilterBarStyle", "Controls the style of the columns in the filter bar"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style FilterBarStyle
		{
			get { return m_styleFilterBar; }
			set { m_styleFilterBar = value;  }
		}

		/// <summary>
		/// Controls the style of the columns in the filter bar when the FilterWatermark is rendered.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.FilterWatermarkStyle", "Controls the style of the columns in the filter bar when the FilterWatermark is rendered."),		
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style FilterWatermarkStyle
		{
			get { return m_styleFilterWatermark; }
			set { m_styleFilterWatermark = value;  }
		}

		/// <summary>
		/// The style of the footer row.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.FooterStyle", "Controls the footer style for all columns in the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style FooterStyle
		{
			get { return m_styleFooter;	}
			set	{ m_styleFooter = value; }
		}

		/// <summary>
		/// Controls the style for the grouping area of the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.GroupStyle", "Controls the style for the grouping area of the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style GroupStyle
		{
			get { return m_styleGroup;  }
			set { m_styleGroup = value; }
		}

		/// <summary>
		/// Controls the heading style for the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.HeadingStyle", "Controls the heading style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style HeadingStyle
		{
			get { return m_styleHeading;  }
			set { m_styleHeading = value; }
		}

		/// <summary>
		/// Controls the appearance of the grids hot column headers.
		/// </summary>
		/// <seealso cref="HeadingStyle"/>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.HeadingHotStyle", "Controls the appearance of the grids hot column headers."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style HeadingHotStyle
		{
			get { return m_styleHeadingHot;  }
			set { m_styleHeadingHot = value; }
		}

		/// <summary>
		/// Controls appearance of current row/cell in the grid when MarqueeStyle
		/// set to Highlight Row/Cell.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.HighLightRowStyle", "Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style HighLightRowStyle
		{
			get { return m_styleHighLightRow ;  }
			set { m_styleHighLightRow = value; }
		}

		/// <summary>
		/// Controls the inactive heading style for the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.InactiveStyle", "Controls the inactive heading style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style InactiveStyle
		{
			get { return m_styleInactive;  }
			set { m_styleInactive = value; }
		}

		/// <summary>
		/// The style of the odd numbered rows.
		/// Valid only when the <see cref='C1TrueDBGrid.AlternatingRows'/> property is set to true.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.OddRowStyle", "Controls the row style for odd numbered rows"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style OddRowStyle
		{
			get { return m_styleOddRow;  }
			set { m_styleOddRow = value; }
		}

		/// <summary>
		/// Controls the record selector style for the grid.
		/// </summary>
		/// <seealso cref="ColumnSelectorStyle"/>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.RecordSelectorStyle", "Controls the record selector style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style RecordSelectorStyle
		{
			get { return m_styleRecordSelector;  }
			set { m_styleRecordSelector = value; }
		}

		/// <summary>
		/// Controls the selected row style for the grid.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.SelectedStyle", "Controls the selected row style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style SelectedStyle
		{
			get { return m_styleSelected;  }
			set { m_styleSelected = value; }
		}

		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.Style", "Controls the normal style for the grid"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style Style
		{
			get { return m_styleNormal;  }
			set { m_styleNormal = value; }
		}

		/// <summary>
		/// Contains a collection of grid style objects.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("C1TrueDBGrid.Styles", "Contains a collection of grid style objects"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public GridStyleCollection Styles
		{
			// Read-only: the collection can be changed but not replaced.
			get { return m_namedStyles;  }
		}

		/// <summary>
		/// Controls whether the EvenRow/OddRow styles are applied for the grid.
		/// </summary>
		/// <seealso cref="EvenRowStyle"/>
		/// <seealso cref="OddRowStyle"/>
		[
		C1Category("Appearance"),
		DefaultValue(false),
		C1Description("C1TrueDBGrid.AlternatingRows", "Controls whether the EvenRow/OddRow styles are applied for the grid"),
		Layout(),
		Localizable(true)
		]
		public bool AlternatingRows
		{
			get { return m_alternatingRows; }
			set
			{
				m_alternatingRows = value;
				// The flag is pushed into the views as well, and the grid is repainted so the
				// even/odd styles show at once.
				m_views.SetAlternatingRow(value);
				this.Invalidate();
			}
		}

		/// <summary>
		/// Controls interactive row resizing.
		/// </summary>
		[
		DefaultValue(RowSizingEnum.AllRows),
		C1Category("Behavior"),
		C1Description("C1TrueDBGrid.AllowRowSizing", "Controls interactive row resizing"),
		Layout()
		]
		public RowSizingEnum AllowRowSizing
		{
			// The getter reads the current view, while the setter writes every split. The value
			// read back is the current split's own setting.
			get { return m_views.CurrentView.m_allowRowSizing; }
			set
			{
				foreach (Split split in m_splits)
				{
					split.AllowRowSizing = value;
				}
			}
		}

		/// <summary>
		/// Controls interactive creation of Horizontal Splits.
		/// </summary>
		/// <seealso cref="AllowVerticalSplit"/>
		[
		DefaultValue(false),
		C1Category("Display"),
		C1Description("C1TrueDBGrid.AllowHorizontalSplit", "Controls interactive creation of Horizontal Splits"),
		Layout(),
		Localizable(true)
		]
		public bool AllowHorizontalSplit
		{
			get { return m_allowHorzSplit; }
			set
			{
				m_allowHorzSplit = value;
				// The setting is kept on the grid and also passed to the views, which handle
				// interactive splitting.
				m_views.AllowHorzSplit = value;
			}
		}

		/// <summary>
		/// Controls interactive creation of Vertical Splits.
		/// </summary>
		/// <seealso cref="AllowHorizontalSplit"/>
		[
		DefaultValue(false),
		C1Category("Display"),
		C1Description("C1TrueDBGrid.AllowVerticalSplit", "Controls interactive creation of Vertical Splits"),
		Layout(),
		Localizable(true)
		]
		public bool AllowVerticalSplit
		{
			get { return m_allowVertSplit; }
			set
			{
				m_allowVertSplit = value;
				m_views.AllowVertSplit = value;
			}
		}

		[
		C1Description("C1TrueDBGrid.Splits", "Contains a collection of grid split objects"),
		C1Category("Display"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public SplitCollection Splits
		{
			get { return m_splits; }
		}

		/// <summary>
		/// Width of the Column in Form or Inverted DataView
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(0),
		C1Description("C1TrueDBGrid.ViewColumnWidth", "Width of the Column in Form or Inverted DataView"),
		Layout(),
		Localizable(true)
		]
		public int ViewColumnWidth
		{
			get { return m_viewColumnWidth; }
			set
			{
				m_viewColumnWidth = value;
				// Outside Form and Inverted views the width is only stored; no relayout happens.
				if (m_dataView == DataViewEnum.Form || m_dataView == DataViewEnum.Inverted)
				{
					// Row width is reset before the size recalculation so it uses the new column
					// width.
					m_views.resetRowWidth();
					m_views.OnSizeChanged();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Width of the Column caption in Form or Inverted DataView
		/// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(0),
		C1Description("C1TrueDBGrid.ViewCaptionWidth", "Width of the Column caption in Form or Inverted DataView"),
		Layout(),
		Localizable(true)
		]
		public int ViewCaptionWidth
		{
			get { return m_viewCaptionWidth; }
			set
			{
				m_viewCaptionWidth = value;
				if (m_dataView == DataViewEnum.Form || m_dataView == DataViewEnum.Inverted)
				{
					// Caption width does not affect row width, so only the size recalculation is
					// needed.
					m_views.OnSizeChanged();
					this.Invalidate();
				}
			}
		} 

		#endregion Properties 

        /// <summary>
        /// Rows cannot be added while the GroupBy view has grouped columns. The check runs before
        /// the base call, so nothing is added when it throws.
        /// </summary>
        private void checkGrouping()
        {
            if (this.DataView == DataViewEnum.GroupBy
              && this._groupedColumns.Count > 0)
            {
              throw new InvalidOperationException(Strings.NotAllowedAddRowsWhenColumnsGrouped);
            }
        }

        public override int AddRow(string data)
        {
          this.checkGrouping();
          return base.AddRow(data);
        }

        public override int AddRow(string data, char separator)
        {
          this.checkGrouping();
          return base.AddRow(data, separator);
        }

        public override int AddRows(int count)
        {
          this.checkGrouping();
          return base.AddRows(count);
        }

		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource
		/// </summary>
		[ 
		C1Description("C1TrueDBGrid.SuspendBinding", "Temporary suspension of data binding notifications from the datasource")]
		public void SuspendBinding()
		{
			// With no currency manager this does nothing, and notifications are not ignored
			// either.
			if(m_currencyManager != null)
			{
				// The ignore flag is set before suspending, so notifications raised by the
				// suspension itself are ignored.
				m_ignoreNotifications = true;
			    m_currencyManager.SuspendBinding();
			}
		}

		/// <summary>
		/// Resumes data binding notification from the datasource
		/// </summary>
		[ C1Description("C1TrueDBGrid.ResumeBinding", "Resumes data binding notification from the datasource")]
		public void ResumeBinding()
		{
			// Exceptions from resuming or resetting are swallowed.
			try 
			{
				if(m_currencyManager != null)
				{
					// The binding cache is cleared after resuming and before Reset, so the reset
					// reads fresh data.
					m_currencyManager.ResumeBinding();
					this.ClearBindingListCache();
					this.Reset(true);
				}
			}
			catch{}
			finally
			{
				// The flag is cleared in every case, including when there is no currency manager.
				m_ignoreNotifications = false;
			}
		}

        /// <summary>
        /// Adds a cell condition to the grid.
        /// </summary>
        /// <param name="condition">The cell condition to add</param>
        /// <param name="style">The style to use for rendering</param>
        /// <seealso cref="ClearSellaRex(SellaRexFlag)"/>
        /// <seealso cref="AddRegexSellaRex(SellaRexFlag, Style, String)"/>
        [C1Description("C1TrueDBGrid.AddSellaRex", "Adds a cell condition to the grid")]
        public void AddSellaRex(SellaRexFlag condition, Style style)
        {
            // Cell conditions are stored on the normal style, so they apply to the whole grid.
            // Invalidate repaints with the new condition.
            this.m_styleNormal.addStatusCondition(condition, style);
            this.Invalidate();
        }

        /// <summary>
        /// Adds a regular expression cell condition to the grid.
        /// </summary>
        /// <param name="condition">The cell condition to add.  When the condition is indicated, the cell will use the specified style.</param>
        /// <param name="style">The style to use for formatting the cell.</param>
        /// <param name="regex">A .NET Framework regular expression indicating which cells this condition applies to.</param>
        /// <seealso cref="ClearRegexSellaRex(SellaRexFlag)"/>
        [C1Description("C1TrueDBGrid.AddRegexSellaRex", "Adds a regular expression cell condition to the grid")]
        public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
        {
			this.m_styleNormal.addRegexCondition(condition, regex, style);
            this.Invalidate();
        }

		/// <summary>
		/// Returns the row index of the DataSource for a display row
		/// </summary>
		/// <seealso cref="RowContaining"/>
		[ C1Description("C1TrueDBGrid.RowBookmark", "Returns the row index of the DataSource for a display row")]
		public int RowBookmark(int row) 
		{
			// In GroupBy view, display rows include group header rows. These map to -1, as does an
			// index outside the row list. In every other view the display row is returned
			// unchanged as the data row.
			if (this.DataView == DataViewEnum.GroupBy)
			{
				try
				{
					ViewRow viewRow = m_views.CurrentView.m_rows[row];
					return (viewRow is GroupRow) ? -1 : viewRow.ordinal;
				}
				catch
				{
					return -1;
				}
			}
			return row;
		}

		/// <summary>
		/// Removes a cell condition from the grid
		/// </summary>
		/// <param name="condition">The cell condition to remove</param>
		/// <seealso cref="ClearRegexSellaRex(SellaRexFlag)"/>
		/// <seealso cref="AddSellaRex(SellaRexFlag, Style)"/>
		[ C1Description("C1TrueDBGrid.ClearSellaRex", "Removes a cell condition from the grid")]
		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition(condition);
			this.Invalidate();
		}

		/// <summary>
		/// Removes a regular expression cell condition from the grid
		/// </summary>
		/// <param name="condition">The cell condition to remove.</param>
		/// <seealso cref="ClearSellaRex(SellaRexFlag)"/>
		[ C1Description("C1TrueDBGrid.ClearRegexSellaRex", "Removes a regular expression cell condition from the grid")]
		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearRegexCondition(condition, "");
			this.Invalidate();
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="ClearRegexSellaRex2"]/docs/*'/>
		[ C1Description("C1TrueDBGrid.ClearRegexSellaRex", "Removes a regular expression cell condition from the grid")]
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			m_styleNormal.clearRegexCondition(condition, regex);
			this.Invalidate();
		}

		/// <summary>
		/// Clears the current column/field layout.
		/// </summary>
		[ C1Description("C1TrueDBGrid.ClearFields", "Clears the current column/field layout")]
		public void ClearFields()
		{
			clearFields();
		}

		/// <summary>
		/// Identifies the index of the DisplayColumn under an X coordinate.
		/// </summary>
		[ C1Description("C1TrueDBGrid.ColContaining", "Identifies the index of the DisplayColumn under an X coordinate")]
		public int ColContaining(int x)
		{
			int y = 0;
			// The probe Y is the top of the area below the group-by area and the caption. For
			// example, a 30-pixel group area and a 20-pixel caption give y = 50.
			if (this.GroupByAreaVisible) y += this.GroupByRectangle.Height;
			if (!string.IsNullOrEmpty(this.Caption)) y += this.CaptionHeight;
			Point p;
			// In Inverted and Form views the axes are swapped, so the given x is used as the
			// vertical coordinate.
			if (m_dataView == DataViewEnum.Inverted || m_dataView == DataViewEnum.Form)
			{
				p = new Point(y, x);
			}
			else
			{
				p = new Point(x, y);
			}
			int col = -1;
			int splitindex;
			splitindex = this.SplitContaining(p.X, p.Y);
			// Returns -1 when no split contains the probe point.
			if (splitindex >= 0)
			{
				m_splits[splitindex].ColumnAt(p, out col);
				return col;
			}
			return col;
		}

		/// <summary>
		/// Identifies the index of the DisplayColumn under a point.
		/// </summary>
		[ C1Description("C1TrueDBGrid.ColContaining2", "Identifies the index of the DisplayColumn under a point")]
		public int ColContaining(Point p)
		{
			// Unlike ColContaining(int), the point is used as given, with no axis swap or caption
			// offset.
			int col = -1;
			int splitindex;
			splitindex = this.SplitContaining(p.X, p.Y);
			if (splitindex >= 0)
			{
				m_splits[splitindex].ColumnAt(p, out col);
				return col;
			}
			return col;
		}

		/// <summary>
		/// Identifies the ordinal position of the visible row under a Y coordinate
		/// </summary>
		[ C1Description("C1TrueDBGrid.RowContaining", "Identifies the ordinal position of the visible row under a Y coordinate")]
		public int RowContaining(int y)
		{
			int row = -1;
			Point p;
			// In Inverted and Form views rows run horizontally, so y is used as the X coordinate.
			if (m_dataView == DataViewEnum.Inverted || m_dataView == DataViewEnum.Form)
			{
				p = new Point(y, 0);
			}
			else
			{
				p = new Point(0, y);
			}
			// The first split that reports a row wins; later splits are not asked.
			foreach ( BaseGrid.View view in m_splits )
			{
				if (view.RowAt(p, out row))
					break;
			}
		
			return row;
		}
        
		/// <summary>
		/// Returns the Y position of a row's top border.
		/// </summary>
		[ C1Description("C1TrueDBGrid.RowTop", "Returns the Y position of a row's top border")]
		public int RowTop(int row)
		{
			return m_views.CurrentView.GetRowTop(row);
		}

		/// <summary>
		/// Scrolls the grid data area by the specified number of rows and columns.
		/// </summary>
		[ C1Description("C1TrueDBGrid.ScrollGrid", "Scrolls the grid data area by the specified number of rows and columns")]
		public void ScrollGrid(int cols, int rows)
		{
			scrollControl(cols, rows);
		}
	
		/// <summary>
		/// Any earlier row and column selection is dropped, so only the new block stays selected.
		/// </summary>
		public void Select(int row, int col, int rowCount, int colCount, bool show)
		{
			SelectedCols.Clear();
			SelectedRows.Clear();
			SetActiveCell(0, 0);

			SetActiveCell(row, col);
			this.m_views.CurrentView.CellSelection(row, col, rowCount, colCount);

			// ScrollGrid scrolls by a count, not to a position. Select(10, 2, ...) with show set
			// scrolls 10 rows and 2 columns from the current scroll position.
			if (show)
				this.ScrollGrid(col, row);
		}

		/// <summary>
		/// Holds the current column/field layout.
		/// </summary>
		/// <remarks>This method is depricated, please use SetDataBinding() or Rebind(bool) instead.</remarks>
		[ C1Description("C1TrueDBGrid.HoldFields", "Holds the current column/field layout")]
		[Obsolete("Please use SetDataBinding() or Rebind(bool) instead."),
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HoldFields()
		{
            m_holdFields = true;
		}

		/// <summary>
		/// Returns the type of grid element under the specified Point.
		/// </summary>
		/// <param name="p">
		/// A Point structure that contains the coordinates of 
		/// a position to test.
		/// </param>
		/// <returns>
		/// The type of grid element under the position specified.
		/// </returns>
		[ C1Description("C1TrueDBGrid.PointAt", "Returns the type of grid element under the specified Point")]
		public PointAtEnum PointAt(Point p)
		{
			return PointAt(p.X, p.Y);
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="PointAt2"]/docs/*'/>
		/// <param name="x">The x coordinate of the point to test.</param>
		/// <param name="y">The y coordinate of the point to test.</param>
		[ C1Description("C1TrueDBGrid.PointAt2", "Returns the type of grid element under the specified (X,Y) coordinate")]
		public PointAtEnum PointAt(int x, int y)
		{
			Rectangle r;
			int splitindex;
			Point p = new Point(x, y);
			if (ClientRectangle.Contains(p))
			{
				// The caption band at the top of the client area is tested first, and only when a
				// caption is set.
				if (_caption.Length > 0)
				{
					r = ClientRectangle;
					r.Height = _captionHeight;
					if (r.Contains(p))
						return PointAtEnum.AtCaption;
				}
				// Splits take precedence over the group-by area.
				splitindex = SplitContaining(x, y);
				if (splitindex >= 0)
				{
					return m_splits[splitindex].PointAt(x, y);
				}
				else if (ptInGroup(p))
				{
					if (_pointInGroupColHeader(p) > -1) return PointAtEnum.AtGroupHeader;
					else return PointAtEnum.AtGroupArea;
				}
			}
			// This test also runs for points outside the client rectangle.
			if (m_resizeType == ResizeType.Horizontal || m_resizeType == ResizeType.Vertical
				|| _canHSize(p.X, p.Y) || _canVSize(p.X, p.Y))
				// The mouse may be over the grid frame area if we are resizing, so return
				// a split size box
				return PointAtEnum.AtSplitSizeBox;
			return PointAtEnum.NotInGrid;
		}

		/// <summary>
		/// Reinitializes grid with data from its data source
		/// </summary>
		[ C1Description("C1TrueDBGrid.Rebind", "Reinitializes grid with data from its data source")]
		public void Rebind(bool holdFields)
		{
			rebindData(holdFields);
			// The row/column change flag is reset after rebinding, so the next move raises the
			// event again.
			RowColChangeRaised = false;
		}

		[Obsolete("Use Rebind(boolean holdFields)")]
		[ C1Description("C1TrueDBGrid.Rebind", "Reinitializes grid with data from its data source")]
		public void Rebind()
		{
			rebindData();
			RowColChangeRaised = false;
		}

		/// <summary>
		/// Identifies the index of the grid split under an (X,Y) coordinate.
		/// </summary>
		[ C1Description("C1TrueDBGrid.SplitContaining", "Identifies the index of the grid split under an (X,Y) coordinate")]
		public int SplitContaining(int x, int y)
		{
			// Splits are tested in collection order, and the first that contains the point wins.
			// Returns -1 when none does.
			for (int i = 0; i < m_splits.Count; i++)
			{
				if (m_splits[i].ClientRect.Contains(x, y))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Updates any changes on the current row to the data source.
		/// </summary>
		/// <remarks>
		/// This method is useful after editing data in the grid but
		/// before saving changes to a dataset or database, for example.
		/// </remarks>
		[ C1Description("C1TrueDBGrid.UpdateData", "Updates any changes on the current row to the data source")]
		public virtual void UpdateData()
		{
			// The flag brackets the update so that errors in updating the current row are thrown
			// to the caller.
			m_throwException = true;
			try
			{
				updateCurrentRow(true);
			}
			finally
			{
				m_throwException = false;
			}
		}

		/// <summary>
		/// Moves to the row specified by the given row and offset.
		/// </summary>
		/// <param name="offset">The amount to move to the next
		/// bookmark.</param>
		[ C1Description("C1TrueDBGrid.MoveRelative", "Moves to the row specified by the given row and offset")]
		public virtual void MoveRelative(int offset)
		{
			// Relative to the currency manager's current position; this overload needs a bound
			// currency manager. Example: position 4 with offset -2 moves to row 2.
			int row = m_currencyManager.Position + offset;
			SetCurrentRow(row);
		}

		[C1Description("C1TrueDBGrid.MoveRelative", "Moves to the row specified by the given row and offset")]
		public virtual void MoveRelative(int offset, int row)
		{
			// Relative to the given row, not the current position. Example: row 10 with offset 3
			// moves to row 13.
			row += offset;
			SetCurrentRow(row);
		}

		/// <summary>
		/// Moves to the last row of the data source.
		/// </summary>
		[ C1Description("C1TrueDBGrid.MoveLast", "Moves to the last row of the data source")]
		public virtual void MoveLast()
		{
			if(m_currencyManager != null)
			{
				// With an empty list this assigns -1.
				m_currencyManager.Position = m_currencyManager.Count - 1;
			}
		}

		/// <summary>
		/// Moves to the first row of the data source.
		/// </summary>
		[ C1Description("C1TrueDBGrid.MoveFirst", "Moves to the first row of the data source")]
		public virtual void MoveFirst()
		{
			if(m_currencyManager != null)
			{
				m_currencyManager.Position = 0;
			}
		}

		/// <summary>
		/// Moves to the next row of the data source.
		/// </summary>
		[ C1Description("C1TrueDBGrid.MoveNext", "Moves to the next row of the data source")]
		public virtual void MoveNext()
		{
			if(m_currencyManager != null)
			{
				// CurrencyManager keeps the position within the list, so stepping past either end
				// stays on the end row.
				m_currencyManager.Position = m_currencyManager.Position + 1;
			}
		}

		/// <summary>
		/// Moves to the previous row of the data source.
		/// </summary>
		[ C1Description("C1TrueDBGrid.MovePrevious", "Moves to the previous row of the data source")]
		public virtual void MovePrevious()
		{
			if( m_currencyManager != null)
			{
				m_currencyManager.Position = m_currencyManager.Position - 1;
			}
		}

		/// <summary>
		/// Deletes the current row and moves to the next row of the data source.
		/// </summary>
		[ C1Description("C1TrueDBGrid.Delete", "Deletes the current row and moves to the next row of the data source")]
		public virtual void Delete()
		{
			// The flag brackets the removal so that errors raised during it are thrown to the
			// caller.
			m_throwException = true;
			if(m_currencyManager != null)
			{
				// Removes the row at the current position; with no currency manager nothing is
				// deleted.
				m_currencyManager.RemoveAt( m_currencyManager.Position );
			}
			m_throwException = false;
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="LoadLayout"]/docs/*'/>
		/// <seealso cref="LoadLayout(Stream)"/>
		/// <param name="filename">The filename containing the layout settings.</param>
		[ C1Description("C1TrueDBGrid.LoadLayout", "Loads a saved layout from the given file")]
		public void LoadLayout(string filename)
		{
			// An empty file name throws before any file is opened.
			if (filename.Length <= 0)
				throw new Exception(Strings.InvalidFileName);
			// FileMode.Open requires the file to exist.
			FileStream stream = new FileStream(filename, FileMode.Open);
			LoadLayout((Stream)stream);
			stream.Close();
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="LoadLayout2"]/docs/*'/>
		/// <seealso cref="LoadLayout(String)"/>
		/// <param name="stream">The stream containing the layout settings.</param>
		[ C1Description("C1TrueDBGrid.LoadLayout2", "Loads a saved layout from the given stream")]
		public void LoadLayout(Stream stream)
		{
			this.m_loadingLayout = true;
			// Automatic attaching is held off while the layout is read; Attach is called once
			// after deserialization, and the flag is raised again afterwards.
			_shouldAttach = false;
            // These values are reset before reading, so a layout that omits them ends up with
            // these values rather than the grid's current ones.
            this.m_propImages.Clear();
            this.m_columnFooters = false;
			this.m_columnHeaders = true;

            Serializer serializer = new Serializer();
            XmlTextReader reader = new XmlTextReader(stream);
            
            // With no resolver, external DTDs and entities referenced by the layout file are not
            // fetched.
            reader.XmlResolver = null;
            // Whitespace nodes are dropped, so the indented output of SaveLayout reads back as
            // element nodes only.
            reader.WhitespaceHandling = WhitespaceHandling.None;
            // Skips the XML declaration and leading comments so the serializer starts on the root
            // element.
            reader.MoveToContent();

            serializer.Deserialize(reader, this, typeof(C1TrueDBGrid), null);
            
            this.m_loadingLayout = false;

            // re-attach to corresponding datasource
            Attach();

            this._shouldAttach = true;

            // Sort directions are captured by DataField before AttachSchema and re-applied after
            // it. Each column whose DataField matches gets the saved direction back and a SortData
            // call. For example, a column bound to "Name" loaded as Descending is sorted
            // Descending again. When two columns share a DataField, the first captured entry is
            // used.
            List<Tuple<string, SortDirEnum>> props = this.Columns.Cast<C1DataColumn>().Where(x => x.SortDirection != SortDirEnum.None).Select(x => Tuple.Create(x.DataField, x.SortDirection)).ToList();
            AttachSchema(0, null, null);
            for (int i = 0; i < Columns.Count; i++)
            {
                Tuple<string, SortDirEnum> p = props.FirstOrDefault(x => x.Item1 == Columns[i].DataField);
                if (p != null)
                {
                    Columns[i].SortDirection = p.Item2;
                    this.SortData(Columns[i]);
                }
            }
            // Order matters here: grid columns are attached and the grid reset before the saved
            // data rectangle is restored and the view size computed. Regrouping comes last, so it
            // works on the final layout.
            AttachGridCols();
            Reset();
            m_oldDataRect = m_serializedRect;            
            ComputeViewSize();
            // Regrouping runs only in GroupBy view and only when at least one column is grouped.
            if (m_dataView == DataViewEnum.GroupBy && _groupedColumns.Count > 0) regroup();
			
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="SaveLayout"]/docs/*'/>
		/// <seealso cref="SaveLayout(String)"/>
		/// <seealso cref="SaveLayout(Stream)"/>
		/// <param name="filename">The filename containing the layout settings.</param>
		[ C1Description("C1TrueDBGrid.SaveLayout", "Saves the grids layout to the given file")]
		public void SaveLayout(string filename)
		{
			SaveLayout(filename, false);
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="SaveLayout2"]/docs/*'/>
		/// <seealso cref="SaveLayout(string)"/>
		/// <seealso cref="SaveLayout(Stream, bool)"/>
		/// <param name="stream">The stream containing the layout settings.</param>
		[ C1Description("C1TrueDBGrid.SaveLayout2", "Saves the grids layout to the given stream")]
		public void SaveLayout( Stream stream )
		{
			SaveLayout(stream, false);
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="SaveLayout3"]/docs/*'/>
		/// <seealso cref="SaveLayout(string, bool)"/>
		/// <seealso cref="SaveLayout(Stream, bool)"/>
		/// <param name="filename">The filename containing the layout settings.</param>
		/// <param name="withDefaultValues">If true, also save the (default or user specified) values that equal the structure's
		/// initial values, so that when the user loads the layout, the correct original default is indicated.</param>
		[ C1Description("C1TrueDBGrid.SaveLayout", "Saves the grids layout to the given file")]
		public void SaveLayout( string filename, bool withDefaultValues )
		{
			// An empty file name throws before any file is created or truncated.
			if( filename.Length <= 0 )
				throw new Exception( Strings.InvalidFileName );
			// FileMode.Create overwrites an existing file of the same name.
			FileStream stream = new FileStream(filename, FileMode.Create);
			SaveLayout( stream, withDefaultValues );
			stream.Close();
		}

		/// <include file='Doc/C1TrueDBGridDoc.xml' path='C1TrueDBGridDoc/Methods/Method[@name="SaveLayout4"]/docs/*'/>
		/// <seealso cref="SaveLayout(Stream)"/>
		/// <seealso cref="SaveLayout(string,bool)"/>
		/// <param name="stream">The stream containing the layout settings.</param>
		/// <param name="withDefaultValues">If true, also save the (default or user specified) values that equal the structure's
		/// initial values, so that when the user loads the layout, the correct original default is indicated.</param>
		[ C1Description("C1TrueDBGrid.SaveLayout2", "Saves the grids layout to the given stream")]
		public void SaveLayout( Stream stream, bool withDefaultValues )
		{
			m_savingLayout = true;
			Serializer serializer = new Serializer();
			serializer.Formatting = System.Xml.Formatting.Indented;
			// With false, values equal to their defaults are left out of the file. Loading such a
			// file relies on the resets done at the start of LoadLayout(Stream).
			serializer.SerializeDefaultValues = withDefaultValues;
			XmlTextWriter writer = null;
			
			// Images are collected before serializing so they are written into the layout.
			saveImages();

			serializer.Serialize(stream, this, null, null, out writer, new C1.Win.C1TrueDBGrid.Design.LayoutAttribute());
            // The writer is flushed but the stream is not closed; the caller owns the stream.
            // SaveLayout(string, bool) closes its own FileStream.
            writer.Flush();
			this.m_savingLayout = false;
        }        	
    }
}
