using System.Web.UI.WebControls;

using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Represents a special column that is displayed between real columns and row groups in
	/// the <see cref="C1GridView"/> control. 
	/// </summary>
	public class C1RowHeaderField : C1BaseField
	{
		#region ** fields

		/// <summary>
		/// Records whether Visible was ever assigned. Until then the column reports itself hidden,
		/// whatever the base says.
		/// </summary>
		private bool _isVisibleSet;
		#endregion

		#region ** Properties

		/// <summary>
		/// Gets whether the row header column can be moved.
		/// This property has been overridden so it always return false.
		/// </summary>
		[Json(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowMove
		{
			// Always false. The setter discards assignments, so restored or copied values have no
			// effect.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets whether the row header column can be resized.
		/// This property has been overridden so it always return false.
		/// </summary>
		[Json(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowSizing
		{
			// Always false; assignments are ignored, as with AllowMove.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets the style properties of the footer area in a <see cref="C1GridView"/> control
		/// that contains a special column such as <see cref="C1RowHeaderField"/>.
		/// </summary>
		[Browsable(true)]
		[TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3")]
		public override TableItemStyle FooterStyle
		{
			get { return base.FooterStyle; }
		}

		/// <summary>
		/// Gets the style properties of the header area in a <see cref="C1GridView"/> control
		/// that contains a special column such as <see cref="C1RowHeaderField"/>.
		/// </summary>
		[Browsable(true)]
		[TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3")]
		public override TableItemStyle HeaderStyle
		{
			get { return base.HeaderStyle; }
		}

		/// <summary>
		/// Gets the style properties of the item(s) in a <see cref="C1GridView"/> control
		/// that contains a special column such as <see cref="C1RowHeaderField"/>.
		/// </summary>
		[Browsable(true)]
		[TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3")]
		public override TableItemStyle ItemStyle
		{
			get { return base.ItemStyle;  }
		}

		/// <summary>
		/// Gets or sets whether the C1RowHeaderField that is contained in a 
		/// C1GridView control is displayed in a browser.
		/// </summary>
		[DefaultValue(false)]
		[Json(true, true, false)] //Visible
		[NotifyParentProperty(true)]
		public override bool Visible
		{
			// The default is hidden. After any assignment, even one of false, the base value is
			// reported.
			get { return _isVisibleSet ? base.Visible : false; }
			set
			{
				_isVisibleSet = true;
				base.Visible = value;
			}
		}
		#endregion
		#region ** methods
		/// <summary>
		/// Creates a new instance of the <see cref="C1RowHeaderField "/> class.
		/// </summary>
		/// <returns>
		/// A <see cref="C1BaseField"/> that represents the new instance.
		/// </returns>
		protected override C1BaseField CreateColumn()
		{
			return new C1RowHeaderField();
		}

		/// <summary>
		/// Gets a Unit that represents the scroll width of this base.
		/// </summary>
		protected override Unit GetDefaultScrollWidth()
		{
			// The default scroll width for this narrow column is fixed at 20 pixels.
			return Unit.Pixel(20);
		}

		/// <summary>
		/// Initializes the specified <see cref="TableCell"/> object if the object
		/// hasn't got its own text.
		/// </summary>
		/// <param name="cell">
		/// A <see cref="TableCell"/> that represents the cell being 
		/// initialized.
		/// </param>
		/// <param name="columnIndex">
		/// The zero-based index of the column to which the cell belongs.
		/// </param>
		/// <param name="rowType">
		/// A <see cref="C1GridViewRowType"/> enumeration that represents the type of
		/// row.
		/// </param>
		/// <param name="rowState">
		/// A <see cref="C1GridViewRowState"/> enumeration that represents the state of
		/// row.
		/// </param>
		protected internal override void InitializeCell(TableCell cell, int columnIndex,
			C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			// display it as html space
			if (cell.Text.Length == 0)
			{
				// An empty cell gets a non-breaking space before base initialization, so it still
				// renders with content. Existing text is kept.
				cell.Text = "&nbsp;";
			}
			base.InitializeCell(cell, columnIndex, rowType, rowState);
		}

		/// <summary>
		/// Prepares the specified cell.
		/// </summary>
		protected internal override void PrepareCell(TableCell cell, int columnIndex,
			C1GridViewRow row, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			base.PrepareCell(cell, columnIndex, row, rowType, rowState);

			// Capacity 5 covers the most entries possible: the base class, three state classes and
			// one existing class.
			List<string> classes = new List<string>(5);

			classes.Add("C1RowHeader");

			if (rowType == C1GridViewRowType.DataRow)
			{
				// State classes apply to data rows only. For example, an alternate selected row
				// with CssClass "x" gets "C1RowHeader C1RowHeaderAlt C1RowHeaderSelect x".
				if ((rowState & C1GridViewRowState.Alternate) != 0)
					classes.Add("C1RowHeaderAlt");
				if ((rowState & C1GridViewRowState.Selected) != 0)
					classes.Add("C1RowHeaderSelect");
				if ((rowState & C1GridViewRowState.Edit) != 0)
					classes.Add("C1RowHeaderEdit");
			}

			// The cell's own class goes last, after the built-in ones, so its CSS rules win on
			// equal specificity.
			if (!string.IsNullOrEmpty(cell.CssClass))
				classes.Add(cell.CssClass);

				cell.CssClass = string.Join(" ", classes.ToArray());
		}
		#endregion
	}
}
