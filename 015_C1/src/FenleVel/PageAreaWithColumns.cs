using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	/// <summary>
	/// Base class for all areas that support sub columns.
	/// </summary>
	public abstract class PageAreaWithColumns : ChildPageArea
	{
		[XmlElement("Columns")]
		[C1CollectionSerialization(false, true)]
		private PageColumn[] m_Columns;

		/// <summary>
		/// Determines the bounds of the page area to be splitted in columns.
		/// </summary>
		protected abstract void ResolveBounds();

		/// <summary>
		/// Returns the definition of the columns.
		/// </summary>
		protected internal abstract PageColumnDefCollection ColumnsDef {get;}

		internal PageAreaWithColumns() {}
		/// <summary>
		/// Initializes sub columns of the area according to the area width and the column definitions provided.
		/// </summary>
		public PageAreaWithColumns(PageArea parent) : base(parent)
		{
			PageColumnDefCollection cols = ColumnsDef;
			if (cols == null || cols.Count == 0)
			{
				m_Columns = new C1.FenleVel.PageColumn[1];
			}
			else
			{
				m_Columns = new C1.FenleVel.PageColumn[cols.Count];
			}

			for (int i = 0; i < m_Columns.Length; i++)
			{
				m_Columns[i] = new PageColumn(this);
			}
		}

		#region overrides

		/// <summary>
		/// Resolves bounds of each column.
		/// </summary>
		protected override void InternalResolve()
		{ 
			ResolveBounds();

			PageColumnDefCollection cols = ColumnsDef;
			if (cols == null ||  cols.Count == 0)
			{
				m_Columns[0].InternalSetBounds(m_Bounds);
				return;
			}
		
			double[] widths = new double[m_Columns.Length];
			double[] spacings  = new double[m_Columns.Length];
			double spacingsSum = 0;
			int autoWidthCount = 0;
			for (int i = 0; i < m_Columns.Length; i++)
			{
				PageColumn column = m_Columns[i];
				PageColumnDef def = cols[i];

				// SPACING ++
				LengthAbs spacing = def.Spacing.AsUnit as LengthAbs;
				if (spacing == null)
				{
					spacing = PageColumnDef.DefSpacing;
					Document.AddWarning(GenerateErrorEnum.ResolvingDimension, column, string.Format(Strings.PageArea.Errors.ColumnSpacingNotAbs, def.Spacing, PageColumnDef.DefSpacing));
				}
				spacings[i] = Document.GetLengthAbsValue(spacing, Document.Style);

				if (i < m_Columns.Length -1)
				{
					spacingsSum += spacings[i];
				}

				// WIDTH ++
				LengthBase width = def.Width.AsUnit;

				if (width.IsAbs)
				{
					widths[i] = Document.ToRU((width as LengthAbs).Value, (width as LengthAbs).Units, Document.CreationDpi);
					spacingsSum += widths[i];
				}
				else 
				{
					if (!width.IsAuto)
					{
						Document.AddWarning(GenerateErrorEnum.ResolvingDimension, column, string.Format(Strings.PageArea.Errors.ColumnWidth, width));
						// and recover: Auto;
					}
					autoWidthCount ++;
				}
			}
			
			// now position and size columns
			if (Document.FC.G(spacingsSum, m_Bounds.Width))
			{
				// total width of spacing and fixed width columns is greater than
				// the width of container: just splitt all columns into equal parts
				// ------------------------------------------------------------

				double perWidth = m_Bounds.Width/m_Columns.Length;

				double curLeft = m_Bounds.Left;
				foreach (PageColumn column in m_Columns)
				{
					column.InternalSetBounds(new C1.FenleVel.RectangleD(
						curLeft, m_Bounds.Top, perWidth, m_Bounds.Height));
                
					curLeft += column.Bounds.Width;
				}
			}
			else
			{
				// total width is ok. there are undefined number of columns with
				// auto width: split the rest of width they.
				// -----------------------------------------------------
				double unknownWidth = (m_Bounds.Width - spacingsSum)/autoWidthCount;

				double curLeft = m_Bounds.Left;
				for (int i = 0; i < m_Columns.Length; i++)
				{
					PageColumn column = m_Columns[i];
					PageColumnDef def = cols[i];
					
					column.InternalSetBounds(new RectangleD(curLeft, m_Bounds.Top, 
						def.Width.AsUnit.IsAbs ? widths[i] : unknownWidth, m_Bounds.Height));
                
					curLeft += column.Bounds.Width + spacings[i];
				}
			}
		}

		/// <summary>
		/// Finds index of given child column.
		/// </summary>
		/// <returns>-1 if column does not belong to this area. Zero-based index if it belongs.</returns>
		public int IndexOfColumn(PageColumn column)
		{
			for (int i = 0; i < m_Columns.Length; i++)
			{
				if (m_Columns[i] == column)
					return i;
			}

			return -1;
		}
		
		/// <summary>
		/// Returns total number of columns.
		/// </summary>
		public override int ColumnCount
		{
			get
			{
				return m_Columns.Length;
			}
		}

		/// <summary>
		/// Returns child column at given index.
		/// </summary>
		public override PageColumn this[int index]
		{
			get
			{
				return m_Columns[index];
			}
		}
		#endregion overrides
	}
}
