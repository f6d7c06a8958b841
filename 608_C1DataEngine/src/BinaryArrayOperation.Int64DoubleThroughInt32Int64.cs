/*
 * Runs element-wise binary operations over two typed operand columns. Each private Apply method
 * reads both operands in chunks of at most 100000 rows, hands each chunk to the Compute overload
 * matching its left, right and result element types, and writes the chunk's results to the output
 * at the same row position. All of them share the fields filter, operands, range, rowCount,
 * cancelled and output, and run the same steps: choose, per operand, a start offset and whether to
 * read through the filter, then read, compute, write and advance until rowCount rows are done or
 * cancelled is set. The Compute overloads declared here have empty bodies, so results come only
 * from overrides.
 */
using System;

   internal partial class BinaryArrayOperation : OperationBase
   {
      /// <summary>
      /// Overload for long and double inputs with char results; its body is empty, so unless it is
      /// overridden a call leaves the result buffer exactly as it was.
      /// </summary>
      internal virtual void Compute(long[] left, double[] right, char[] result, int count ) {}
      /// <summary>
      /// Reads operands[0] into left and operands[1] into right one chunk at a time, lets the
      /// long/double/double Compute fill result, and writes result to the output; the same three
      /// caller-supplied buffers are reused for every chunk.
      /// </summary>
      private void ApplyLongDoubleToDouble( long[] left, double[] right, double[] result )
      {
         // With a filter set, the rows to process are the ones the filter selects, so the range's
         // start position is not applied to either operand below.
         bool hasFilter = this.filter != null;
         // An operand whose Count equals range.Length is treated as holding only the range's rows
         // and is read from 0; a longer one is read from range.StartPosition. Example:
         // StartPosition 500, Length 1000 and Count 10000 give offset 500, so output row 0 comes
         // from operand row 500, while Count 1000 gives offset 0.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // Direct means reading by plain position. It holds with no filter, and the || then stops
         // before filter.Count is reached, so a null filter is never dereferenced. It also holds
         // when the operand already has exactly filter.Count rows. Example: filter.Count 300 with
         // Count 300 reads directly; Count 10000 goes through the filter.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         // Decided apart from the left side, so one operand can be read directly while the other
         // is read through the filter.
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         // Output row index, and also the index into the filtered or ranged row sequence; it
         // starts at 0 whatever range.StartPosition is.
         long position = 0L;
         // cancelled is checked only between chunks, so a chunk that has started is read, computed
         // and written in full. After cancellation, rows already written stay in the output and
         // later rows are never written. With rowCount 0 the loop does not run and nothing is read
         // or written.
         while ( position < this.rowCount && !this.cancelled ) {
            // Caps each chunk at 100000 rows, so the cast to int cannot overflow even though
            // rowCount is a long. Example: rowCount 250000 gives chunks of 100000, 100000 and
            // 50000 at positions 0, 100000 and 200000.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            // The offset is added only on the direct path; the filtered read takes the bare
            // position together with the filter.
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            // Both reads finish before Compute runs, because Compute uses left and right together
            // for the same chunk.
            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            // Overload resolution on the three array types selects the long/double/double Compute.
            // count limits it to the rows just read, since buffer entries past count are not part
            // of this chunk.
            this.Compute( left, right, result, chunk );
            // Writes at position with no offset, so output rows run from 0 to rowCount - 1.
            // Compute must run first, because result is what gets written.
            this.output.WriteArray( position, result, chunk );
            // Advancing by chunk instead of 100000 makes the final short chunk end exactly at
            // rowCount and ends the loop there.
            position += chunk;
         }
      }
      /// <summary>
      /// Called once per chunk by ApplyLongDoubleToDouble with count from 1 to 100000; the empty
      /// body here writes nothing into result.
      /// </summary>
      internal virtual void Compute(long[] left, double[] right, double[] result, int count ) {}
      /// <summary>
      /// Uses the same loop as the double-result method, but hands each chunk to the
      /// long/double/float Compute and writes float results.
      /// </summary>
      private void ApplyLongDoubleToFloat( long[] left, double[] right, float[] result )
      {
         bool hasFilter = this.filter != null;
         // Example with no filter: range.Length 2000 and StartPosition 100. An operand with Count
         // 2000 is read from row 0, and one with Count 50000 is read from row 100 onward.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // rowCount 100000 gives exactly one full chunk, after which position equals rowCount
            // and the loop stops.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Receives float-result chunks from ApplyLongDoubleToFloat; only the first count entries of
      /// each array belong to the current call.
      /// </summary>
      internal virtual void Compute(long[] left, double[] right, float[] result, int count ) {}
      /// <summary>
      /// Pairs long and double operands and produces decimal results through the
      /// long/double/decimal Compute, one chunk per pass.
      /// </summary>
      private void ApplyLongDoubleToDecimal( long[] left, double[] right, decimal[] result )
      {
         bool hasFilter = this.filter != null;
         // The two operands may differ in length. With StartPosition 200, Length 1000, a left
         // Count of 1000 and a right Count of 5000, output row 0 pairs left row 0 with right row
         // 200.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // rowCount 100001 gives a chunk of 100000, then a final chunk of 1.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Empty-bodied decimal-result overload driven by ApplyLongDoubleToDecimal, one call per
      /// chunk.
      /// </summary>
      internal virtual void Compute(long[] left, double[] right, decimal[] result, int count ) {}
      /// <summary>
      /// Chunked loop for a long left operand and a float right operand, with long results from the
      /// long/float/long Compute.
      /// </summary>
      private void ApplyLongFloatToLong( long[] left, float[] right, long[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // With a filter whose Count is 400, a left operand of exactly 400 rows counts as already
         // filtered and is read at position plus an offset of 0.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         // Because cancelled is only checked here, setting it during the first of three chunks of
         // a 250000-row run still lets output rows 0 to 99999 be written.
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Invoked by ApplyLongFloatToLong with count equal to the chunk size; being empty here, it
      /// leaves result untouched.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, long[] result, int count ) {}
      /// <summary>
      /// Same chunk loop, selecting the long/float/int Compute for int results.
      /// </summary>
      private void ApplyLongFloatToInt( long[] left, float[] right, int[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // When the filter is null, the left side of || is already true, so filter.Count is not
         // evaluated.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // position stays below rowCount inside the loop, so chunk is at least 1 and Compute
            // never receives a zero count.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Int-result overload for long and float inputs, fed by ApplyLongFloatToInt.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, int[] result, int count ) {}
      /// <summary>
      /// Long and float operands with short results, computed through the long/float/short
      /// overload.
      /// </summary>
      private void ApplyLongFloatToShort( long[] left, float[] right, short[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         // An offset is computed for each operand separately, so one operand sized to the range
         // and one full-length operand can be combined.
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            // On the filtered path the right operand receives the filter and the chunk's start
            // position instead of a row offset.
            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Called per chunk by ApplyLongFloatToShort; this declaration has no body statements.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, short[] result, int count ) {}
      /// <summary>
      /// Long and float operands with sbyte results via the long/float/sbyte Compute.
      /// </summary>
      private void ApplyLongFloatToSByte( long[] left, float[] right, sbyte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         // Each pass handles rows position to position + chunk - 1. Example: at position 200000
         // with rowCount 230000, it covers rows 200000 to 229999.
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Empty sbyte-result overload reached from ApplyLongFloatToSByte.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, sbyte[] result, int count ) {}
      /// <summary>
      /// Long and float operands with byte results, dispatched to the long/float/byte overload.
      /// </summary>
      private void ApplyLongFloatToByte( long[] left, float[] right, byte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // Math.Min is taken on long values before the cast, so a rowCount above the int range
            // still yields a chunk of 100000.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Byte-result overload whose empty body leaves result as ApplyLongFloatToByte passed it.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, byte[] result, int count ) {}
      /// <summary>
      /// Long and float operands with char results through the long/float/char Compute.
      /// </summary>
      private void ApplyLongFloatToChar( long[] left, float[] right, char[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // Even with a filter present, a left operand whose Count equals filter.Count skips the
         // filter and reads by position alone.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Used by ApplyLongFloatToChar for each chunk; its count never exceeds 100000.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, char[] result, int count ) {}
      /// <summary>
      /// Long and float operands with double results; the loop is unchanged and only the Compute
      /// overload differs.
      /// </summary>
      private void ApplyLongFloatToDouble( long[] left, float[] right, double[] result )
      {
         bool hasFilter = this.filter != null;
         // If range.StartPosition is 0, the offset is 0 whichever branch is taken, so direct reads
         // start at row 0.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Double-result overload for long and float inputs, called from ApplyLongFloatToDouble.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, double[] result, int count ) {}
      /// <summary>
      /// Long and float operands with float results via the long/float/float Compute.
      /// </summary>
      private void ApplyLongFloatToFloat( long[] left, float[] right, float[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            // Compute runs only after both buffers have been read for the current chunk, so left
            // and right always describe the same rows.
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Float-result overload; with no statements, the values written afterwards are whatever
      /// result already held.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, float[] result, int count ) {}
      /// <summary>
      /// Long and float operands with decimal results via the long/float/decimal overload.
      /// </summary>
      private void ApplyLongFloatToDecimal( long[] left, float[] right, decimal[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         // rowCount 300000 gives exactly three chunks of 100000, and after the third pass position
         // equals rowCount.
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Decimal-result overload called by ApplyLongFloatToDecimal once per chunk.
      /// </summary>
      internal virtual void Compute(long[] left, float[] right, decimal[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with long results, one chunk at a time through the
      /// long/decimal/long Compute.
      /// </summary>
      private void ApplyLongDecimalToLong( long[] left, decimal[] right, long[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // The left operand reads directly when there is no filter or when its Count equals
         // filter.Count; in the latter case leftOffset is 0 because a filter is present.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            // The output receives the chunk at the same position that was used for reading on the
            // filtered path, so row i of the result lines up with the filter's i-th selected row.
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Long/decimal/long overload with an empty body, used by ApplyLongDecimalToLong.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, long[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with int results through the long/decimal/int overload.
      /// </summary>
      private void ApplyLongDecimalToInt( long[] left, decimal[] right, int[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // A final chunk smaller than 100000 still passes the full buffers, and the smaller
            // count is what keeps the later steps to the rows that were read.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Int-result overload for long and decimal inputs, reached from ApplyLongDecimalToInt.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, int[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with short results via the long/decimal/short Compute.
      /// </summary>
      private void ApplyLongDecimalToShort( long[] left, decimal[] right, short[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // A filter with Count 0 and an operand with Count 0 is still treated as direct; the row
         // count that bounds the loop is rowCount, not filter.Count.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Empty short-result overload for long and decimal inputs.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, short[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with sbyte results through the long/decimal/sbyte overload.
      /// </summary>
      private void ApplyLongDecimalToSByte( long[] left, decimal[] right, sbyte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            // The write happens before position advances, because position is the target row for
            // this chunk.
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Called by ApplyLongDecimalToSByte; count is the current chunk size.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, sbyte[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with byte results via the long/decimal/byte Compute.
      /// </summary>
      private void ApplyLongDecimalToByte( long[] left, decimal[] right, byte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         // Each pass reads the cancelled field afresh, so a value set while a chunk is being
         // processed stops the loop at the next check.
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Byte-result overload for long and decimal inputs, empty in this declaration.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, byte[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with char results through the long/decimal/char overload.
      /// </summary>
      private void ApplyLongDecimalToChar( long[] left, decimal[] right, char[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         // With a filter set this is 0 regardless of the right operand's Count, since filtered
         // reads work from the filter instead of a row offset.
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Char-result overload used by ApplyLongDecimalToChar.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, char[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with double results via the long/decimal/double Compute.
      /// </summary>
      private void ApplyLongDecimalToDouble( long[] left, decimal[] right, double[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // Example: rowCount 7 gives a single chunk of 7, so only buffer entries 0 to 6 take
            // part.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Double-result overload for long and decimal inputs, empty here.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, double[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with float results through the long/decimal/float overload.
      /// </summary>
      private void ApplyLongDecimalToFloat( long[] left, decimal[] right, float[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            // The right operand is read after the left, but both reads use the same position, so
            // both buffers cover the same output rows.
            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Float-result overload driven by ApplyLongDecimalToFloat.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, float[] result, int count ) {}
      /// <summary>
      /// Long and decimal operands with decimal results via the long/decimal/decimal Compute.
      /// </summary>
      private void ApplyLongDecimalToDecimal( long[] left, decimal[] right, decimal[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            // Nothing is written when Compute leaves result unchanged beyond what the buffer held,
            // since WriteArray copies out whatever result contains for count rows.
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Decimal-result overload for long and decimal inputs, with an empty body.
      /// </summary>
      internal virtual void Compute(long[] left, decimal[] right, decimal[] result, int count ) {}
      /// <summary>
      /// Switches the left type to int: int and long operands with long results through the
      /// int/long/long overload.
      /// </summary>
      private void ApplyIntLongToLong( int[] left, long[] right, long[] result )
      {
         bool hasFilter = this.filter != null;
         // The left operand, now an int column, uses the same offset rule. A Count of 1000 that
         // equals range.Length is read from 0.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Int/long/long overload called once per chunk by ApplyIntLongToLong.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, long[] result, int count ) {}
      /// <summary>
      /// Int and long operands with int results via the int/long/int Compute.
      /// </summary>
      private void ApplyIntLongToInt( int[] left, long[] right, int[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // The chunk limit is the same for every element type, so a chunk of 100000 fills
            // 100000 int entries here just as it fills 100000 decimal entries elsewhere.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Int-result overload for int and long inputs, empty here.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, int[] result, int count ) {}
      /// <summary>
      /// Int and long operands with short results through the int/long/short overload.
      /// </summary>
      private void ApplyIntLongToShort( int[] left, long[] right, short[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         // A filtered int column whose Count matches filter.Count is read at position alone,
         // because the offset is 0 whenever a filter is set.
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Short-result overload used by ApplyIntLongToShort.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, short[] result, int count ) {}
      /// <summary>
      /// Int and long operands with sbyte results via the int/long/sbyte Compute.
      /// </summary>
      private void ApplyIntLongToSByte( int[] left, long[] right, sbyte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // rowCount 199999 gives chunks of 100000 and 99999.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Sbyte-result overload for int and long inputs, declared without statements.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, sbyte[] result, int count ) {}
      /// <summary>
      /// Int and long operands with byte results through the int/long/byte overload.
      /// </summary>
      private void ApplyIntLongToByte( int[] left, long[] right, byte[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Byte-result overload reached from ApplyIntLongToByte.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, byte[] result, int count ) {}
      /// <summary>
      /// Int and long operands with char results via the int/long/char Compute.
      /// </summary>
      private void ApplyIntLongToChar( int[] left, long[] right, char[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            // The loop ends either at rowCount or at cancellation, and it returns no status, so a
            // caller cannot tell from the return value whether every row was written.
            position += chunk;
         }
      }
      /// <summary>
      /// Char-result overload for int and long inputs, empty in this declaration.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, char[] result, int count ) {}
      /// <summary>
      /// Int and long operands with double results through the int/long/double overload.
      /// </summary>
      private void ApplyIntLongToDouble( int[] left, long[] right, double[] result )
      {
         bool hasFilter = this.filter != null;
         // No filter, range.Length 800, StartPosition 50: a left operand of 800 rows is read from
         // 0, and one of 10000 rows is read from 50.
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Double-result overload used by ApplyIntLongToDouble with count from 1 to 100000.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, double[] result, int count ) {}
      /// <summary>
      /// Int and long operands with float results via the int/long/float Compute.
      /// </summary>
      private void ApplyIntLongToFloat( int[] left, long[] right, float[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            // The remaining-rows term shrinks by one full chunk per pass until it drops below
            // 100000 for the last pass.
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
      /// <summary>
      /// Float-result overload for int and long inputs, with an empty body.
      /// </summary>
      internal virtual void Compute(int[] left, long[] right, float[] result, int count ) {}
      /// <summary>
      /// Int and long operands with decimal results, read, computed and written one chunk at a time
      /// like every other Apply method.
      /// </summary>
      private void ApplyIntLongToDecimal( int[] left, long[] right, decimal[] result )
      {
         bool hasFilter = this.filter != null;
         long leftOffset = hasFilter || this.operands[0].Count == this.range.Length ? 0L : this.range.StartPosition;
         long rightOffset = hasFilter || this.operands[1].Count == this.range.Length ? 0L : this.range.StartPosition;
         bool leftDirect = !hasFilter || this.operands[0].Count == this.filter.Count;
         bool rightDirect = !hasFilter || this.operands[1].Count == this.filter.Count;
         long position = 0L;
         while ( position < this.rowCount && !this.cancelled ) {
            int chunk = ( int ) Math.Min( this.rowCount - position, 100000L );
            if ( leftDirect )
               this.operands [ 0 ].ReadArray( position + leftOffset, left, chunk );
            else
               this.operands [ 0 ].ReadArray( this.filter, position, left, chunk );

            if ( rightDirect )
               this.operands [ 1 ].ReadArray( position + rightOffset, right, chunk );
            else
               this.operands [ 1 ].ReadArray( this.filter, position, right, chunk );

            // Overload resolution chooses the int/long/decimal Compute from the three buffer
            // types.
            this.Compute( left, right, result, chunk );
            this.output.WriteArray( position, result, chunk );
            position += chunk;
         }
      }
   }
