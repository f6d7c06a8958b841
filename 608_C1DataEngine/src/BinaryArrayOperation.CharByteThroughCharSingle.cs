/*
 * Streams two input columns into one output column, chunk by chunk, for a set of operand-type
 * triples whose first operand is char. Each Apply method first decides how each input is
 * addressed: from position 0, shifted by Range.StartPosition, or through IndexSegment. It then
 * loops over Length in chunks of at most 100000 elements, filling the caller's a and b buffers
 * from Inputs[0] and Inputs[1]. It passes them to the Combine overload matching the three array
 * types and writes result to Output at the same position. The base Combine bodies are empty, so
 * values are only computed where a deriving class overrides the matching overload.
 */
#pragma warning disable 1591

internal partial class BinaryArrayOperation : OperationBase
{
  // CHAR

  // char : byte : short
  private void ApplyCharByteToShort(char[] a, byte[] b, short[] result) {
    // The addressing of both inputs is settled once, before any chunk is read, and these flags and
    // offsets stay fixed for the whole loop.
    bool useIndex=this.IndexSegment!=null;
    // An input whose Count equals Range.Length already spans just the range and is read from 0. A
    // longer input is shifted by Range.StartPosition. Example: StartPosition 1000, Range.Length
    // 500 and Inputs[0].Count 5000 give offsetA 1000, so output element 0 pairs with input element
    // 1000. When an index segment is present the offset is forced to 0.
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    // Without an index every read is direct. With one, an input whose Count matches
    // IndexSegment.Count is read directly at position, and any other input is read through the
    // segment. The !useIndex test short-circuits, so IndexSegment.Count is never evaluated while
    // IndexSegment is null.
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    // position counts output elements already produced and doubles as the output write position,
    // starting at 0 whatever Range.StartPosition is.
    long position=0;
    // Cancellation is polled only between chunks. A cancel therefore leaves Output filled up to
    // the last finished chunk, and the method returns normally.
    while (position<this.Length&&!this.Cancellation) {
      // Chunks are capped at 100000 elements, which also keeps the cast to int in range. Example:
      // Length 250000 runs three passes with count 100000, 100000 and 50000, and Length 0 runs
      // none.
      int count=(int)System.Math.Min(this.Length-position,100000);
      // Both inputs are read for the same chunk before combining, so a[j] and b[j] belong to the
      // same output element for j from 0 to count-1.
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        // The indexed overload takes the segment and the output-relative position instead of an
        // offset position, so offsetA plays no part here.
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      // Only the first count entries of a, b and result belong to this chunk. On a short last
      // pass, entries beyond count can still hold values from the previous pass.
      this.Combine(a,b,result,count);
      // Output element position+j pairs with a[j] and b[j], so the write uses the same relative
      // coordinate as the reads, without any range offset.
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte producing short. The empty base body leaves result as it was, so a
  /// deriving operation overrides this overload to fill result[0] to result[count-1] from a and b.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, short[] result, int count) {
  }

  // char : byte : sbyte
  private void ApplyCharByteToSByte(char[] a, byte[] b, sbyte[] result) {
    // The loop is the same as the short variant. Only the result element type differs, and
    // overload resolution on the three array types picks the Combine that runs.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      // For Length 100001 this yields two passes: 100000 elements, then one element written at
      // position 100000.
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// sbyte results hold only -128 to 127, so an override producing them from char and byte values
  /// has to narrow into that range. The base leaves result untouched.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, sbyte[] result, int count) {
  }

  // char : byte : byte
  private void ApplyCharByteToByte(char[] a, byte[] b, byte[] result) {
    bool useIndex=this.IndexSegment!=null;
    // Example without an index: StartPosition 200, Inputs[0].Count equal to Range.Length and a
    // larger Inputs[1].Count give offsetA 0 and offsetB 200. The two inputs are then read from
    // different stored positions for the same output element.
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte into byte results. It is invoked once per chunk with count between 1
  /// and 100000.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, byte[] result, int count) {
  }

  // char : byte : char
  private void ApplyCharByteToChar(char[] a, byte[] b, char[] result) {
    // The caller's buffers are refilled on every chunk, and each pass uses min(Length - position,
    // 100000) entries of a, b and result.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte into char results. Only the first count entries an override writes are
  /// passed on to Output.WriteArray.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, char[] result, int count) {
  }

  // char : byte : double
  private void ApplyCharByteToDouble(char[] a, byte[] b, double[] result) {
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    // Index example: IndexSegment.Count 300, Inputs[0].Count 300 and Inputs[1].Count 10000 make
    // directA true and directB false. So a is read plainly at position, while b is read through
    // the segment.
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte into double results. It runs after both input buffers for the chunk are
  /// filled and before the chunk is written.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, double[] result, int count) {
  }

  // char : byte : float
  private void ApplyCharByteToFloat(char[] a, byte[] b, float[] result) {
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    // If Cancellation is already set on entry, the body never runs and Output receives no writes.
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte into float results. The base body performs no work.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, float[] result, int count) {
  }

  // char : byte : decimal
  private void ApplyCharByteToDecimal(char[] a, byte[] b, decimal[] result) {
    // Each input gets its own offset and direct flag, so one input can be read directly while the
    // other goes through IndexSegment.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      // The remainder shrinks by exactly count each pass, so the loop ends with position equal to
      // Length unless Cancellation stops it earlier.
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and byte into decimal results. A deriving class overrides it to produce the
  /// decimal value for each of the count elements.
  /// </summary>
  internal virtual void Combine(char[] a, byte[] b, decimal[] result, int count) {
  }

  // char : char : long
  private void ApplyCharCharToLong(char[] a, char[] b, long[] result) {
    // Both operands are char here. The offsets and direct flags are still worked out separately
    // for Inputs[0] and Inputs[1], because their Counts can differ.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      // Example: Length 300000 gives three full passes of 100000, written at positions 0, 100000
      // and 200000.
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for a pair of char operands producing long results; the base leaves result unchanged.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, long[] result, int count) {
  }

  // char : char : int
  private void ApplyCharCharToInt(char[] a, char[] b, int[] result) {
    bool useIndex=this.IndexSegment!=null;
    // With no IndexSegment and both Counts equal to Range.Length, both offsets are 0 and every
    // read starts at position itself.
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into int results. It is called with count as the number of valid
  /// entries in a and b.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, int[] result, int count) {
  }

  // char : char : short
  private void ApplyCharCharToShort(char[] a, char[] b, short[] result) {
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    // Under an index, an input whose Count equals the segment's Count is read at position with no
    // offset, because the offset is 0 whenever an index is present.
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into short results. Values outside -32768 to 32767 cannot be stored
  /// in result.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, short[] result, int count) {
  }

  // char : char : sbyte
  private void ApplyCharCharToSByte(char[] a, char[] b, sbyte[] result) {
    // The loop sequence per chunk is read a, read b, Combine, write. Reordering it would hand
    // Combine stale data from the previous pass.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into sbyte results. The base body writes nothing.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, sbyte[] result, int count) {
  }

  // char : char : byte
  private void ApplyCharCharToByte(char[] a, char[] b, byte[] result) {
    // Inputs[0] and Inputs[1] are addressed independently. A shorter input matching Range.Length
    // reads from 0 while a longer one reads from StartPosition onward.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into byte results, where each stored value lies in 0 to 255.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, byte[] result, int count) {
  }

  // char : char : char
  private void ApplyCharCharToChar(char[] a, char[] b, char[] result) {
    // All three buffers share the element type char, but they remain separate parameters with
    // separate roles: two are read into and one is written out.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands producing char results, which Output then receives at the chunk's
  /// position.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, char[] result, int count) {
  }

  // char : char : double
  private void ApplyCharCharToDouble(char[] a, char[] b, double[] result) {
    // Same chunked flow, ending with a double result per element through the matching Combine
    // overload.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into double results.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, double[] result, int count) {
  }

  // char : char : float
  private void ApplyCharCharToFloat(char[] a, char[] b, float[] result) {
    // Example: Length 50 makes a single pass with count 50. Only a[0..49], b[0..49] and
    // result[0..49] are involved.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into float results. The base body leaves result as passed in.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, float[] result, int count) {
  }

  // char : char : decimal
  private void ApplyCharCharToDecimal(char[] a, char[] b, decimal[] result) {
    // Same addressing rules; the output type is decimal.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for two char operands into decimal results.
  /// </summary>
  internal virtual void Combine(char[] a, char[] b, decimal[] result, int count) {
  }

  // char : double : long
  private void ApplyCharDoubleToLong(char[] a, double[] b, long[] result) {
    // The first operand is char and the second double. The per-input offset and direct-read rules
    // stay the same as for the other type pairs.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      // Each pass reads at most 100000 doubles into b, and the final pass reads only the
      // remainder.
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into long results. A double operand can carry fractions or values
  /// beyond long, so any conversion in an override has to deal with them.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, long[] result, int count) {
  }

  // char : double : int
  private void ApplyCharDoubleToInt(char[] a, double[] b, int[] result) {
    // Same read-combine-write loop, with int results.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into int results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, int[] result, int count) {
  }

  // char : double : short
  private void ApplyCharDoubleToShort(char[] a, double[] b, short[] result) {
    // The offsets use the same rule: 0 under an index or when Count equals Range.Length, otherwise
    // Range.StartPosition.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into short results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, short[] result, int count) {
  }

  // char : double : sbyte
  private void ApplyCharDoubleToSByte(char[] a, double[] b, sbyte[] result) {
    // Same loop; result entries are sbyte.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into sbyte results. The base body performs nothing.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, sbyte[] result, int count) {
  }

  // char : double : byte
  private void ApplyCharDoubleToByte(char[] a, double[] b, byte[] result) {
    // Same loop; result entries are byte.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into byte results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, byte[] result, int count) {
  }

  // char : double : char
  private void ApplyCharDoubleToChar(char[] a, double[] b, char[] result) {
    // Same loop; result entries are char.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into char results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, char[] result, int count) {
  }

  // char : double : double
  private void ApplyCharDoubleToDouble(char[] a, double[] b, double[] result) {
    // Same loop; here both b and result are double arrays.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into double results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, double[] result, int count) {
  }

  // char : double : float
  private void ApplyCharDoubleToFloat(char[] a, double[] b, float[] result) {
    // Same loop; result entries are float.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into float results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, float[] result, int count) {
  }

  // char : double : decimal
  private void ApplyCharDoubleToDecimal(char[] a, double[] b, decimal[] result) {
    // Same loop; result entries are decimal.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and double into decimal results.
  /// </summary>
  internal virtual void Combine(char[] a, double[] b, decimal[] result, int count) {
  }

  // char : float : long
  private void ApplyCharFloatToLong(char[] a, float[] b, long[] result) {
    // The second operand is float from here on. The addressing and chunking rules do not change.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and float into long results.
  /// </summary>
  internal virtual void Combine(char[] a, float[] b, long[] result, int count) {
  }

  // char : float : int
  private void ApplyCharFloatToInt(char[] a, float[] b, int[] result) {
    // Same loop; result entries are int.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and float into int results.
  /// </summary>
  internal virtual void Combine(char[] a, float[] b, int[] result, int count) {
  }

  // char : float : short
  private void ApplyCharFloatToShort(char[] a, float[] b, short[] result) {
    // Same loop; result entries are short.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and float into short results.
  /// </summary>
  internal virtual void Combine(char[] a, float[] b, short[] result, int count) {
  }

  // char : float : sbyte
  private void ApplyCharFloatToSByte(char[] a, float[] b, sbyte[] result) {
    // Same loop; result entries are sbyte.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and float into sbyte results.
  /// </summary>
  internal virtual void Combine(char[] a, float[] b, sbyte[] result, int count) {
  }

  // char : float : byte
  private void ApplyCharFloatToByte(char[] a, float[] b, byte[] result) {
    // Same loop, producing byte results. A cancel between chunks again leaves earlier chunks
    // written.
    bool useIndex=this.IndexSegment!=null;
    long offsetA=useIndex||this.Inputs[0].Count==this.Range.Length?0:this.Range.StartPosition;
    long offsetB=useIndex||this.Inputs[1].Count==this.Range.Length?0:this.Range.StartPosition;
    bool directA=!useIndex||this.Inputs[0].Count==this.IndexSegment.Count;
    bool directB=!useIndex||this.Inputs[1].Count==this.IndexSegment.Count;

    long position=0;
    while (position<this.Length&&!this.Cancellation) {
      int count=(int)System.Math.Min(this.Length-position,100000);
      if (directA) {
        this.Inputs[0].ReadArray(position+offsetA,a,count);
      } else {
        this.Inputs[0].ReadArray(this.IndexSegment,position,a,count);
      }
      if (directB) {
        this.Inputs[1].ReadArray(position+offsetB,b,count);
      } else {
        this.Inputs[1].ReadArray(this.IndexSegment,position,b,count);
      }
      this.Combine(a,b,result,count);
      this.Output.WriteArray(position,result,count);
      position+=count;
    }
  }
  /// <summary>
  /// Hook for char and float into byte results. The empty base leaves result untouched, so an
  /// override supplies the values.
  /// </summary>
  internal virtual void Combine(char[] a, float[] b, byte[] result, int count) {
  }
}
