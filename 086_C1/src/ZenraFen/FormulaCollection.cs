/*
 * Holds the CellFormula objects of a workbook and shifts their references when the workbook's
 * layout changes. CollectExternalRefs replaces the contents with the formulas of every sheet
 * except one. The other methods walk the whole collection and pass each change to every formula's
 * ordinary and array tokens. For row and column insertion they also move shared-formula ranges and
 * offsets. Every formula they touch is flagged Dirty and has its raw bytes cleared, so the stored
 * bytes no longer stand for the edited tokens.
 */
using System;
using C1.ZenraFen.Tokens;
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
  class FormulaCollection : Collection<CellFormula>
  {
     /// <summary>
     /// Set once by the constructor; CollectExternalRefs and MarkDirty read the sheets through it.
     /// </summary>
     internal Workbook Book;
     internal FormulaCollection(Workbook book)
      {
        Book = book;
      }

     public Workbook Workbook
      {
        get { return Book; }
      }

      internal void CollectExternalRefs(Worksheet worksheet)
      {
        // Clearing first means repeated calls rebuild the list instead of adding duplicates.
        Clear();

        int wsindex;
        for (wsindex = 0; wsindex < Book.Sheets().Count(); wsindex++)
        {
          Worksheet sheet;
          sheet = Book.Sheets().Get(wsindex);
          // This is a reference comparison: only that exact sheet object is skipped, and a null
          // argument skips none.
          if(sheet == worksheet)
            continue;

          Row2 row;

          for (int rowIndex = 0; rowIndex < sheet.Rows().Count(); rowIndex++)
          {
            row = sheet.Rows().Get(rowIndex);
            // Missing rows and rows with no cells are skipped, as are empty cells and cells
            // without a formula.
            if (row == null)
              continue;

            int cellCount = row.cells != null ? row.cells.Count : 0;
            if (cellCount == 0)
              continue;

            for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
            {
              Cell2 cell = row.cells[cellIndex];
              if (cell == null || cell.FormulaObject == null)
                continue;

              Add(cell.FormulaObject);
            }
          }
        }
      }

    // Called when worksheet index is changed
    internal void MarkDirty(Worksheet worksheet, int index)
      {
        int sheet = (Book.Sheets().IndexOf(worksheet));
        if (sheet >= Book.Sheets().Count())
            return;

        // Unlike the insert methods, there is no owner filter here: every formula in the
        // collection is updated.
        for (int i = 0; i < Count; i++)
        {
          foreach (FormulaToken formula in this[i].GetTokenArray())
          {
            formula.MarkDirty(worksheet, index);
          }

          foreach (FormulaToken formula in this[i].GetArrayTokens())
          {
            formula.MarkDirty(worksheet, index);
          }

          // Dirty is OR-ed in, so other flags survive, and the raw bytes are cleared because the
          // token edits made them stale.
          this[i].SetFlags(this[i].GetFlags() | FormulaFlags.Dirty);
          this[i].SetRawBytes(null); 
        }
      }

      internal void InsertRows(Worksheet worksheet, int index, int value)
      {
        // An index at or past the sheet's current row count changes nothing.
        if (index >= worksheet.Rows().Count())
          return;
        for (int i = 0; i < Count; i++)
        {
          // Formulas owned by another sheet are skipped, while those with no owner are still
          // processed.
          if (this[i].GetOwnerWorksheet() != null && worksheet != this[i].GetOwnerWorksheet())
            continue;

          foreach (FormulaToken formula in this[i].GetTokenArray())
          {
            formula.InsertRows(worksheet, index, value);
          }

          foreach (FormulaToken formula in this[i].GetArrayTokens())
          {
            formula.InsertRows(worksheet, index, value);
          }
          
        
          if (this[i].IsSharedFormula())
          {
            if (this[i].IsMultiCellReference())
            {
              // Each range address at or after the insertion row moves down by value; with index 5
              // and value 2, row 7 becomes 9 and row 4 stays.
              foreach (CellAddress dimension in this[i].GetRange().Addresses())
              {
                if (index <= dimension.Row())
                  dimension.Row(dimension.Row() + value);  
              }
            }
            // The offset row follows the same rule, shifting only when index <= row.
            if (index <= this[i].GetOffsetRow())
              this[i].SetOffsetRow(this[i].GetOffsetRow() + value);
            
          }

          this[i].SetFlags(this[i].GetFlags() | FormulaFlags.Dirty);
          this[i].SetRawBytes(null); 
        }
      }


    internal void InsertColumns(Worksheet worksheet, int index, int col)
    {
      // Follows the same steps as InsertRows for columns, with col as the shift; index 3 and col 1
      // move column 3 to 4 and leave column 2.
      if (index >= worksheet.Columns().Count())
        return;

      for (int i = 0; i < Count; i++)
      {
        if (this[i].GetOwnerWorksheet() != null && worksheet != this[i].GetOwnerWorksheet())
          continue;

        foreach (FormulaToken formula in this[i].GetTokenArray())
        {
          formula.InsertColumns(worksheet, index, col);
        }

        foreach (FormulaToken formula in this[i].GetArrayTokens())
        {
          formula.InsertColumns(worksheet, index, col);
        }


        if (this[i].IsSharedFormula())
        {
          if (this[i].IsMultiCellReference())
          {
            foreach (CellAddress dimension in this[i].GetRange().Addresses())
            {
              if (index <= dimension.Column())
                   dimension.Column(dimension.Column() + col);
            }
          }
          if (index <= this[i].GetOffsetColumn())
            this[i].SetOffsetColumn(this[i].GetOffsetColumn() + col);
        }

        this[i].SetFlags(this[i].GetFlags() | FormulaFlags.Dirty);
        this[i].SetRawBytes(null); 
      }
    }
  }

}
