/*
 * Routes a two-input column operation to a typed worker. process() reads the runtime Type of the
 * two input columns in _columns and of _resultColumn, and finds the one branch whose three types
 * all match exactly. It then calls the process method that takes arrays of those three element
 * types, passing three new arrays of 100000 elements each. Each of the three positions recognises
 * nine element types: long, int, short, sbyte, byte, char, double, float and decimal. That gives
 * 729 branches, tried in a fixed nested order: left type outermost, then right type, then result
 * type.
 */
using System;

namespace C1.DataEngine {
    // Joined from this class's other naming (BinaryArrayOperation): the comments' f is _columns, g is _resultColumn.
internal partial class BinaryOperation : BaseOperation {
    /// <summary>
    /// Dispatcher only: this method writes no field, and its one effect is a single call to a
    /// three-array process method chosen by the exact Type of _columns[0], _columns[1] and
    /// _resultColumn. Write the type order long, int, short, sbyte, byte, char, double, float,
    /// decimal as indexes 0 to 8. A match at left index i, right index j and result index k then
    /// costs 81i + 18j + 3k + 3 Type comparisons. Earlier left groups fail on their first test,
    /// earlier right groups on their second, and earlier result types on their third.
    /// </summary>
    internal override void process() {
        // Every branch below indexes _columns[0] and _columns[1], so this emptiness test has to
        // come before them. With zero columns there is nothing to combine, and the method returns
        // before any Type is read. The branches read two entries, so a caller that gets past this
        // test must supply at least two columns. Because each test uses ==, a Type such as
        // typeof(int?) or typeof(uint) matches no branch. A left type outside the nine fails all
        // 729 first tests, 729 comparisons, and no call is made.
        if (this._columns.Length == 0) {
            // Returning here means no process method is called and no array is allocated for an
            // operation with no input columns. Other unmatched cases have fixed costs. If the left
            // type is one of the nine but the right is not, every scan costs 810 comparisons. If
            // both inputs match but the result type does not, it costs 819, whatever the two input
            // types are.
            return;
        }
        // First group: both inputs long, branches 1 to 9. Within a group only the result type
        // varies, tried in the order long, int, short, sbyte, byte, char, double, float, decimal.
        // The same order repeats in all 81 groups. A long/long/long operation is found after
        // exactly 3 comparisons, the cheapest dispatch in the chain; the decimal-result branch of
        // this group needs 27.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            // The compiler picks which process method to call from the declared array types here,
            // long[], long[] and long[], so each branch's arrays must match the Types it tests.
            // Each array has 100000 elements, 800,000 bytes at 8 bytes per long, 2.4 MB in total.
            // Every array in this method, even a byte[] of 100,000 bytes, exceeds the 85,000-byte
            // size at which .NET puts arrays on the large object heap.
            this.process(new long[100000], new long[100000], new long[100000]);
            // The return ends the scan at the first match. The three Types cannot satisfy a second
            // branch, so without it there would still be only one call. However, the remaining 728
            // tests would all run and fail. The same holds for every return below.
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left long, right int: branches 10 to 18. Each of the nine long/long branches above fails
        // on its second comparison, 18 in all, before this group is tested. Its first branch
        // therefore matches after 21 comparisons, and its decimal-result branch after 45. An int
        // column is 4 bytes per element against 8 for long, which sets the array sizes below.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            // long[] and int[] inputs with an int[] result. The element storage is 800,000 +
            // 400,000 + 400,000 bytes, 1.6 MB per dispatch. This is branch 11, reached after 18 +
            // 3 + 3 = 24 comparisons: two long/long-group failures per branch, one failed third
            // test here, then the match.
            this.process(new long[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left long, right short, a signed 16-bit type: branches 19 to 27. The eighteen long/long
        // and long/int branches each cost two comparisons before this group is tested. The first
        // branch here matches after 39 comparisons and the last, with a decimal result, after 63.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            // short result from long and short inputs: 800,000 + 200,000 + 200,000 bytes, 1.2 MB.
            // This is branch 21, reached after 45 comparisons: 36 second-test failures, 6
            // third-test failures on the long and int result branches, and 3 for the match.
            this.process(new long[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left long, right sbyte, the signed 8-bit type ranging from -128 to 127: branches 28 to
        // 36. Each test compares whole Type objects, so an sbyte column never enters the byte
        // branches further down, though both are one byte wide. The first branch here matches
        // after 57 comparisons and the last after 81.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result with long and sbyte inputs. The two one-byte arrays take 100,000 bytes
            // each next to 800,000 for the long input, 1.0 MB in all. This is branch 31, found
            // after 66 comparisons.
            this.process(new long[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left long, right byte, unsigned 8-bit with values 0 to 255: branches 37 to 45. They are
        // reached once the 36 branches for long left with long, int, short and sbyte right columns
        // have each failed on their second comparison. The first branch matches after 75
        // comparisons and the last after 99.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            // byte result with a byte right input and a long left input: 800,000 + 100,000 +
            // 100,000 bytes, 1.0 MB. This is branch 41, 87 comparisons in, the midpoint of its
            // group.
            this.process(new long[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left long, right char: branches 46 to 54. In .NET a char is a 16-bit unsigned UTF-16
        // code unit, and here it has its own set of branches beside the numeric types. The first
        // branch here matches after 93 comparisons and the decimal-result branch after 117.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            // char[] for both the right input and the result, 200,000 bytes each at 2 bytes per
            // char, plus 800,000 for the long input, 1.2 MB in total. This is branch 51, after 108
            // comparisons.
            this.process(new long[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left long, right double: branches 55 to 63. The 54 earlier long-block branches each cost
        // two comparisons, 108 before this group starts. Its first branch therefore matches after
        // 111 comparisons and its last after 135.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            // long, double and double are all 8-byte element types, 2,400,000 bytes together, the
            // same total as long/long/long. This is branch 61, reached after 129 comparisons.
            this.process(new long[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left long, right float, 4-byte single precision: branches 64 to 72. float and double are
        // distinct Type objects, so a float column is matched here and never by the double
        // branches above. The first branch matches after 129 comparisons and the last after 153.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            // float result with long and float inputs: 800,000 + 400,000 + 400,000 bytes, 1.6 MB.
            // This is branch 71, after 150 comparisons.
            this.process(new long[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new long[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last group of the long block: right decimal, branches 73 to 81, costing 147 to 171
        // comparisons. A long left column with a right type outside the nine fails the second test
        // in all 81 long branches, 162 comparisons. It then fails 648 first tests in the later
        // blocks, 810 in all, and nothing is called.
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new long[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new long[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new long[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new long[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new long[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new long[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new long[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new long[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(long) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            // decimal arrays are the widest here at 16 bytes per element: 1,600,000 bytes each for
            // the right input and the result, plus 800,000 for the long input, 4.0 MB per
            // dispatch. This is branch 81, the last of the long block, after 171 comparisons.
            this.process(new long[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // int block: left column int, branches 82 to 162. For an int left column, each of the 81
        // long branches above fails on its first comparison. This first int branch therefore
        // matches after 81 + 3 = 84 comparisons, and the int/long/decimal branch after 108.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            // int left, long right, int result: 400,000 + 800,000 + 400,000 bytes, 1.6 MB. This is
            // branch 83, after 87 comparisons.
            this.process(new int[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Both inputs int: branches 91 to 99. The int/int/long branch here is reached after 81 +
        // 18 + 3 = 102 comparisons. The int/int/int branch that follows it is branch 92 and costs
        // 105. The int/int/decimal branch costs 126.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            // short result from two int inputs: 400,000 + 400,000 + 200,000 bytes, 1.0 MB. This is
            // branch 93, after 108 comparisons.
            this.process(new int[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left int, right short: branches 100 to 108, costing 120 to 144 comparisons. Only the
        // third comparison differs within a group, but each condition re-reads and re-tests both
        // input Types for every branch of the group.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from int and short inputs: 400,000 + 200,000 + 100,000 bytes, 700,000
            // in all. This is branch 103, after 129 comparisons.
            this.process(new int[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left int, right sbyte: branches 109 to 117. The first matches after 81 + 54 + 3 = 138
        // comparisons and the last after 162. An sbyte column holds values from -128 to 127 and is
        // told apart from byte only by its Type.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            // byte result with int and sbyte inputs: 400,000 + 100,000 + 100,000 bytes, 600,000 of
            // element storage. This is branch 113, after 150 comparisons.
            this.process(new int[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left int, right byte: branches 118 to 126, costing 156 to 180 comparisons. A byte right
        // column is never taken for sbyte, nor the other way round, because each test compares
        // whole Type objects rather than sizes.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            // char result from int and byte inputs: 400,000 + 100,000 + 200,000 bytes, 700,000 in
            // all. This is branch 123, after 171 comparisons.
            this.process(new int[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left int, right char: branches 127 to 135. The first matches after 174 comparisons and
        // the decimal-result branch after 198. A char right column is 2 bytes per element, the
        // same width as short but a separate Type.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            // double result from int and char inputs: 400,000 + 200,000 + 800,000 bytes, 1.4 MB,
            // most of it the result array. This is branch 133, after 192 comparisons.
            this.process(new int[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left int, right double: branches 136 to 144, costing 192 to 216 comparisons. The result
        // type alone still decides the branch. With an int result this pair is branch 137; with a
        // double result it is branch 142, and a different process method is called.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            // float result from int and double inputs: 400,000 + 800,000 + 400,000 bytes, 1.6 MB.
            // This is branch 143, after 213 comparisons.
            this.process(new int[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left int, right float: branches 145 to 153. The first matches after 210 comparisons and
        // the last after 234. Both inputs here use 4-byte elements, so the result type decides
        // most of the memory used below.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new int[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from two 4-byte inputs: 400,000 + 400,000 + 1,600,000 bytes, so the
            // result array is two thirds of the 2.4 MB. This is branch 153, after 234 comparisons.
            this.process(new int[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last int group: right decimal, branches 154 to 162, costing 228 to 252 comparisons. An
        // int left column with an unrecognised right type costs 81 first-test failures in the long
        // block and 162 second-test failures in the int block. It then costs 567 first-test
        // failures in the seven later blocks, 810 comparisons with no call.
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            // long result from int and decimal inputs: 400,000 + 1,600,000 + 800,000 bytes, 2.8
            // MB. This is branch 154, the first of its group, matched after 228 comparisons.
            this.process(new int[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new int[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new int[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new int[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new int[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new int[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new int[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new int[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(int) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new int[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // short block: left column short, signed 16-bit, branches 163 to 243. The 162 long and int
        // branches before it each fail on their first comparison. This group's first branch
        // matches after 165 comparisons and its last after 189.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            // short, long, short: 200,000 + 800,000 + 200,000 bytes, 1.2 MB. This is branch 165,
            // after 171 comparisons.
            this.process(new short[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left short, right int: branches 172 to 180. The first matches after 183 comparisons and
        // the decimal-result branch after 207. The nine short/long branches before it each fail on
        // their second test, adding 18 comparisons.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from short and int inputs: 200,000 + 400,000 + 100,000 bytes, 700,000
            // in all. This is branch 175, after 192 comparisons.
            this.process(new short[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Both inputs short: branches 181 to 189, costing 201 to 225 comparisons. The
        // short/short/short branch is 183 and is reached after 162 + 36 + 6 + 3 = 207 comparisons.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            // byte result from two short inputs: 200,000 + 200,000 + 100,000 bytes, 500,000 in
            // all. This is branch 185, after 213 comparisons.
            this.process(new short[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left short, right sbyte: branches 190 to 198. The first matches after 219 comparisons
        // and the last after 243. The input widths are 2 and 1 bytes, so the result array size
        // decides how much each branch allocates.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            // char result from short and sbyte inputs: 200,000 + 100,000 + 200,000 bytes, 500,000
            // in all. This is branch 195, after 234 comparisons.
            this.process(new short[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left short, right byte: branches 199 to 207, costing 237 to 261 comparisons. This is the
        // signed 16-bit and unsigned 8-bit pairing, selected only by Type equality.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            // double result from short and byte inputs: 200,000 + 100,000 + 800,000 bytes, 1.1 MB,
            // the result array being the largest. This is branch 205, after 255 comparisons.
            this.process(new short[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left short, right char: branches 208 to 216. Both are 16 bits wide, but short is signed
        // and char unsigned, and their Types differ, so this group is separate from short/short.
        // The first branch matches after 255 comparisons and the last after 279.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            // float result from short and char inputs: 200,000 + 200,000 + 400,000 bytes, 800,000
            // in all. This is branch 215, after 276 comparisons.
            this.process(new short[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left short, right double: branches 217 to 225. The first matches after 273 comparisons
        // and the last after 297. The 8-byte right array is the largest input here.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from short and double inputs: 200,000 + 800,000 + 1,600,000 bytes,
            // 2.6 MB. This is branch 225, the last of its group, after 297 comparisons.
            this.process(new short[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left short, right float: branches 226 to 234. The first branch here is found after 162 +
        // 126 + 3 = 291 comparisons and the last after 315.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            // long result from short and float inputs: 200,000 + 400,000 + 800,000 bytes, 1.4 MB,
            // for branch 226.
            this.process(new short[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new short[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last short group: right decimal, branches 235 to 243, costing 309 to 333 comparisons.
        // After it, the long, int and short blocks are done: 243 of the 729 branches.
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new short[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            // int result from short and decimal inputs: 200,000 + 1,600,000 + 400,000 bytes, 2.2
            // MB. This is branch 236, after 312 comparisons.
            this.process(new short[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new short[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new short[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new short[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new short[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new short[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new short[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(short) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new short[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // sbyte block: left column sbyte, branches 244 to 324. Reaching it costs one failed
        // comparison for each of the 243 earlier branches. This group's first branch therefore
        // matches after 246 comparisons and its last after 270.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte, long, sbyte: 100,000 + 800,000 + 100,000 bytes, 1.0 MB. This is branch 247,
            // after 255 comparisons.
            this.process(new sbyte[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right int: branches 253 to 261. The first matches after 264 comparisons and
        // the last after 288. The nine sbyte/long branches before it fail on their second test.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            // byte result from sbyte and int inputs: 100,000 + 400,000 + 100,000 bytes, 600,000 in
            // all. This is branch 257, after 276 comparisons.
            this.process(new sbyte[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right short: branches 262 to 270, costing 282 to 306 comparisons.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            // char result from sbyte and short inputs: 100,000 + 200,000 + 200,000 bytes, 500,000
            // in all. This is branch 267, after 297 comparisons.
            this.process(new sbyte[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Both inputs sbyte: branches 271 to 279, costing 300 to 324 comparisons. The
        // sbyte/sbyte/sbyte branch is 274. With three one-byte arrays it has the smallest possible
        // footprint, 300,000 bytes.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            // double result from two sbyte inputs: 100,000 + 100,000 + 800,000 bytes, 1.0 MB. This
            // is branch 277, after 318 comparisons.
            this.process(new sbyte[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right byte: branches 280 to 288. The first matches after 318 comparisons and
        // the last after 342. The Types here are one signed and one unsigned 8-bit type, kept
        // apart only by the equality tests.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            // float result from sbyte and byte inputs: 100,000 + 100,000 + 400,000 bytes, 600,000
            // in all. This is branch 287, after 339 comparisons.
            this.process(new sbyte[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right char: branches 289 to 297. The first matches after 336 comparisons and
        // the decimal-result branch after 360.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from sbyte and char inputs: 100,000 + 200,000 + 1,600,000 bytes, 1.9
            // MB. This is branch 297, after 360 comparisons.
            this.process(new sbyte[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right double: branches 298 to 306. The first is matched after 243 + 108 + 3
        // = 354 comparisons and the last after 378.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            // long result from sbyte and double inputs: 100,000 + 800,000 + 800,000 bytes, 1.7 MB,
            // for branch 298.
            this.process(new sbyte[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left sbyte, right float: branches 307 to 315, costing 372 to 396 comparisons.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            // int result from sbyte and float inputs: 100,000 + 400,000 + 400,000 bytes, 900,000
            // in all. This is branch 308, after 375 comparisons.
            this.process(new sbyte[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new sbyte[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last sbyte group: right decimal, branches 316 to 324. The first matches after 390
        // comparisons and the last after 414.
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new sbyte[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new sbyte[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            // short result from sbyte and decimal inputs: 100,000 + 1,600,000 + 200,000 bytes, 1.9
            // MB, most of it the decimal array. This is branch 318, after 396 comparisons.
            this.process(new sbyte[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new sbyte[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new sbyte[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new sbyte[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new sbyte[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new sbyte[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(sbyte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new sbyte[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // byte block: left column byte, branches 325 to 405, holding the middle of the chain. The
        // 324 earlier branches each fail on their first test. The first branch here matches after
        // 327 comparisons and the last of this group after 351.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            // byte, long, byte: 100,000 + 800,000 + 100,000 bytes, 1.0 MB. This is branch 329,
            // after 339 comparisons.
            this.process(new byte[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left byte, right int: branches 334 to 342, costing 345 to 369 comparisons.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            // char result from byte and int inputs: 100,000 + 400,000 + 200,000 bytes, 700,000 in
            // all. This is branch 339, after 360 comparisons.
            this.process(new byte[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left byte, right short: branches 343 to 351. The first matches after 363 comparisons and
        // the last after 387.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            // double result from byte and short inputs: 100,000 + 200,000 + 800,000 bytes, 1.1 MB.
            // This is branch 349, after 381 comparisons.
            this.process(new byte[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left byte, right sbyte: branches 352 to 360. This mirrors the sbyte/byte group above,
        // but the left and right columns are tested separately, so it has its own branches. They
        // cost 381 to 405 comparisons.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            // float result from byte and sbyte inputs: 100,000 + 100,000 + 400,000 bytes, 600,000
            // in all. This is branch 359, after 402 comparisons.
            this.process(new byte[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Both inputs byte: branches 361 to 369, costing 399 to 423 comparisons. The
        // byte/byte/byte branch is 365, the exact middle of the 729. It is reached after 324 + 72
        // + 12 + 3 = 411 comparisons.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from two byte inputs: 100,000 + 100,000 + 1,600,000 bytes, 1.8 MB.
            // This is branch 369, after 423 comparisons.
            this.process(new byte[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left byte, right char: branches 370 to 378. The first is reached after 417 comparisons
        // and the last after 441.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            // long result from byte and char inputs: 100,000 + 200,000 + 800,000 bytes, 1.1 MB,
            // for branch 370.
            this.process(new byte[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left byte, right double: branches 379 to 387, costing 435 to 459 comparisons.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            // int result from byte and double inputs: 100,000 + 800,000 + 400,000 bytes, 1.3 MB.
            // This is branch 380, after 438 comparisons.
            this.process(new byte[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left byte, right float: branches 388 to 396. The first matches after 453 comparisons and
        // the last after 477.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            // short result from byte and float inputs: 100,000 + 400,000 + 200,000 bytes, 700,000
            // in all. This is branch 390, after 459 comparisons.
            this.process(new byte[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new byte[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last byte group: right decimal, branches 397 to 405, costing 471 to 495 comparisons.
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new byte[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new byte[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new byte[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from byte and decimal inputs: 100,000 + 1,600,000 + 100,000 bytes, 1.8
            // MB. This is branch 400, after 480 comparisons.
            this.process(new byte[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new byte[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new byte[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new byte[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new byte[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(byte) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new byte[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // char block: left column char, branches 406 to 486, after 405 first-test failures. The
        // first branch here matches after 408 comparisons and the last of this group after 432.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            // char, long, char: 200,000 + 800,000 + 200,000 bytes, 1.2 MB. This is branch 411,
            // after 423 comparisons.
            this.process(new char[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left char, right int: branches 415 to 423, costing 426 to 450 comparisons.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            // double result from char and int inputs: 200,000 + 400,000 + 800,000 bytes, 1.4 MB.
            // This is branch 421, after 444 comparisons.
            this.process(new char[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left char, right short: branches 424 to 432. The first matches after 444 comparisons and
        // the last after 468. Both are 16-bit Types but are matched separately.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            // float result from char and short inputs: 200,000 + 200,000 + 400,000 bytes, 800,000
            // in all. This is branch 431, after 465 comparisons.
            this.process(new char[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left char, right sbyte: branches 433 to 441, costing 462 to 486 comparisons.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from char and sbyte inputs: 200,000 + 100,000 + 1,600,000 bytes, 1.9
            // MB. This is branch 441, after 486 comparisons.
            this.process(new char[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left char, right byte: branches 442 to 450. The first is matched after 480 comparisons
        // and the last after 504.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            // long result from char and byte inputs: 200,000 + 100,000 + 800,000 bytes, 1.1 MB,
            // for branch 442.
            this.process(new char[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Both inputs char: branches 451 to 459, costing 498 to 522 comparisons. The
        // char/char/char branch is 456, reached after 405 + 90 + 15 + 3 = 513 comparisons.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            // int result from two char inputs: 200,000 + 200,000 + 400,000 bytes, 800,000 in all.
            // This is branch 452, after 501 comparisons.
            this.process(new char[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left char, right double: branches 460 to 468. The first matches after 516 comparisons
        // and the last after 540.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            // short result from char and double inputs: 200,000 + 800,000 + 200,000 bytes, 1.2 MB.
            // This is branch 462, after 522 comparisons.
            this.process(new char[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left char, right float: branches 469 to 477, costing 534 to 558 comparisons.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from char and float inputs: 200,000 + 400,000 + 100,000 bytes, 700,000
            // in all. This is branch 472, after 543 comparisons.
            this.process(new char[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new char[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last char group: right decimal, branches 478 to 486. The first matches after 552
        // comparisons and the last after 576.
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new char[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new char[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new char[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new char[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            // byte result from char and decimal inputs: 200,000 + 1,600,000 + 100,000 bytes, 1.9
            // MB. This is branch 482, after 564 comparisons.
            this.process(new char[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new char[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new char[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new char[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(char) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new char[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // double block: left column double, branches 487 to 567. The double, float and decimal
        // blocks come last, so their branches cost the most to reach. There are 486 failed first
        // tests before the first double branch, which matches after 489 comparisons.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            // double, long, double: three 8-byte arrays of 800,000 bytes each, 2.4 MB. This is
            // branch 493, after 507 comparisons.
            this.process(new double[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left double, right int: branches 496 to 504, costing 507 to 531 comparisons.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            // float result from double and int inputs: 800,000 + 400,000 + 400,000 bytes, 1.6 MB.
            // This is branch 503, after 528 comparisons.
            this.process(new double[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left double, right short: branches 505 to 513. The first matches after 525 comparisons
        // and the last after 549.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from double and short inputs: 800,000 + 200,000 + 1,600,000 bytes,
            // 2.6 MB. This is branch 513, after 549 comparisons.
            this.process(new double[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left double, right sbyte: branches 514 to 522. The first is matched after 543
        // comparisons and the last after 567.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            // long result from double and sbyte inputs: 800,000 + 100,000 + 800,000 bytes, 1.7 MB,
            // for branch 514.
            this.process(new double[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left double, right byte: branches 523 to 531, costing 561 to 585 comparisons.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            // int result from double and byte inputs: 800,000 + 100,000 + 400,000 bytes, 1.3 MB.
            // This is branch 524, after 564 comparisons.
            this.process(new double[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left double, right char: branches 532 to 540. The first matches after 579 comparisons
        // and the last after 603.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            // short result from double and char inputs: 800,000 + 200,000 + 200,000 bytes, 1.2 MB.
            // This is branch 534, after 585 comparisons.
            this.process(new double[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Both inputs double: branches 541 to 549, costing 597 to 621 comparisons. The
        // double/double/double branch is 547, reached after 486 + 108 + 18 + 3 = 615 comparisons.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from two double inputs: 800,000 + 800,000 + 100,000 bytes, 1.7 MB. This
            // is branch 544, after 606 comparisons.
            this.process(new double[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left double, right float: branches 550 to 558. The first matches after 615 comparisons
        // and the last after 639. The two floating-point widths are distinct Types and are never
        // interchanged here.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            // byte result from double and float inputs: 800,000 + 400,000 + 100,000 bytes, 1.3 MB.
            // This is branch 554, after 627 comparisons.
            this.process(new double[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new double[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last double group: right decimal, branches 559 to 567, costing 633 to 657 comparisons.
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new double[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new double[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new double[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new double[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new double[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            // char result from double and decimal inputs: 800,000 + 1,600,000 + 200,000 bytes, 2.6
            // MB. This is branch 564, after 648 comparisons.
            this.process(new double[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new double[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new double[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(double) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new double[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // float block: left column float, branches 568 to 648, after 567 first-test failures. The
        // first branch here matches after 570 comparisons and the last of this group after 594.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            // float, long, float: 400,000 + 800,000 + 400,000 bytes, 1.6 MB. This is branch 575,
            // after 591 comparisons.
            this.process(new float[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left float, right int: branches 577 to 585, costing 588 to 612 comparisons.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            // decimal result from float and int inputs: 400,000 + 400,000 + 1,600,000 bytes, 2.4
            // MB. This is branch 585, the last of its group, after 612 comparisons.
            this.process(new float[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left float, right short: branches 586 to 594. The first is matched after 606 comparisons
        // and the last after 630.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            // long result from float and short inputs: 400,000 + 200,000 + 800,000 bytes, 1.4 MB,
            // for branch 586.
            this.process(new float[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left float, right sbyte: branches 595 to 603, costing 624 to 648 comparisons.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            // int result from float and sbyte inputs: 400,000 + 100,000 + 400,000 bytes, 900,000
            // in all. This is branch 596, after 627 comparisons.
            this.process(new float[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left float, right byte: branches 604 to 612. The first matches after 642 comparisons and
        // the last after 666.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            // short result from float and byte inputs: 400,000 + 100,000 + 200,000 bytes, 700,000
            // in all. This is branch 606, after 648 comparisons.
            this.process(new float[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left float, right char: branches 613 to 621, costing 660 to 684 comparisons.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from float and char inputs: 400,000 + 200,000 + 100,000 bytes, 700,000
            // in all. This is branch 616, after 669 comparisons.
            this.process(new float[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left float, right double: branches 622 to 630. The first matches after 678 comparisons
        // and the last after 702.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            // byte result from float and double inputs: 400,000 + 800,000 + 100,000 bytes, 1.3 MB.
            // This is branch 626, after 690 comparisons.
            this.process(new float[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Both inputs float: branches 631 to 639, costing 696 to 720 comparisons. The
        // float/float/float branch is 638, reached after 567 + 126 + 21 + 3 = 717 comparisons.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            // char result from two float inputs: 400,000 + 400,000 + 200,000 bytes, 1.0 MB. This
            // is branch 636, after 711 comparisons.
            this.process(new float[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            this.process(new float[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Last float group: right decimal, branches 640 to 648. The first matches after 714
        // comparisons and the last after 738.
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new float[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new float[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new float[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new float[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new float[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new float[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            // double result from float and decimal inputs: 400,000 + 1,600,000 + 800,000 bytes,
            // 2.8 MB. This is branch 646, after 732 comparisons.
            this.process(new float[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            this.process(new float[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(float) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new float[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // decimal block, the last: left column decimal, branches 649 to 729. All 648 earlier
        // branches fail on their first comparison before these are tried. This group's first
        // branch therefore matches after 651 comparisons and its last after 675.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new long[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new long[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new long[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new long[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new long[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new long[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(long) && this._resultColumn.Type == typeof(decimal)) {
            // decimal, long, decimal: 1,600,000 + 800,000 + 1,600,000 bytes, 4.0 MB. This is
            // branch 657, after 675 comparisons.
            this.process(new decimal[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right int: branches 658 to 666. The first is matched after 669 comparisons
        // and the last after 693.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(long)) {
            // long result from decimal and int inputs: 1,600,000 + 400,000 + 800,000 bytes, 2.8
            // MB, for branch 658.
            this.process(new decimal[100000], new int[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new int[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new int[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new int[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new int[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new int[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(int) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new int[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right short: branches 667 to 675, costing 687 to 711 comparisons.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new short[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(int)) {
            // int result from decimal and short inputs: 1,600,000 + 200,000 + 400,000 bytes, 2.2
            // MB. This is branch 668, after 690 comparisons.
            this.process(new decimal[100000], new short[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new short[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new short[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new short[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new short[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(short) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new short[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right sbyte: branches 676 to 684. The first matches after 705 comparisons
        // and the last after 729.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(short)) {
            // short result from decimal and sbyte inputs: 1,600,000 + 100,000 + 200,000 bytes, 1.9
            // MB. This is branch 678, after 711 comparisons.
            this.process(new decimal[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(sbyte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right byte: branches 685 to 693, costing 723 to 747 comparisons.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(sbyte)) {
            // sbyte result from decimal and byte inputs: 1,600,000 + 100,000 + 100,000 bytes, 1.8
            // MB. This is branch 688, after 732 comparisons.
            this.process(new decimal[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(byte) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new byte[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right char: branches 694 to 702. The first matches after 741 comparisons
        // and the last after 765.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new char[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new char[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new char[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(byte)) {
            // byte result from decimal and char inputs: 1,600,000 + 200,000 + 100,000 bytes, 1.9
            // MB. This is branch 698, after 753 comparisons.
            this.process(new decimal[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new char[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new char[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new char[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(char) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new char[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right double: branches 703 to 711, costing 759 to 783 comparisons.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new double[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new double[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new double[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(char)) {
            // char result from decimal and double inputs: 1,600,000 + 800,000 + 200,000 bytes, 2.6
            // MB. This is branch 708, after 774 comparisons.
            this.process(new decimal[100000], new double[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new double[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new double[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(double) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new double[100000], new decimal[100000]);
            return;
        }
        // Left decimal, right float: branches 712 to 720. The first matches after 777 comparisons
        // and the last after 801.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new float[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new float[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new float[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new float[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(double)) {
            // double result from decimal and float inputs: 1,600,000 + 400,000 + 800,000 bytes,
            // 2.8 MB. This is branch 718, after 795 comparisons.
            this.process(new decimal[100000], new float[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(float)) {
            this.process(new decimal[100000], new float[100000], new float[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(float) && this._resultColumn.Type == typeof(decimal)) {
            this.process(new decimal[100000], new float[100000], new decimal[100000]);
            return;
        }
        // Final group: both inputs decimal, branches 721 to 729. The first matches after 795
        // comparisons. The group ends the chain, so a decimal/decimal pair with an unrecognised
        // result type costs 819 comparisons and calls nothing.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(long)) {
            this.process(new decimal[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(int)) {
            this.process(new decimal[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(short)) {
            this.process(new decimal[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(sbyte)) {
            this.process(new decimal[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(byte)) {
            this.process(new decimal[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(char)) {
            this.process(new decimal[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(double)) {
            this.process(new decimal[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(float)) {
            // float result from two decimal inputs: 1,600,000 + 1,600,000 + 400,000 bytes, 3.6 MB.
            // This is branch 728, after 816 comparisons.
            this.process(new decimal[100000], new decimal[100000], new float[100000]);
            return;
        }
        // Branch 729 is the last and costliest match: 648 + 144 + 24 + 3 = 819 comparisons. It has
        // no return because nothing follows it in the method. If this test fails too, the method
        // ends without calling any process method.
        if (this._columns[0].Type == typeof(decimal) && this._columns[1].Type == typeof(decimal) && this._resultColumn.Type == typeof(decimal)) {
            // Three decimal arrays of 1,600,000 bytes each, 4.8 MB in all, the largest allocation
            // any branch makes. Ten times the 300,000 bytes of an all-one-byte branch such as
            // sbyte/sbyte/sbyte.
            this.process(new decimal[100000], new decimal[100000], new decimal[100000]);
        }
    }
}
}
