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
        /// Every operator class here pairs a symbol from Symbol() with a number from Priority(). This one
        /// returns "+" with 4, the same number as OpSubtract's "-". The number is all that separates it
        /// from the "*", "/" and "%" classes.
        /// </summary>
        public class OpAdd : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpAdd()
            {
            }

            /// <summary>
            /// Returns 4, shared with "-" (OpSubtract). "*" and "/" return 5, "%" returns 7, and OpUnaryMinus and OpUnaryPlus
            /// return 8. Changing it reorders this operator against those.
            /// </summary>
            public override int Priority()
            {
                return 4;
            }

            public override string Symbol()
            {
                return "+";

            }
        }

        /// <summary>
        /// Returns "-" with 4, the same pair of values as OpAdd's "+" apart from the symbol. OpUnaryMinus also
        /// returns "-", so the symbol alone does not identify this class.
        /// </summary>
        public class OpSubtract : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpSubtract()
            {
            }

            /// <summary>
            /// Must stay equal to OpAdd.Priority() so that "+" and "-" keep the same rank against each other.
            /// </summary>
            public override int Priority()
            {
                return 4;

            }

            public override string Symbol()
            {
                return "-";
            }

        }

        /// <summary>
        /// Returns "*" with 5, the same number as "/" (OpDivide) and one above "+" and "-".
        /// </summary>
        public class OpMultiply : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpMultiply()
            {
            }

            public override string Symbol()
            {
                return "*";
            }

            /// <summary>
            /// Must stay equal to OpDivide.Priority() so that "*" and "/" keep the same rank against each other.
            /// </summary>
            public override int Priority()
            {
                return 5;
            }

        }
        /// <summary>
        /// Returns "/" with 5, matching "*" (OpMultiply).
        /// </summary>
        public class OpDivide : LengthExp.Operator, LengthExp.Operations.IOperation
        {

            internal OpDivide()
            {
            }

            public override string Symbol()
            {

                return "/";
            }

            public override int Priority()
            {
                return 5;
            }
        }
        /// <summary>
        /// Returns "%" with 7. That is above "*" and "/" (5), not equal to them, so "%" is ranked
        /// apart from the other multiplicative symbols.
        /// </summary>
        public class OpPercent : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpPercent()
            {
            }

            public override string Symbol()
            {
                return "%";
            }

            /// <summary>
            /// 7 sits between the 5 of "*" and "/" and the 8 of OpUnaryMinus and OpUnaryPlus. Moving it past either
            /// changes how "%" ranks against them.
            /// </summary>
            public override int Priority()
            {
                return 7;
            }

        }

        /// <summary>
        /// Shares the "-" symbol with OpSubtract but overrides Arity() to return 1 and returns 8 from Priority(). Only
        /// Arity() and Priority() separate the two classes.
        /// </summary>
        public class OpUnaryMinus : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpUnaryMinus()
            {
            }

            /// <summary>
            /// Only OpUnaryMinus and OpUnaryPlus override Arity() in this group. The other operator classes take the base
            /// value from LengthExp.Operator.
            /// </summary>
            public override int Arity()
            {
                return 1;
            }

            public override string Symbol()
            {
                return "-";
            }

            /// <summary>
            /// 8 is the highest Priority() value in this group, shared only with OpUnaryPlus.
            /// </summary>
            public override int Priority()
            {
                return 8;
            }
        }

        /// <summary>
        /// Shares the "+" symbol with OpAdd but overrides Arity() to return 1 and returns 8 from Priority(),
        /// mirroring OpUnaryMinus against OpSubtract.
        /// </summary>
        public class OpUnaryPlus : LengthExp.Operator, LengthExp.Operations.IOperation
        {
            internal OpUnaryPlus()
            {
            }

            /// <summary>
            /// Kept equal to OpUnaryMinus.Arity() so that the two classes with 8 stay alike apart from their
            /// symbol.
            /// </summary>
            public override int Arity()
            {
                return 1;
            }

            public override string Symbol()
            {
                return "+";
            }

            public override int Priority()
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
