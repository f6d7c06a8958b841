/*
 * Runs a per-row calculation over whole columns in blocks of at most 100000 rows. process asks
 * Utils.GetMaxType for the type that inputs are read as, pairs it with the output column's type
 * and calls one of 81 typed loops. Each loop fills one reusable array per input column, passes
 * them with an output array to the Operate overload for that type pair, then writes the output
 * array at the same starting row. Every Operate here is empty, so the arithmetic comes from a
 * derived class that overrides the overload for its pair. The inherited row count, cancellation
 * flag, offset column and not-null flag decide how many rows are read and from where.
 */
using System;
using System.Linq;


namespace C1.DataEngine
{
	/// <summary>
	/// Holds the block driver shared by column computations. It keeps no state of its own beyond
	/// the BlockSize constant; it relies on the inherited inputColumns, outputColumn, rowCount,
	/// isCancelled, offsetColumn and notNullFlag. A subclass supplies the per-row work by
	/// overriding the Operate overload that matches its input and output types.
	/// </summary>
	internal class ColumnOperation: OperationBase
	{
		/// <summary>
		/// Sets the rows per block and the length of every buffer the typed loops allocate. Each
		/// loop allocates its buffers once and reuses them, so 250000 rows take three passes of
		/// 100000, 100000 and 50000. Memory per call stays at BlockSize elements per input column
		/// plus one output buffer, whatever the row count.
		/// </summary>
		private const int BlockSize = 100000;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="columns">Arguments for this operation.</param>
		/// <param name="outname">Output name</param>
		public ColumnOperation(ColumnImpl[] columns, string outname) : base(columns, outname)
		{			
		}
		/// <summary>
		/// Builds an instance without columns or an output name. process reads inputColumns.Length
		/// and outputColumn.Type, so both have to be assigned through the base before process runs
		/// on an instance made this way.
		/// </summary>
		public ColumnOperation()
		{
		}
		
		/// <summary>
		/// Creates the operation.
		/// </summary>
		/// <param name="ci">Metadata for operation.</param>
		/// <returns>Returns <see cref="IOperation"/>.</returns>
		public static IOperation CreateOperation(C1.DataEngine.Metadata.ColumnInfo ci)
		{
			// The Type array names the parameter types of the (ColumnImpl[], string) constructor,
			// and the object array gives its arguments in the same order. The arguments are the
			// ColumnImpl objects that Utils.GetColumns resolves from ci.Meta and
			// ci.OperationColumns, then ci.FullName as the output name. The two arrays have to
			// stay in step with that constructor's signature.
			return C1.DataEngine.Utils.GetOperation(ci, new Type[]{typeof(ColumnImpl[]), typeof(string)}, new object[]
				 {
					C1.DataEngine.Utils.GetColumns(ci.Meta, ci.OperationColumns),
					ci.FullName
				 }
			);
		}

		/// <summary>
		/// Picks the element type for reading the inputs and the one for the result, then runs
		/// exactly one typed block loop. Each branch allocates a jagged array with one empty slot
		/// per input column and a BlockSize output buffer; the loop fills the slots. Pairs are
		/// matched by Type equality. An input or output type outside long, int, short, sbyte, byte,
		/// char, double, float and decimal falls through every branch, and the method ends with
		/// nothing read or written.
		/// </summary>
		internal override void process()
		{
			/*
			 * 1. Get the type with which the calculation should be done.
			 * 2. Call the block processing with the correct types for the args
			 */
			var tp = Utils.GetMaxType(this.inputColumns);

            // With zero input columns the method returns before allocating any buffer, so no rows
            // are read and the output column receives no writes.
            if (this.inputColumns.Length == 0)
            {
                return;
            }

            // tp decides the element type every input column is read into, and outputColumn.Type
            // decides the element type of b. The chain runs through the input types in the order
            // long, int, short, sbyte, byte, char, double, float, decimal. Within each input type
            // it tries the output types in that same order, so the pair (int, double) is the
            // seventh branch of the second group.
            if ((tp == typeof(long) && outputColumn.Type == typeof(long)))
            {
                // When both types are long and there are two input columns, this branch holds two
                // 100000-element long buffers plus the long output buffer. That is 3 × 800000
                // bytes, about 2.4 MB of element data for the whole run.
                this.processlongTolong(new long[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(int)))
            {
                this.processlongToint(new long[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(short)))
            {
                this.processlongToshort(new long[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(sbyte)))
            {
                this.processlongTosbyte(new long[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(byte)))
            {
                this.processlongTobyte(new long[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(char)))
            {
                this.processlongTochar(new long[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(double)))
            {
                this.processlongTodouble(new long[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(float)))
            {
                this.processlongTofloat(new long[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(long) && outputColumn.Type == typeof(decimal)))
            {
                this.processlongTodecimal(new long[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(long)))
            {
                // The int-input group starts here. Columns are read into int buffers of 400000
                // bytes each, and the nine branches differ only in the element type of the output
                // buffer.
                this.processintTolong(new int[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(int)))
            {
                this.processintToint(new int[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(short)))
            {
                this.processintToshort(new int[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(sbyte)))
            {
                this.processintTosbyte(new int[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(byte)))
            {
                this.processintTobyte(new int[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(char)))
            {
                this.processintTochar(new int[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(double)))
            {
                this.processintTodouble(new int[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(float)))
            {
                this.processintTofloat(new int[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(int) && outputColumn.Type == typeof(decimal)))
            {
                this.processintTodecimal(new int[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(long)))
            {
                // The short-input group starts here. Each input buffer takes 200000 bytes, and
                // values range from -32768 to 32767.
                this.processshortTolong(new short[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(int)))
            {
                this.processshortToint(new short[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(short)))
            {
                this.processshortToshort(new short[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(sbyte)))
            {
                this.processshortTosbyte(new short[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(byte)))
            {
                this.processshortTobyte(new short[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(char)))
            {
                this.processshortTochar(new short[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(double)))
            {
                this.processshortTodouble(new short[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(float)))
            {
                this.processshortTofloat(new short[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(short) && outputColumn.Type == typeof(decimal)))
            {
                this.processshortTodecimal(new short[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(long)))
            {
                // The sbyte-input group starts here. Each input buffer takes 100000 bytes and
                // carries values from -128 to 127.
                this.processsbyteTolong(new sbyte[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(int)))
            {
                this.processsbyteToint(new sbyte[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(short)))
            {
                this.processsbyteToshort(new sbyte[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(sbyte)))
            {
                this.processsbyteTosbyte(new sbyte[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(byte)))
            {
                this.processsbyteTobyte(new sbyte[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(char)))
            {
                this.processsbyteTochar(new sbyte[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(double)))
            {
                this.processsbyteTodouble(new sbyte[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(float)))
            {
                this.processsbyteTofloat(new sbyte[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(sbyte) && outputColumn.Type == typeof(decimal)))
            {
                this.processsbyteTodecimal(new sbyte[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(long)))
            {
                // The byte-input group starts here. Each input buffer is 100000 bytes of unsigned
                // values from 0 to 255.
                this.processbyteTolong(new byte[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(int)))
            {
                this.processbyteToint(new byte[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(short)))
            {
                this.processbyteToshort(new byte[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(sbyte)))
            {
                this.processbyteTosbyte(new byte[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(byte)))
            {
                this.processbyteTobyte(new byte[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(char)))
            {
                this.processbyteTochar(new byte[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(double)))
            {
                this.processbyteTodouble(new byte[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(float)))
            {
                this.processbyteTofloat(new byte[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(byte) && outputColumn.Type == typeof(decimal)))
            {
                this.processbyteTodecimal(new byte[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(long)))
            {
                // The char-input group starts here. Inputs are unsigned 16-bit values from 0 to
                // 65535, held in 200000-byte buffers.
                this.processcharTolong(new char[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(int)))
            {
                this.processcharToint(new char[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(short)))
            {
                this.processcharToshort(new char[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(sbyte)))
            {
                this.processcharTosbyte(new char[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(byte)))
            {
                this.processcharTobyte(new char[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(char)))
            {
                this.processcharTochar(new char[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(double)))
            {
                this.processcharTodouble(new char[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(float)))
            {
                this.processcharTofloat(new char[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(char) && outputColumn.Type == typeof(decimal)))
            {
                this.processcharTodecimal(new char[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(long)))
            {
                // The double-input group starts here. Each input buffer is 800000 bytes, the same
                // as the long group, but holds floating-point values.
                this.processdoubleTolong(new double[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(int)))
            {
                this.processdoubleToint(new double[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(short)))
            {
                this.processdoubleToshort(new double[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(sbyte)))
            {
                this.processdoubleTosbyte(new double[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(byte)))
            {
                this.processdoubleTobyte(new double[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(char)))
            {
                this.processdoubleTochar(new double[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(double)))
            {
                this.processdoubleTodouble(new double[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(float)))
            {
                this.processdoubleTofloat(new double[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(double) && outputColumn.Type == typeof(decimal)))
            {
                this.processdoubleTodecimal(new double[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(long)))
            {
                // The float-input group starts here. Each input buffer takes 400000 bytes.
                this.processfloatTolong(new float[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(int)))
            {
                this.processfloatToint(new float[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(short)))
            {
                this.processfloatToshort(new float[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(sbyte)))
            {
                this.processfloatTosbyte(new float[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(byte)))
            {
                this.processfloatTobyte(new float[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(char)))
            {
                this.processfloatTochar(new float[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(double)))
            {
                this.processfloatTodouble(new float[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(float)))
            {
                this.processfloatTofloat(new float[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(float) && outputColumn.Type == typeof(decimal)))
            {
                this.processfloatTodecimal(new float[this.inputColumns.Length][], new decimal[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(long)))
            {
                // The decimal-input group starts here. Each input buffer takes 1,600000 bytes, so
                // three decimal inputs with a decimal output need 6.4 MB of element data.
                this.processdecimalTolong(new decimal[this.inputColumns.Length][], new long[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(int)))
            {
                this.processdecimalToint(new decimal[this.inputColumns.Length][], new int[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(short)))
            {
                this.processdecimalToshort(new decimal[this.inputColumns.Length][], new short[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(sbyte)))
            {
                this.processdecimalTosbyte(new decimal[this.inputColumns.Length][], new sbyte[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(byte)))
            {
                this.processdecimalTobyte(new decimal[this.inputColumns.Length][], new byte[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(char)))
            {
                this.processdecimalTochar(new decimal[this.inputColumns.Length][], new char[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(double)))
            {
                this.processdecimalTodouble(new decimal[this.inputColumns.Length][], new double[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(float)))
            {
                this.processdecimalTofloat(new decimal[this.inputColumns.Length][], new float[BlockSize]);
            }
            else if ((tp == typeof(decimal) && outputColumn.Type == typeof(decimal)))
            {
                // This is the last pair in the chain. There is no final else, so a tp or output
                // type not listed above leaves process without any reads or writes.
                this.processdecimalTodecimal(new decimal[this.inputColumns.Length][], new decimal[BlockSize]);
            }
        }


        /// <summary>
        /// Drives the long-to-long computation: it reads every input column block by block into
        /// a[c], calls Operate(long[][], long[], int) and writes b to the output column at the same
        /// starting row. process passes a with empty slots and b already sized to BlockSize; this
        /// method fills the slots.
        /// </summary>
        private void processlongTolong(long[][] a, long[] b)
        {
            // When an offset column exists, every position offset is zero, and each input whose
            // Count differs from the offset column is read through it instead of by position.
            bool hasOffsetColumn = this.offsetColumn != null;
            // Holds one starting shift per column. It is computed once, because it depends only on
            // column counts and not on the block.
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                // Each column gets one buffer, reused for every block. In a final short block the
                // entries at and past bwrite still hold the previous block's values, so Operate
                // may only rely on indexes below bwrite.
                a[c] = new long[BlockSize];
                // Without an offset column, a column whose Count equals notNullFlag.Length starts
                // at 0; any other column starts at notNullFlag.StartPosition. Example: Length 800,
                // Count 1000 and StartPosition 200 give a first read with start argument 0 + 200 =
                // 200.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            // Holds the output position of the current block. It is also the row value handed to
            // the offset-column read.
            long row = 0;
            // isCancelled is checked once per block, so a cancel takes effect only after the
            // current block is written, and the remaining rows are never written. When rowCount is
            // 0 the loop body never runs.
            while (row < this.rowCount && !this.isCancelled)
            {
                // Min is taken on long values before the cast, so the result never exceeds 100000
                // and always fits an int. With rowCount 250000 the blocks are 100000, 100000 and
                // 50000.
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    // A column is read by position when there is no offset column or when it
                    // already has the offset column's Count. Otherwise the ReadAsArray overload
                    // that takes offsetColumn and the logical row is used.
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                // This is a virtual call. A derived class that overrides this overload fills b at
                // indexes 0 to bwrite − 1 from the same indexes of each a[c]; the base version
                // leaves b untouched.
                Operate(a, b, bwrite);

                // Writes exactly bwrite values starting at row, so each output position lines up
                // with the input rows read for this block.
                this.outputColumn.WriteArray(row, b, bwrite);

                // Advancing by bwrite, not BlockSize, makes row equal rowCount after the last
                // partial block, which ends the loop.
                row += bwrite;
            }
        }

        /// <summary>
        /// Empty hook for long inputs and a long output. An override receives one array per input
        /// column, in inputColumns order. Without an override b keeps the zeros it was allocated
        /// with, so every output row is written as 0.
        /// </summary>
        internal virtual void Operate(long[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Runs only from process, for long inputs with an int output column. The loop matches the
        /// long-to-long one, but b is int[], so each block moves 800000 bytes per input column and
        /// 400000 bytes of results to WriteArray.
        /// </summary>
        private void processlongToint(long[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                // The shift is fixed for the whole run. StartPosition 50 on a column whose Count
                // differs from notNullFlag.Length makes the block at row 100000 read from 100050.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and an int output; left as is, the int column gets zeros. Storing a
        /// long in b needs an explicit cast, and an unchecked (int)4294967297L gives 1 because only
        /// the low 32 bits remain.
        /// </summary>
        internal virtual void Operate(long[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a short output. The result buffer is 200000 bytes, a quarter of
        /// each long input buffer; the read, Operate and write sequence and the offset rules match
        /// the other long loops.
        /// </summary>
        private void processlongToshort(long[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook that must bring long values down to the short range -32768 to 32767; an unchecked
        /// (short)65537L gives 1. The base body writes nothing, which leaves zeros.
        /// </summary>
        internal virtual void Operate(long[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with an sbyte output and runs only when process sees tp long and an
        /// sbyte output column. After each block the 100000-byte sbyte buffer goes back through
        /// WriteArray.
        /// </summary>
        private void processlongTosbyte(long[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            // Suppose a cancel is set while Operate works on the block starting at row 200000,
            // with more rows left. That block is still written, the next check stops the loop, and
            // rows from 300000 on are left untouched.
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and an sbyte output; results must fit -128 to 127, and an unchecked
        /// (sbyte)200L gives -56. Left empty, the sbyte column is filled with zeros.
        /// </summary>
        internal virtual void Operate(long[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a byte output. It uses the same block cycle with a 100000-byte
        /// result buffer, which keeps its full size for the final partial block.
        /// </summary>
        private void processlongTobyte(long[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and a byte output. b holds 0 to 255, so an unchecked (byte)300L
        /// stores 44 and (byte)-1L stores 255. The body is empty, so without an override every
        /// written byte is 0.
        /// </summary>
        internal virtual void Operate(long[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a char output. Each block writes a 200000-byte char buffer; the
        /// column reads and the offset choice are the same as in the other long loops.
        /// </summary>
        private void processlongTochar(long[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and a char output. char is unsigned 16-bit, so an unchecked
        /// (char)65601L gives 'A' (65601 − 65536 = 65). Without an override the column receives
        /// U+0000 in every row.
        /// </summary>
        internal virtual void Operate(long[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a double output. Both kinds of buffer are 800000 bytes per
        /// 100000 rows, so with one input column each block moves 1.6 MB through Operate.
        /// </summary>
        private void processlongTodouble(long[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    // Suppose offsetColumn.Count is 1000. A column of Count 400 then takes the
                    // offset overload, while a column of Count 1000 is read by position starting
                    // at row.
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and a double output. The conversion is implicit but not always
        /// exact: 9007199254740993 (2^53 + 1) becomes 9007199254740992 as a double. With the empty
        /// body every output row is 0.0.
        /// </summary>
        internal virtual void Operate(long[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a float output. The float buffer, 400000 bytes, is half the
        /// size of each long buffer; blocks are read, computed and written in the same order as in
        /// the other loops.
        /// </summary>
        private void processlongTofloat(long[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and a float output. float keeps 24 significant bits, so 16777217 is
        /// stored as 16777216. With no override the float column is written with 0.
        /// </summary>
        internal virtual void Operate(long[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles long inputs with a decimal output. At 1,600000 bytes the decimal buffer is the
        /// largest result buffer, twice the size of one long input buffer.
        /// </summary>
        private void processlongTodecimal(long[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new long[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for long inputs and a decimal output. Every long converts to decimal exactly, so
        /// b[i] = a[0][i] keeps the value. The base body leaves decimal zeros.
        /// </summary>
        internal virtual void Operate(long[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a long output. Each int buffer is 400000 bytes and the long
        /// result 800000; the loop starts at output row 0 and advances by bwrite until it reaches
        /// rowCount or sees a cancel.
        /// </summary>
        private void processintTolong(int[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                // a[c] is allocated at full BlockSize even when rowCount is smaller. With rowCount
                // 10 every buffer still has 100000 entries, and only indexes 0 to 9 are filled.
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a long output; widening is implicit and exact. An override that
        /// widens before adding gets 2147483648 from 2147483647 + 1 instead of a wrapped int. Left
        /// as is, it writes zeros.
        /// </summary>
        internal virtual void Operate(int[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with an int output, the one branch of the int group whose input and
        /// output element types match. One block holds 400000 bytes per input column plus 400000
        /// for b.
        /// </summary>
        private void processintToint(int[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and an int output. In the default unchecked context int addition
        /// wraps silently, so 2147483647 + 1 gives -2147483648. With the empty body the column is
        /// filled with zeros.
        /// </summary>
        internal virtual void Operate(int[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a short output and runs only for tp int with a short output
        /// column. Apart from the 200000-byte short buffer it matches the other int loops.
        /// </summary>
        private void processintToshort(int[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a short output. An unchecked (short)40000 gives -25536, since
        /// 40000 − 65536 = −25536. By default nothing is written to b, so the column receives
        /// shorts of 0.
        /// </summary>
        internal virtual void Operate(int[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with an sbyte output. The result buffer is 100000 bytes, a quarter of
        /// one int input buffer.
        /// </summary>
        private void processintTosbyte(int[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            // With rowCount 100000 the loop runs once, with bwrite 100000. With 100001 it runs
            // twice, and the second block carries a single row at row 100000.
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and an sbyte output; results must lie in -128 to 127, and an
        /// unchecked (sbyte)200 gives -56. The body is empty, so every written sbyte is 0.
        /// </summary>
        internal virtual void Operate(int[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a byte output. Only the byte[] result, and the Operate overload
        /// it selects, set it apart from the other int loops.
        /// </summary>
        private void processintTobyte(int[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a byte output. An unchecked (byte)300 gives 44 and (byte)-1
        /// gives 255. Without an override, zero bytes are written.
        /// </summary>
        internal virtual void Operate(int[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a char output. After each Operate call the 200000-byte char
        /// buffer is written at row.
        /// </summary>
        private void processintTochar(int[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a char output. (char)65 is 'A', and an unchecked (char)65601 is
        /// also 'A'. The base writes nothing into b, so every row receives U+0000.
        /// </summary>
        internal virtual void Operate(int[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a double output. Each block pairs 400000-byte int buffers with
        /// an 800000-byte double buffer.
        /// </summary>
        private void processintTodouble(int[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a double output. Every int converts to double exactly, but 7 / 2
        /// in int arithmetic is 3; the operands must be converted before dividing to get 3.5. With
        /// the empty body every row is 0.0.
        /// </summary>
        internal virtual void Operate(int[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a float output. The buffers on both sides are 400000 bytes, so
        /// element storage per block is the same for every column and for the result.
        /// </summary>
        private void processintTofloat(int[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a float output. float holds integers exactly only up to
        /// 16777216, so 16777217 becomes 16777216. Zeros are written when nothing overrides it.
        /// </summary>
        internal virtual void Operate(int[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles int inputs with a decimal output. The decimal buffer is four times the size of
        /// one int buffer: 1,600000 against 400000 bytes.
        /// </summary>
        private void processintTodecimal(int[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new int[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for int inputs and a decimal output. int converts to decimal implicitly and
        /// exactly. The base body leaves 0m in b.
        /// </summary>
        internal virtual void Operate(int[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a long output. One block reads 200000 bytes per input column
        /// and writes 800000 bytes of results.
        /// </summary>
        private void processshortTolong(short[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                // When an offset column exists this is 0 for every column. The notNullFlag shift
                // therefore applies only when the loop runs without an offset column.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a long output; short widens to long implicitly. C# adds two
        /// shorts in int, so 32767 + 1 already gives 32768 before anything is stored. The empty
        /// body leaves zeros.
        /// </summary>
        internal virtual void Operate(short[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with an int output. The 400000-byte int result buffer is twice the
        /// size of each short input buffer.
        /// </summary>
        private void processshortToint(short[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and an int output. short + short already produces an int, so a sum
        /// can be stored in b without a cast: 30000 + 30000 = 60000. Left as is, it writes 0.
        /// </summary>
        internal virtual void Operate(short[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a short output; both kinds of buffer are 200000 bytes. With
        /// four input columns a block holds 1 MB of element data in total.
        /// </summary>
        private void processshortToshort(short[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a short output. Short arithmetic yields int, so storing a sum
        /// needs a cast, and an unchecked (short)(30000 + 30000) gives -5536. The empty body writes
        /// zeros.
        /// </summary>
        internal virtual void Operate(short[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with an sbyte output. It reads 200000 bytes per column and writes a
        /// 100000-byte result per block.
        /// </summary>
        private void processshortTosbyte(short[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            // row is a long, so rowCount values above int.MaxValue still advance correctly. Only
            // bwrite is an int, because it never exceeds 100000.
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and an sbyte output. An unchecked (sbyte)(short)300 gives 44,
        /// since 300 − 256 = 44. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(short[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a byte output. Negative shorts have no byte counterpart, so
        /// whatever the override does decides what they become in the 100000-byte result.
        /// </summary>
        private void processshortTobyte(short[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a byte output. An unchecked (byte)(short)-1 gives 255 and
        /// (byte)(short)256 gives 0. The empty base writes zero bytes.
        /// </summary>
        internal virtual void Operate(short[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a char output. Both short and char take 2 bytes, so the input
        /// and output buffers are each 200000 bytes.
        /// </summary>
        private void processshortTochar(short[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a char output. A cast reinterprets the 16 bits, so
        /// (char)(short)-1 is U+FFFF, 65535. Left empty, it writes U+0000.
        /// </summary>
        internal virtual void Operate(short[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a double output. Each 200000-byte short buffer feeds an
        /// 800000-byte double result.
        /// </summary>
        private void processshortTodouble(short[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a double output. Every short converts to double implicitly and
        /// exactly. The base body writes 0.0.
        /// </summary>
        internal virtual void Operate(short[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a float output. The float result is 400000 bytes per block.
        /// </summary>
        private void processshortTofloat(short[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a float output. Every short, at most 32767 in magnitude, is
        /// far below 16777216, so the conversion is exact. With no override it writes zeros.
        /// </summary>
        internal virtual void Operate(short[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles short inputs with a decimal output. Each block writes 1,600000 bytes, eight
        /// times the size of one short input buffer.
        /// </summary>
        private void processshortTodecimal(short[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new short[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for short inputs and a decimal output. short converts to decimal implicitly and
        /// exactly. The empty body leaves 0m.
        /// </summary>
        internal virtual void Operate(short[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a long output. Input buffers are 100000 bytes each, the
        /// smallest kind, while the long result takes 800000.
        /// </summary>
        private void processsbyteTolong(sbyte[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                // Computed before the loop, so a column's shift cannot change between blocks.
                // Every block of that column reads at row plus the same value.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a long output. Widening is implicit and keeps the sign, so -1
        /// stays -1L. Without an override, zeros are written.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with an int output. The int result is four times the size of each
        /// input buffer.
        /// </summary>
        private void processsbyteToint(sbyte[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and an int output. Arithmetic on sbytes is done in int, so 127 + 1
        /// gives 128 and can go into b without a cast. The empty body writes 0.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a short output. Each block writes a 200000-byte short buffer.
        /// </summary>
        private void processsbyteToshort(sbyte[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a short output. Every sbyte fits short, and (short)(100 * 100)
        /// = 10000 fits too. The base writes shorts of 0.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with an sbyte output, the smallest footprint of all pairs. With
        /// three inputs a block holds only 400000 bytes of element data.
        /// </summary>
        private void processsbyteTosbyte(sbyte[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and an sbyte output. The sum is computed in int, so storing it
        /// needs a cast, and an unchecked (sbyte)(100 + 100) gives -56. The empty body writes
        /// zeros.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a byte output. Both sides are 100000 bytes, but the signed
        /// input and the unsigned output cover different ranges.
        /// </summary>
        private void processsbyteTobyte(sbyte[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a byte output. An unchecked (byte)(sbyte)-1 gives 255, while 0
        /// to 127 keep their values. Without an override, zeros are written.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a char output. The 200000-byte char buffer is written back
        /// after each block.
        /// </summary>
        private void processsbyteTochar(sbyte[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a char output. An unchecked (char)(sbyte)-1 gives U+FFFF,
        /// 65535. The empty body writes U+0000.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a double output. The output buffer is eight times the size of
        /// one input buffer.
        /// </summary>
        private void processsbyteTodouble(sbyte[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a double output; the conversion is implicit and exact.
        /// Unoverridden, it writes 0.0.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a float output. Per block, 100000 bytes per column come in and
        /// 400000 bytes go out.
        /// </summary>
        private void processsbyteTofloat(sbyte[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a float output. Every sbyte converts to float exactly. The
        /// empty base writes zeros.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles sbyte inputs with a decimal output. A 100000-byte input buffer feeds a
        /// 1,600000-byte result.
        /// </summary>
        private void processsbyteTodecimal(sbyte[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new sbyte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for sbyte inputs and a decimal output. The conversion is implicit and exact, so
        /// -128 becomes -128m. Without an override, zeros are written.
        /// </summary>
        internal virtual void Operate(sbyte[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a long output. The loop reads 100000-byte buffers and writes an
        /// 800000-byte long buffer per block.
        /// </summary>
        private void processbyteTolong(byte[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                // The ternary runs for each column separately, so two columns of different Count
                // can get different shifts: 0 for the one matching notNullFlag.Length and
                // StartPosition for the other.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a long output. Values 0 to 255 widen implicitly and stay
        /// non-negative. The empty body writes zeros.
        /// </summary>
        internal virtual void Operate(byte[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with an int output. Each block writes 400000 bytes of ints.
        /// </summary>
        private void processbyteToint(byte[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and an int output. byte arithmetic is done in int, so 255 + 1 gives
        /// 256 with no wrap. Left empty, it writes 0.
        /// </summary>
        internal virtual void Operate(byte[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a short output. Every block writes a 200000-byte short buffer.
        /// </summary>
        private void processbyteToshort(byte[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a short output. 0 to 255 always fits short, and byte widens to
        /// short implicitly. The base writes zeros.
        /// </summary>
        internal virtual void Operate(byte[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with an sbyte output. Both buffers are 100000 bytes, but values from
        /// 128 to 255 have no sbyte equal.
        /// </summary>
        private void processbyteTosbyte(byte[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and an sbyte output. An unchecked (sbyte)(byte)200 gives -56.
        /// Without an override, every row is 0.
        /// </summary>
        internal virtual void Operate(byte[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a byte output. With two inputs a block holds 300000 bytes of
        /// element data.
        /// </summary>
        private void processbyteTobyte(byte[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a byte output. The sum of two bytes is an int, so storing it
        /// needs a cast, and an unchecked (byte)(200 + 100) gives 44. The empty body writes zeros.
        /// </summary>
        internal virtual void Operate(byte[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a char output. The char result is twice the size of each byte
        /// buffer.
        /// </summary>
        private void processbyteTochar(byte[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a char output. C# has no implicit byte-to-char conversion, so
        /// storing needs a cast even though every byte fits: (char)(byte)65 is 'A'. The base writes
        /// U+0000.
        /// </summary>
        internal virtual void Operate(byte[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a double output. Each block writes an 800000-byte double
        /// buffer.
        /// </summary>
        private void processbyteTodouble(byte[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a double output; the conversion is implicit and exact.
        /// Unoverridden, it writes 0.0.
        /// </summary>
        internal virtual void Operate(byte[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a float output. A block writes 400000 bytes of floats.
        /// </summary>
        private void processbyteTofloat(byte[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a float output. Every byte converts to float exactly. The empty
        /// body writes zeros.
        /// </summary>
        internal virtual void Operate(byte[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles byte inputs with a decimal output. The output buffer is sixteen times the size
        /// of one input buffer.
        /// </summary>
        private void processbyteTodecimal(byte[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new byte[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for byte inputs and a decimal output. The conversion is implicit and exact. The
        /// base leaves 0m in b.
        /// </summary>
        internal virtual void Operate(byte[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a long output. It reads 200000-byte char buffers and writes
        /// 800000-byte long buffers per block.
        /// </summary>
        private void processcharTolong(char[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                // The same shift also holds in the final partial block. A shift of StartPosition
                // 10 with bwrite 5 reads from row + 10 for just 5 entries.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and a long output. char widens to long implicitly as its code
        /// value, so 'A' becomes 65. The empty body writes zeros.
        /// </summary>
        internal virtual void Operate(char[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with an int output. Each block writes 400000 bytes of ints.
        /// </summary>
        private void processcharToint(char[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and an int output. Arithmetic on chars yields int, so 'A' + 1 is 66
        /// and can be stored directly. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(char[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a short output. The buffers on both sides are 200000 bytes.
        /// </summary>
        private void processcharToshort(char[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        internal virtual void Operate(char[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with an sbyte output. A 200000-byte read produces a 100000-byte
        /// result per block.
        /// </summary>
        private void processcharTosbyte(char[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        internal virtual void Operate(char[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a byte output. Each block writes a 100000-byte byte buffer.
        /// </summary>
        private void processcharTobyte(char[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        internal virtual void Operate(char[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a char output. Input and output share one element type, so each
        /// block holds 200000 bytes per input plus 200000 for b.
        /// </summary>
        private void processcharTochar(char[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and a char output. char arithmetic yields int, so a cast is needed:
        /// (char)('a' - 32) gives 'A' (97 − 32 = 65). The base writes U+0000.
        /// </summary>
        internal virtual void Operate(char[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a double output. Each block writes 800000 bytes of doubles.
        /// </summary>
        private void processcharTodouble(char[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and a double output. char converts to double implicitly as its code
        /// value, exactly. The empty body writes 0.0.
        /// </summary>
        internal virtual void Operate(char[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a float output. The float buffer is 400000 bytes.
        /// </summary>
        private void processcharTofloat(char[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and a float output. Code values up to 65535 convert to float
        /// exactly. Without an override, zeros are written.
        /// </summary>
        internal virtual void Operate(char[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles char inputs with a decimal output. Each block writes a 1,600000-byte decimal
        /// buffer.
        /// </summary>
        private void processcharTodecimal(char[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new char[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for char inputs and a decimal output. The conversion is implicit, so 'A' becomes
        /// 65m. The base leaves 0m.
        /// </summary>
        internal virtual void Operate(char[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a long output. Both kinds of buffer are 800000 bytes per
        /// block.
        /// </summary>
        private void processdoubleTolong(double[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                // Without an offset column every column is read by position. This shift is then
                // the only thing that moves a column's reads away from row.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a long output. A cast truncates toward zero: (long)2.9 is 2
        /// and (long)-2.9 is -2. The empty body writes zeros.
        /// </summary>
        internal virtual void Operate(double[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with an int output. 800000-byte inputs feed a 400000-byte result
        /// per block.
        /// </summary>
        private void processdoubleToint(double[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and an int output. (int)2.9 is 2, while Math.Round(2.5) is 2.0
        /// under the default to-even rule. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(double[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a short output. Each block writes a 200000-byte short buffer.
        /// </summary>
        private void processdoubleToshort(double[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a short output. Results must be brought into -32768 to 32767;
        /// (short)1234.7 truncates to 1234. The base writes zeros.
        /// </summary>
        internal virtual void Operate(double[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with an sbyte output. An 800000-byte read per column produces a
        /// 100000-byte write.
        /// </summary>
        private void processdoubleTosbyte(double[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and an sbyte output. (sbyte)-3.9 truncates to -3, inside -128 to
        /// 127. The empty body writes 0.
        /// </summary>
        internal virtual void Operate(double[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a byte output. Each block writes a 100000-byte buffer.
        /// </summary>
        private void processdoubleTobyte(double[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a byte output. (byte)254.6 truncates to 254. Without an
        /// override every row is 0.
        /// </summary>
        internal virtual void Operate(double[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a char output. Each block writes a 200000-byte char buffer.
        /// </summary>
        private void processdoubleTochar(double[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a char output. (char)65.9 truncates to 65, which is 'A'. The
        /// base writes U+0000.
        /// </summary>
        internal virtual void Operate(double[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a double output. With two inputs a block holds 2.4 MB of
        /// element data.
        /// </summary>
        private void processdoubleTodouble(double[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a double output. 0.1 + 0.2 gives 0.30000000000000004, and
        /// dividing by 0.0 gives infinity or NaN instead of throwing. The empty body writes 0.0.
        /// </summary>
        internal virtual void Operate(double[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a float output. The float result is half the size of each
        /// double input.
        /// </summary>
        private void processdoubleTofloat(double[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a float output. The conversion rounds to the nearest float,
        /// and values beyond float.MaxValue become infinity. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(double[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles double inputs with a decimal output. An 800000-byte read per column feeds a
        /// 1,600000-byte result.
        /// </summary>
        private void processdoubleTodecimal(double[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new double[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for double inputs and a decimal output. An explicit cast throws OverflowException
        /// for NaN, infinities or magnitudes above about 7.9e28. The base leaves 0m.
        /// </summary>
        internal virtual void Operate(double[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a long output. 400000-byte inputs feed an 800000-byte result
        /// per block.
        /// </summary>
        private void processfloatTolong(float[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                // An offset column makes this 0 regardless of notNullFlag, so a float column of
                // any Count starts at row when read by position.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a long output. (long)2.5f truncates to 2. The empty body
        /// writes zeros.
        /// </summary>
        internal virtual void Operate(float[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with an int output. Both kinds of buffer are 400000 bytes.
        /// </summary>
        private void processfloatToint(float[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and an int output. (int)-7.8f truncates toward zero to -7. Without
        /// an override every row is 0.
        /// </summary>
        internal virtual void Operate(float[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a short output. Each block writes 200000 bytes.
        /// </summary>
        private void processfloatToshort(float[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a short output. (short)100.9f truncates to 100. The base
        /// writes zeros.
        /// </summary>
        internal virtual void Operate(float[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with an sbyte output. Each block writes a 100000-byte result.
        /// </summary>
        private void processfloatTosbyte(float[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and an sbyte output. (sbyte)-1.5f truncates to -1. The empty body
        /// writes 0.
        /// </summary>
        internal virtual void Operate(float[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a byte output. Each block writes a 100000-byte buffer.
        /// </summary>
        private void processfloatTobyte(float[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a byte output. (byte)9.99f truncates to 9. Without an
        /// override, zeros are written.
        /// </summary>
        internal virtual void Operate(float[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a char output. Each block writes a 200000-byte char buffer.
        /// </summary>
        private void processfloatTochar(float[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a char output. (char)97.2f truncates to 97, which is 'a'. The
        /// base writes U+0000.
        /// </summary>
        internal virtual void Operate(float[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a double output. The result buffer is twice the size of each
        /// input buffer.
        /// </summary>
        private void processfloatTodouble(float[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a double output. The conversion is implicit and exact, but it
        /// shows float's rounding: 0.1f becomes 0.100000001490116119384765625. The empty body
        /// writes 0.0.
        /// </summary>
        internal virtual void Operate(float[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a float output. Each block holds 400000 bytes per input plus
        /// 400000 for b.
        /// </summary>
        private void processfloatTofloat(float[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a float output. Float arithmetic is inexact: 16777216f + 1f is
        /// still 16777216f. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(float[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles float inputs with a decimal output. A 400000-byte read feeds a 1,600000-byte
        /// result.
        /// </summary>
        private void processfloatTodecimal(float[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new float[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for float inputs and a decimal output. An explicit cast keeps at most 7 significant
        /// digits and throws OverflowException for NaN, infinities or values beyond decimal's
        /// range. The base leaves 0m.
        /// </summary>
        internal virtual void Operate(float[][] a, decimal[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a long output. 1,600000-byte inputs feed an 800000-byte
        /// result per block.
        /// </summary>
        private void processdecimalTolong(decimal[][] a, long[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                // Decimal buffers are the largest here, so the per-column allocation just above
                // costs 1,600000 bytes. It is made once, before any row is read.
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a long output. (long)2.9m truncates to 2, and a value
        /// outside long's range throws OverflowException. The empty body writes zeros.
        /// </summary>
        internal virtual void Operate(decimal[][] a, long[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with an int output. Each block writes a 400000-byte int buffer.
        /// </summary>
        private void processdecimalToint(decimal[][] a, int[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and an int output. (int)-2.9m truncates to -2, and out-of-range
        /// values throw instead of wrapping. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(decimal[][] a, int[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a short output. Each block writes 200000 bytes.
        /// </summary>
        private void processdecimalToshort(decimal[][] a, short[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a short output. (short)40000m throws OverflowException
        /// rather than wrapping to -25536. The base writes zeros.
        /// </summary>
        internal virtual void Operate(decimal[][] a, short[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with an sbyte output. A 1,600000-byte read feeds a 100000-byte
        /// result per block.
        /// </summary>
        private void processdecimalTosbyte(decimal[][] a, sbyte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and an sbyte output. (sbyte)127.9m truncates to 127, while
        /// (sbyte)128m throws OverflowException. The empty body writes 0.
        /// </summary>
        internal virtual void Operate(decimal[][] a, sbyte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a byte output. Each block writes a 100000-byte buffer.
        /// </summary>
        private void processdecimalTobyte(decimal[][] a, byte[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a byte output. (byte)-1m throws OverflowException instead of
        /// giving 255. Without an override, zeros are written.
        /// </summary>
        internal virtual void Operate(decimal[][] a, byte[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a char output. Each block writes a 200000-byte char buffer.
        /// </summary>
        private void processdecimalTochar(decimal[][] a, char[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a char output. (char)65m is 'A', and values outside 0 to
        /// 65535 throw OverflowException. The base writes U+0000.
        /// </summary>
        internal virtual void Operate(decimal[][] a, char[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a double output. The 800000-byte result is half the size of
        /// one input buffer.
        /// </summary>
        private void processdecimalTodouble(decimal[][] a, double[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a double output. The explicit cast can drop digits, since
        /// double carries about 15 to 17 significant digits against decimal's 28 to 29. The empty
        /// body writes 0.0.
        /// </summary>
        internal virtual void Operate(decimal[][] a, double[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a float output. Each block writes 400000 bytes of floats.
        /// </summary>
        private void processdecimalTofloat(decimal[][] a, float[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a float output. The cast keeps about 7 significant digits,
        /// so 1.23456789m becomes roughly 1.234568f. Without an override every row is 0.
        /// </summary>
        internal virtual void Operate(decimal[][] a, float[] b, int bwrite)
        {
        }

        /// <summary>
        /// Handles decimal inputs with a decimal output. With two inputs a block holds 4.8 MB of
        /// element data, the most of any single pair.
        /// </summary>
        private void processdecimalTodecimal(decimal[][] a, decimal[] b)
        {
            bool hasOffsetColumn = this.offsetColumn != null;
            long[] offsets = new long[this.inputColumns.Length];
            for (int c = 0; c < this.inputColumns.Length; c++)
            {
                a[c] = new decimal[BlockSize];
                offsets[c] = hasOffsetColumn ? 0 : (this.notNullFlag.Length == inputColumns[c].Count ? 0 : this.notNullFlag.StartPosition);
            }

            long row = 0;
            while (row < this.rowCount && !this.isCancelled)
            {
                int bwrite = (int)Math.Min(this.rowCount - row, BlockSize);

                for (int c = 0; c < this.inputColumns.Length; c++)
                {
                    if (!hasOffsetColumn || this.inputColumns[c].Count == this.offsetColumn.Count)
                        this.inputColumns[c].ReadAsArray(row + offsets[c], a[c], bwrite);
                    else
                        this.inputColumns[c].ReadAsArray(this.offsetColumn, row, a[c], bwrite);
                }

                Operate(a, b, bwrite);

                this.outputColumn.WriteArray(row, b, bwrite);

                row += bwrite;
            }
        }

        /// <summary>
        /// Hook for decimal inputs and a decimal output. Decimal arithmetic throws
        /// OverflowException beyond ±79228162514264337593543950335 whatever the checked context,
        /// and 1m / 3m gives 0.3333333333333333333333333333. The base leaves 0m.
        /// </summary>
        internal virtual void Operate(decimal[][] a, decimal[] b, int bwrite)
        {
        }
	}
}
