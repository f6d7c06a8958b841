namespace C1.DataEngine
{
	using SmartAssembly.Attributes;
#if !ClientProfile && !SILVERLIGHT
	/// <summary>
	/// The operation.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscateType]
#endif
	internal class Div : Operation
    {
        /// <summary>
        /// The operation.
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="resultColumn"></param>
        public Div(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn) { _name = "Div"; }

				/// <summary>
				/// The operation.
				/// </summary>
				public Div() { _name = "Div"; }

        internal override void Op(long[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (int)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (int)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (int)values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (short)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (short)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (short)values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (sbyte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (sbyte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (sbyte)values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (byte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (byte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (byte)values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (char)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (char)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (char)values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(long[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (short)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (short)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (short)values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (sbyte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (sbyte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (sbyte)values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (byte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (byte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (byte)values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (char)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (char)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (char)values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(int[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (sbyte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (sbyte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (sbyte)values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (byte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (byte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (byte)values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (char)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (char)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (char)values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(short[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (byte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (byte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (byte)values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (char)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (char)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (char)values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(sbyte[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (long)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (long)values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (sbyte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (sbyte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (sbyte)values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (char)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (char)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (char)values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(byte[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (long)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (long)values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (short)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (short)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (short)values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (sbyte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (sbyte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (sbyte)values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (byte)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (byte)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (byte)values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(char[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(double[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (long)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (long)q;
            }
          }
        }

        internal override void Op(double[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (int)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (int)q;
            }
          }
        }

        internal override void Op(double[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (short)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (short)q;
            }
          }
        }

        internal override void Op(double[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (sbyte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (sbyte)q;
            }
          }
        }

        internal override void Op(double[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (byte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (byte)q;
            }
          }
        }

        internal override void Op(double[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                double q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (char)(ushort)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              double q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (char)(ushort)q;
            }
          }
        }

        internal override void Op(double[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (double)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (double)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (double)values[j][i];
              }
            }
          }
        }

        internal override void Op(double[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (float)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (float)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (float)values[j][i];
              }
            }
          }
        }

        internal override void Op(double[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(float[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (long)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (long)q;
            }
          }
        }

        internal override void Op(float[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (int)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (int)q;
            }
          }
        }

        internal override void Op(float[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (short)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (short)q;
            }
          }
        }

        internal override void Op(float[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (sbyte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (sbyte)q;
            }
          }
        }

        internal override void Op(float[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (byte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (byte)q;
            }
          }
        }

        internal override void Op(float[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                float q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (char)(ushort)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              float q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (char)(ushort)q;
            }
          }
        }

        internal override void Op(float[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }

        internal override void Op(float[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (float)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (float)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (float)values[j][i];
              }
            }
          }
        }

        internal override void Op(float[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (decimal)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (decimal)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (decimal)values[j][i];
              }
            }
          }
        }

        internal override void Op(decimal[][] values, long[] res, int count)
        {
          if (_allowNull)
          {
            long nullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (long)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (long)q;
            }
          }
        }

        internal override void Op(decimal[][] values, int[] res, int count)
        {
          if (_allowNull)
          {
            int nullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (int)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (int)q;
            }
          }
        }

        internal override void Op(decimal[][] values, short[] res, int count)
        {
          if (_allowNull)
          {
            short nullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (short)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (short)q;
            }
          }
        }

        internal override void Op(decimal[][] values, sbyte[] res, int count)
        {
          if (_allowNull)
          {
            sbyte nullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (sbyte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (sbyte)q;
            }
          }
        }

        internal override void Op(decimal[][] values, byte[] res, int count)
        {
          if (_allowNull)
          {
            byte nullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (byte)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (byte)q;
            }
          }
        }

        internal override void Op(decimal[][] values, char[] res, int count)
        {
          if (_allowNull)
          {
            char nullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                decimal q = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  q /= values[j][i];
                }
                res[i] = (char)q;
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              decimal q = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                q /= values[j][i];
              }
              res[i] = (char)q;
            }
          }
        }

        internal override void Op(decimal[][] values, double[] res, int count)
        {
          if (_allowNull)
          {
            double nullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (double)(double)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (double)(double)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (double)(double)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (double)(double)values[j][i];
              }
            }
          }
        }

        internal override void Op(decimal[][] values, float[] res, int count)
        {
          if (_allowNull)
          {
            float nullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = (float)(float)values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= (float)(float)values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = (float)(float)values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= (float)(float)values[j][i];
              }
            }
          }
        }

        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
          if (_allowNull)
          {
            decimal nullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              bool nulls = false;
              for (int j = 0; j < values.Length; ++j)
              {
                if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                {
                  res[i] = nullValue;
                  nulls = true;
                  break;
                }
              }
              if (!nulls)
              {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; ++j)
                {
                  res[i] /= values[j][i];
                }
              }
            }
          }
          else
          {
            for (int i = 0; i < count && !_cancelled; ++i)
            {
              res[i] = values[0][i];
              for (int j = 1; j < values.Length; ++j)
              {
                res[i] /= values[j][i];
              }
            }
          }
        }
    }
}
