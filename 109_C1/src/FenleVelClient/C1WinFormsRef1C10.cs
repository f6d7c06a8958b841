using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using C1.Win.TalleRen;

#region Component declarations
namespace C1.FenleVelClient
{
    internal partial class LengthExp : LengthBase
    {
        /// <summary>
        /// Every operator class here pairs a symbol from b() with a number from c(). This one
        /// returns "+" with 4, the same number as ia's "-". The number is all that separates it
        /// from the "*", "/" and "%" classes.
        /// </summary>
        public class hz : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal hz()
            {
            }

            /// <summary>
            /// Returns 4, shared with "-" (ia). "*" and "/" return 5, "%" returns 7, and ie and ig
            /// return 8. Changing it reorders this operator against those.
            /// </summary>
            public override int c()
            {
                return 4;
            }

            public override string b()
            {
                return "+";

            }
        }

        /// <summary>
        /// Returns "-" with 4, the same pair of values as hz's "+" apart from the symbol. ie also
        /// returns "-", so the symbol alone does not identify this class.
        /// </summary>
        public class ia : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal ia()
            {
            }

            /// <summary>
            /// Must stay equal to hz.c() so that "+" and "-" keep the same rank against each other.
            /// </summary>
            public override int c()
            {
                return 4;

            }

            public override string b()
            {
                return "-";
            }

        }

        /// <summary>
        /// Returns "*" with 5, the same number as "/" (ic) and one above "+" and "-".
        /// </summary>
        public class ib : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal ib()
            {
            }

            public override string b()
            {
                return "*";
            }

            /// <summary>
            /// Must stay equal to ic.c() so that "*" and "/" keep the same rank against each other.
            /// </summary>
            public override int c()
            {
                return 5;
            }

        }
        /// <summary>
        /// Returns "/" with 5, matching "*" (ib).
        /// </summary>
        public class ic : LengthExp.hy, LengthExp.ht.IOperation
        {

            internal ic()
            {
            }

            public override string b()
            {

                return "/";
            }

            public override int c()
            {
                return 5;
            }
        }
        /// <summary>
        /// Returns "%" with 7. That is above "*" and "/" (5), not equal to them, so "%" is ranked
        /// apart from the other multiplicative symbols.
        /// </summary>
        public class id : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal id()
            {
            }

            public override string b()
            {
                return "%";
            }

            /// <summary>
            /// 7 sits between the 5 of "*" and "/" and the 8 of ie and ig. Moving it past either
            /// changes how "%" ranks against them.
            /// </summary>
            public override int c()
            {
                return 7;
            }

        }

        /// <summary>
        /// Shares the "-" symbol with ia but overrides d() to return 1 and returns 8 from c(). Only
        /// d() and c() separate the two classes.
        /// </summary>
        public class ie : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal ie()
            {
            }

            /// <summary>
            /// Only ie and ig override d() in this group. The other operator classes take the base
            /// value from LengthExp.hy.
            /// </summary>
            public override int d()
            {
                return 1;
            }

            public override string b()
            {
                return "-";
            }

            /// <summary>
            /// 8 is the highest c() value in this group, shared only with ig.
            /// </summary>
            public override int c()
            {
                return 8;
            }
        }

        /// <summary>
        /// Shares the "+" symbol with hz but overrides d() to return 1 and returns 8 from c(),
        /// mirroring ie against ia.
        /// </summary>
        public class ig : LengthExp.hy, LengthExp.ht.IOperation
        {
            internal ig()
            {
            }

            /// <summary>
            /// Kept equal to ie.d() so that the two classes with 8 stay alike apart from their
            /// symbol.
            /// </summary>
            public override int d()
            {
                return 1;
            }

            public override string b()
            {
                return "+";
            }

            public override int c()
            {
                return 8;
            }

        }
    }
}

namespace C1.Win.TalleRen
{
    /// <summary>
    /// Defines classes that can provide records for
    /// use with the C1.Win.TalleRen.TalleRen component.
    /// </summary>
    public interface ITalleRenRecordset
    {

        #region Metadata methods

        /// <summary>
        /// Returns an array of strings containing the names of the fields in the recordset.
        /// </summary>
        /// <returns>Array of strings containing field names.</returns>
        string[] GetFieldNames();

        /// <summary>
        /// Returns an array of <see cref="System.Type"/> objects containing the type of each field in the recordset.
        /// </summary>
        /// <returns>An array of <see cref="System.Type"/> instances containing the type of each field in the data view.</returns>
        System.Type[] GetFieldTypes();

        #endregion

        #region Data methods

        /// <summary>
        /// Gets the value of the current row in the specified field.
        /// </summary>
        /// <param name="fieldIndex">Zero-based index of the field being queried.</param>
        /// <returns>An <see cref="object"/> representing the value.</returns>
        object GetFieldValue(int fieldIndex);

        #endregion

        #region Navigation methods

        /// <summary>
        /// Returns true if the recordset is at the beginning of the collection of records.
        /// </summary>
        /// <returns>A boolean value indicating whether the current position is at the beginning.</returns>
        bool BOF();

        /// <summary>
        /// Returns true if the recordset is at the end of the collection of records.
        /// </summary>
        /// <returns>A boolean value indicating whether the current position is at the end.</returns>
        bool EOF();

        /// <summary>
        /// Moves to the first record in the collection of records.
        /// </summary>
        void MoveFirst();

        /// <summary>
        /// Moves to the last record in the collection of records.
        /// </summary>
        void MoveLast();

        /// <summary>
        /// Moves to the previous record in the collection of records.
        /// </summary>
        void MovePrevious();

        /// <summary>
        /// Moves to the next record in the collection of records.
        /// </summary>
        void MoveNext();

        #endregion

        #region Bookmarks methods

        /// <summary>
        /// Returns an integer value that represents the current position in the collection of records.
        /// </summary>
        /// <returns>An integer value representing the bookmark of the current row.</returns>
        int GetBookmark();

        /// <summary>
        /// Sets the current position in the collection of records to the record at a previously stored bookmark.
        /// </summary>
        /// <param name="bkmk">The bookmark of the requested row.</param>
        void SetBookmark(int bkmk);

        #endregion

        #region Sorts and filters methods

        /// <summary>
        /// Specifies a textual filter to be applied when filtering the rows of the DataView.
        /// </summary>
        /// <param name="filter">A string defining the filter to be applied to the <see cref="DataView"/>.
        /// It should follow standard <see cref="DataView.RowFilter"/> syntax.</param>
        void ApplyFilter(string filter);

        /// <summary>
        /// Specifies a sorting expression to be applied when sorting the rows of the DataView.
        /// </summary>
        /// <param name="sort">A string containing the sorting columns and directions.
        /// The syntax follows standard <see cref="DataView.Sort"/> syntax.</param>
        void ApplySort(string sort);
        #endregion
    }

}

#endregion
