// OutputRange's page count (src/FenleVel/Export.cs is the class's other half), written from 015's HtmlExporter, which
// writes at most that many pages (Math.Min of the document's and the range's).
using System;

namespace C1.FenleVel
{
    public partial class OutputRange
    {
        /// <summary>How many pages the range names: the range's span, the list's length; int.MaxValue for all
        /// pages (the document's count bounds it).</summary>
        public int PageCount
        {
            get
            {
                switch (Type)
                {
                    case OutputRangeTypeEnum.PageRange:
                        return ToPage - FromPage + 1;
                    case OutputRangeTypeEnum.PageList:
                        return PageNumbers.Length;
                    default:
                        return int.MaxValue;
                }
            }
        }
    }
}
