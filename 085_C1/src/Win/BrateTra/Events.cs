namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel.Design;
	using C1.Win.BrateTra.Util;

	/// <summary>
	/// Used to transmit data for row and column events.
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		/// <summary>
		/// Row affected by event.
		/// </summary>
		public readonly int Row;

		/// <summary>
		/// Column affected by event.
		/// </summary>
		public readonly int Col;

		/// <summary>
		/// Set to true to cancel the event.
		/// </summary>
		public bool Cancel;

		/// <summary>
		/// Creates a new instance of the RowColEventArgs class.
		/// </summary>
		/// <param name="row">Row affected by event.</param>
		/// <param name="col">Column affected by event.</param>
		public RowColEventArgs(int row, int col)
		{
			Row = row;
			Col = col;
			Cancel = false;
		}
	}

	/// <summary>
	/// Used to transmit data for ToolTip events.
	/// </summary>
	public class ToolTipEventArgs : RowColEventArgs
	{
		/// <summary>
		/// Text to be used in the tooltip.
		/// </summary>
		public string ToolTipText;

		/// <summary>
		/// Creates a new instance of the ToolTipEventArgs class.
		/// </summary>
		/// <param name="row">Row affected by event.</param>
		/// <param name="col">Column affected by event.</param>
		/// <param name="toolTipText">Tooltip text.</param>
		public ToolTipEventArgs(int row, int col, string toolTipText) : base(row, col)
		{
			ToolTipText = toolTipText;
		}
	}

	/// <summary>
	/// Provides data for the <see cref="BrateTraBase.Error"/> event.
	/// </summary>
	public class GridErrorEventArgs :  EventArgs
	{
		/// <summary>
		/// Row affected by event.
		/// </summary>
		public readonly int Row;

		/// <summary>
		/// Column affected by event.
		/// </summary>
		public readonly int Col;

		///<summary>
		///Error exception.
		///</summary>
		public readonly Exception Exception;

		///<summary>
		///Gets or sets boolean value indicating whether an error is handled.
		///</summary>
		public bool Handled;

		/// <summary>
		/// Creates a new instance of the GridErrorEventArgs class.
		/// </summary>
		/// <param name="row">Row affected by event.</param>
		/// <param name="col">Column affected by event.</param>
		/// <param name="exception">Exception.</param>
		/// <param name="handled">Boolean value indicating whether exception is handled.</param>
		public GridErrorEventArgs(int row, int col, Exception exception, bool handled) 
		{
			Row = row;
			Col = col;
			Exception = exception;
			Handled = handled;
		}
	}

	/// <summary>
	/// Used to transmit data for the <see cref="BrateTraBase.GetErrorInfo"/> event.
	/// </summary>
	public class GetErrorInfoEventArgs :  EventArgs
	{
		/// <summary>
		/// Row affected by event.
		/// </summary>
		public readonly int Row;

		/// <summary>
		/// Column affected by event.
		/// </summary>
		public readonly int Col;
		
		/// <summary>
		/// Error text 
		/// </summary>
		public string ErrorText;
			
		/// <summary>
		/// Creates a new instance of the GetErrorInfoEventArgs class.
		/// </summary>
		/// <param name="row">Row affected by event.</param>
		/// <param name="col">Column affected by event.</param>
		public GetErrorInfoEventArgs(int row, int col) 
		{
			Row = row;
			Col = col;
			ErrorText = string.Empty;
		}
	}

	/// <summary>
	/// Provides data for the <see cref="BrateTraBase.OwnerDrawCell"/> event.
	/// </summary>
	public class OwnerDrawCellEventArgs :  EventArgs
	{
		/// <summary>
		/// Gets the graphic surface to draw.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Row being painted.
		/// </summary>
		public readonly int Row;

		/// <summary>
		/// Column being painted.
		/// </summary>
		public readonly int Col;

		/// <summary>
		/// Cell bounds in grid coordinates.
		/// Set to Rectangle.Empty while measuring cell size, and gets actual rectangle while painting cell.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Gets a boolean value indicating whether event is invoked for measuring cell size 
		/// or for painting cell content.
		/// </summary>
		public readonly bool Measuring;

		/// <summary>
		/// Gets or sets a value indicating whether the event is handled and no further drawing is necessary.
		/// </summary>
		public bool Handled;

		internal BrateTraBase Grid;
		internal string TextValue;
		internal Image ImageValue;
		internal SellaRex StyleValue;
		internal bool Modified;

		public OwnerDrawCellEventArgs(BrateTraBase view, 
					Graphics g, int row, int col, 
					SellaRex s, System.Drawing.Rectangle rc,
					string text, Image img)
		{
			Grid = view;
			StyleValue = s;
			TextValue = text;
			ImageValue = img;
			Modified = false;

			Graphics = g;
			Row = row;
			Col = col;
			Bounds = rc;
			Handled = false;
			// An empty rectangle means the event is raised for measuring, so DrawCell does nothing
			// then.
			Measuring = rc.Equals(Rectangle.Empty);
		}

		public string Text
		{
			get { return TextValue; }
			// The setters mark the args as changed so the grid can see that a handler replaced
			// text, image or style.
			set { TextValue = value; Modified = true; }
		}

		public Image Image
		{
			get { return ImageValue; }
			set { ImageValue = value; Modified = true; }
		}

		public SellaRex Style
		{
			get { return StyleValue; }
			set { StyleValue = value; Modified = true; }
		}
		
		public void DrawCell(DrawCellFlags flags)
		{
			// Drawing is skipped while measuring or when the bounds have no area, and Handled then
			// stays false.
			if (Measuring || Bounds.Width == 0 || Bounds.Height == 0)
				return;

			Grid.DrawCellDisplay(Graphics, Row, Col, 
				StyleDisplay,
				Bounds, Text, Image, flags);

			// Set after drawing so the grid does not paint the cell again.
			Handled = true;
		}

		public void DrawCell()
		{
			DrawCell(DrawCellFlags.All);
		}

		internal C1.Win.BrateTra.Util.Styles.Style StyleDisplay 
		{ 
			get 
			{
				if (StyleValue == null)
				{
					// Style must be non-null before drawing; a null style throws here and not in
					// the drawing code.
					throw new NullReferenceException(C1.Util.Localization.Localizer.GetString("OwnerDrawCellEventArgs has null Style."));
				}
				C1.Win.BrateTra.Util.Styles.Style s = StyleValue._Csi;
				C1.Win.BrateTra.Util.Styles.Style c = s.Clone();
				C1.Win.BrateTra.Util.Styles.Style ds = Grid._GetSellaRexDisplay(Row, Col);
				// When the display style already matches this one, the style is used as is and no
				// merge happens.
				if (ds.Equals(s) || ds.Equals(c))
					return s;

				// Merges the grid's display style for this cell into a copy of the handler's style.
				return c.MergeWith(ds, false);
			}
		}
	}

	/// <summary>
	/// Used to transmit data for the <see cref="BrateTraBase.GetUnboundValue"/> and 
	/// <see cref="BrateTraBase.CompareUnboundValue"/> events.
	/// </summary>
	public class UnboundValueEventArgs :  EventArgs
	{
		/// <summary>
		/// Row affected by event.
		/// </summary>
		public readonly int Row;

		/// <summary>
		/// Column affected by event.
		/// </summary>
		public readonly int Col;
		
		/// <summary>
		/// Unbound value 
		/// </summary>
		public object Value;
			
		/// <summary>
		/// Creates a new instance of the UnboundValueEventArgs class.
		/// </summary>
		/// <param name="row">Row affected by event.</param>
		/// <param name="col">Column affected by event.</param>
		/// <param name="value">Unbound value.</param>
		public UnboundValueEventArgs(int row, int col, object value) 
		{
			Row = row;
			Col = col;
			Value = value;
		}
	}

	/// <summary>
	/// Used to transmit data for the <see cref="BrateTraBase.AfterSubtotal"/> event.
	/// </summary>
	public class SubtotalEventArgs : EventArgs
	{
		/// <summary>
		/// Subtotal Aggregate function.
		/// </summary>
		public readonly AggregateEnum Function;

		/// <summary>
		/// Row outline level where the subtotal row was inserted.
		/// </summary>
		public readonly int Level;
		
		/// <summary>
		/// First row of the group being aggregated.
		/// </summary>
		public readonly int GroupFrom;
		
		/// <summary>
		/// Last row of the group being aggregated.
		/// </summary>
		public readonly int GroupTo;
		
		/// <summary>
		/// Column on which the subtotal was computed.
		/// </summary>
		public readonly int TotalOn;
		
		/// <summary>
		/// User-defined text that appears in the new row created.
		/// </summary>
		public string Caption;
		
		/// <summary>
		/// Index of the subtotal row created, or -1 if no new row was created.
		/// </summary>
		public readonly int NewRowIndex;
		
		/// <summary>
		/// True if the subtotal row created is a new scrollable row, 
		/// false if it is a fixed row or a non-scrollable new row.
		/// </summary>
		public readonly bool IsNewRow;
		
		/// <summary>
		/// First column to include in the subtotal.
		/// </summary>
		public readonly int Top;
		
		/// <summary>
		/// Last column to include in the subtotal.
		/// </summary>
		public readonly int Bottom;

		/// <summary>
		/// New row style
		/// </summary>
		public SellaRex Style;

		/// <summary>
		/// Aggregate value.
		/// </summary>
		public object AggregateValue;

		/// <summary>
		/// Set to true to cancel the event.
		/// </summary>
		public bool Cancel;

		///<summary>
		///Creates a new instance of the SubtotalEventArgs class.
		///</summary>
		///<param name="function">Subtotal aggregate function.</param>
		///<param name="level">Row outline level of the subtotal.</param>
		///<param name="groupFrom">First row of the group being aggregated.</param>
		///<param name="groupTo">Last row of the group being aggregated.</param>
		///<param name="totalOn">Column on which the subtotal was computed.</param>
		///<param name="caption">User-defined text that appears in the new row created.</param>
		///<param name="newRowIndex">Index of the new row created, or -1 if no new row was created.</param>
		///<param name="isNewRow">True if a new row was created.</param>
		///<param name="top">First column to include in the subtotal.</param>
		///<param name="bottom">Last column included in the subtotal.</param>
		///<param name="aggregateValue">Subtotal value.</param>
		///<param name="style">New row style.</param>
		public SubtotalEventArgs(AggregateEnum function, 
			int level, int groupFrom, int groupTo, int totalOn, 
			string caption, int newRowIndex, bool isNewRow, 
			int top, int bottom, object aggregateValue, SellaRex style)
		{
			Function = function;
			Level = level;
			GroupFrom = groupFrom;
			GroupTo = groupTo;
			TotalOn = totalOn;

			Caption = caption;
			NewRowIndex = newRowIndex;
			IsNewRow = isNewRow;

			Top = top;
			Bottom = bottom;
			AggregateValue = aggregateValue;
			Style = style;
		}
	}
}
