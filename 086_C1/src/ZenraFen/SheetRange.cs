/*
 * Keeps the workbook's external sheet table as SheetRange values in wb.ExternalSheets and hands
 * out their positions as short indices, reusing an equal entry before appending a new one.
 */
namespace C1.ZenraFen
{
    /// <summary>
    /// Entry of the workbook's external sheet table: a sheet reference with a start and end index.
    /// </summary>
    internal struct SheetRange
    {
        #region Fields
        public short Sheet;

        public short Start;

        public short End;
        #endregion
        
        #region Constructors
        public SheetRange(int sheet, int start, int end)
        {
            Sheet = (short)sheet;
            Start = (short)start;
            End = (short)end;
        }
        #endregion

        #region Static methods
        public static short FindOrAddSingle(Workbook wb, int nIndex)
        {
            return FindOrAdd(wb, 0, nIndex, nIndex);
        }
        public static short FindOrAddRange(Workbook wb, int nStart, int nEnd)
        {
            return FindOrAdd(wb, 0, nStart, nEnd);
        }

        /// <summary>
        /// Searches linearly for an entry equal in all three fields and appends only when none
        /// exists, so earlier indices never shift. Example: on an empty table FindOrAddSingle(wb,
        /// 3) adds (0,3,3) and returns 0, and a second identical call returns 0 again.
        /// </summary>
        public static short FindOrAdd(Workbook wb, int nSheet, int nStart, int nEnd)
        {
            int i;
            for (i = 0; i < wb.ExternalSheets.Count; i++)
            {
                SheetRange bs = wb.ExternalSheets[i];
                if (bs.Sheet == nSheet && bs.Start == nStart && bs.End == nEnd)
                    return (short)i;
            }

            // add a new entry:
            int nRes = wb.ExternalSheets.Count;
            wb.ExternalSheets.Add(new SheetRange(nSheet, nStart, nEnd));

            return (short)nRes;
        }
        /// <summary>
        /// For a null workbook or an out-of-range index, returns a made-up entry with sheet 0 and
        /// start and end both set to nIndex, without adding it to the table.
        /// </summary>
        public static SheetRange GetAt(Workbook wb, int nIndex)
        {
            if (wb == null || nIndex < 0 || nIndex >= wb.ExternalSheets.Count)
                return new SheetRange(0, (short)nIndex, (short)nIndex);
            return wb.ExternalSheets[nIndex];
        }
        #endregion
    }
}
