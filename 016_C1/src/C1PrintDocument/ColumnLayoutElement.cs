/*
 * Represents one column of a page body. It works out how many columns fit across the body and what
 * width and spacing its own column gets, using the document's column definitions where present.
 * Columns beyond the definitions share the leftover width equally. AutoWidth and AutoHeight always
 * read true, so CalcContentAutoSizeMm sizes the element from GetColumnWidth and the parent body's
 * height. Changing ColumnIndex invalidates the cached auto size, so the next layout recomputes it.
 */
using System;

namespace C1.C1PrintDocument
{
	internal class ColumnLayoutElement : DocumentElement
	{
		public ColumnLayoutElement( BodyElement body )
			: base( body.Document ) {
			IDocumentElementInternal_SetParent( body );
		}
		/// <summary>
		/// -1 means unset; GetColumnIndex clamps it to 0, so an unset element sizes itself as the
		/// first column.
		/// </summary>
		private int columnIndex = -1;

		public int ColumnIndex {
			get {
				return columnIndex;
			}
			set {
				if( columnIndex != value ) {
					columnIndex = value;
					InvalidateAutoSize();
				}
			}
		}

		public BodyElement Body {
			get {
				return (BodyElement)IDocumentElement_GetParent();
			}
		}


		public override bool AutoWidth {
			get {
				return true;
			}
			set {
				base.AutoWidth = value;
			}
		}


		public override bool AutoHeight {
			get {
				return true;
			}
			set {
				base.AutoHeight = value;
			}
		}

		/// <summary>
		/// Adds width plus spacing for each defined column and, past the definitions, only the last
		/// definition's spacing per extra column, stopping at the column whose running total
		/// exceeds the body. Body 100mm with two definitions of 40+5 and ColumnCount 3 gives totals
		/// of 45 and 90, then 95 for the extra column, which still fits, so the result is 3; with a
		/// body of 80mm the total reaches 90 at index 1 and the result is 1.
		/// </summary>
		public int CountFittingColumns() {

			if( this.Document.PageColumns.Count == 0 )
				return this.Document.ColumnCount;

			double bodyWidth = this.Document.GetBodySizeMm().Width;

			double totalColumnsWidth = 0;


			int i = 0;
			for( ; i < this.Document.ColumnCount; i++ ) {
				if( i >= this.Document.PageColumns.Count ) {
					double spacing = 0;
					for( ; i < this.Document.ColumnCount; i++ ) {
						spacing += this.Document.PageColumns[this.Document.PageColumns.Count - 1].SpacingUnit[UnitTypeEnum.Mm];
						if( totalColumnsWidth + spacing > bodyWidth )
							break;
					}
					break;
				}
				totalColumnsWidth += this.Document.PageColumns[i].SpacingUnit[UnitTypeEnum.Mm] + this.Document.PageColumns[i].WidthUnit[UnitTypeEnum.Mm];
				if( totalColumnsWidth > bodyWidth )
					break;
			}
			// The result is never below 1, even when the first column alone is wider than the
			// body.
			if( i <= 0 )
				return 1;
			else
				return i;

		}
		/// <summary>
		/// Picks the definition by this element's own column index, and uses col only for the range
		/// check against the fitting count. For columns beyond the definitions, the width is the
		/// body width minus all definitions and the extra columns' spacing, split evenly: body 100,
		/// one definition 30+5, three columns gives (100 - 35 - 5) / 2 = 30mm.
		/// </summary>
		public Unit GetColumnWidth( int col ) {
			int colcount = CountFittingColumns();
			Unit u = new Unit();
			int isc = GetColumnIndex();

			if( col >= colcount ) {
				throw new System.ArgumentException();
			}

			this.Body.GG( u );

			double bodyWidth = this.Document.GetBodySizeMm().Width;

			if( isc < this.Document.PageColumns.Count ) {
				u.Type = this.Document.PageColumns[isc].WidthUnit.Type;
				u.Value = this.Document.PageColumns[isc].WidthUnit.Value;
				// A single column whose width plus spacing overflows is shrunk to fit: width 120
				// and spacing 10 in a 100mm body become 90mm.
				if( this.Document.ColumnCount == 1 && ( this.Document.PageColumns[isc].SpacingUnit[UnitTypeEnum.Mm] + this.Document.PageColumns[isc].WidthUnit[UnitTypeEnum.Mm] ) > bodyWidth )
					u[UnitTypeEnum.Mm] = bodyWidth - this.Document.PageColumns[isc].SpacingUnit[UnitTypeEnum.Mm];
			}
			else {

				double totalWidth = 0;
				foreach( PageColumnDef def in this.Document.PageColumns ) {
					totalWidth += def.SpacingUnit[UnitTypeEnum.Mm] + def.WidthUnit[UnitTypeEnum.Mm];
				}

				double columnsSpacing = 0;
				for( int i = this.Document.PageColumns.Count; i < colcount; i++ ) {
					columnsSpacing += this.GetColumnSpacing( i )[UnitTypeEnum.Mm];
				}

				u.Type = this.Document.DefaultUnit;
				u[UnitTypeEnum.Mm] = ( bodyWidth - totalWidth - columnsSpacing ) / ( colcount - this.Document.PageColumns.Count );
			}
			return u;
		}

		/// <summary>
		/// The last fitting column gets zero spacing. Other columns take spacing from their own
		/// definition, else from the last definition, else from the document's ColumnSpacingUnit.
		/// </summary>
		public Unit GetColumnSpacing( int col ) {
			int isc = GetColumnIndex();
			Unit u = new Unit();

			this.Body.GG( u );

			int colCount = CountFittingColumns();

			if( col != ( colCount - 1 ) ) {
				if( isc < this.Document.PageColumns.Count ) {
					u.Type = this.Document.PageColumns[isc].SpacingUnit.Type;
					u.Value = this.Document.PageColumns[isc].SpacingUnit.Value;
				}
				else if( this.Document.PageColumns.Count > 0 ) {
					u.Type = this.Document.PageColumns[this.Document.PageColumns.Count - 1].SpacingUnit.Type;
					u.Value = this.Document.PageColumns[this.Document.PageColumns.Count - 1].SpacingUnit.Value;
				}
				else {
					u.Type = this.Document.ColumnSpacingUnit.Type;
					u.Value = this.Document.ColumnSpacingUnit.Value;
				}
			}
			else {
				u.Type = this.Document.DefaultUnit;
				u.Value = 0.0; // no spacing after last colunn
			}
			return u;
		}

		protected override void CalcContentAutoSizeMm( out double widthMm, out double heightMm, object customCookie ) {
			// Default value:
			widthMm = heightMm = 0;

			// Check attributes:
			if( AutoWidth == true ) {
				// Width:
				widthMm = this.GetColumnWidth( this.GetColumnIndex() )[UnitTypeEnum.Mm];
			}
			// Height always follows the parent body's full height.
			if( AutoHeight == true ) {
				// Height:
				heightMm = this.Body.HeightUnit[UnitTypeEnum.Mm];
			}
		}
		protected int GetColumnIndex() {
			return Math.Max( 0, this.ColumnIndex );
		}
	}
}
