namespace C1.DataEngine
{
using System.Configuration.Assemblies;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.SymbolStore;
using System.Drawing.Imaging;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;
using System.Xml.Serialization;
using E = C1.DataEngine.External;

    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers = true)]
    internal class Mod : C1.DataEngine.Operation
    {
        public Mod(Column[] columns, Column resultColumn)
            : base(columns, resultColumn)
        {
            _name = "Mod";
        }

        public Mod(string[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            _name = "Mod";
        }


		internal override void Op(long[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(long[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (int)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (int)values[j][i];
			}
		}

		internal override void Op(long[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(long[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(long[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(long[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(long[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(long[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(int[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(int[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(int[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(int[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(int[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(int[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(int[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(int[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(short[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(short[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(short[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(short[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(short[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(short[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(short[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(short[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(byte[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(byte[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(byte[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(char[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (long)values[j][i];
			}
		}

		internal override void Op(char[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (int)values[j][i];
			}
		}

		internal override void Op(char[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(char[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(char[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(char[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(char[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(char[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(double[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (long)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (long)values[j][i];
			}
		}

		internal override void Op(double[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (int)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (int)values[j][i];
			}
		}

		internal override void Op(double[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(double[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(double[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(double[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(double[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (float)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (float)values[j][i];
			}
		}

		internal override void Op(double[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(float[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (long)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (long)values[j][i];
			}
		}

		internal override void Op(float[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (int)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (int)values[j][i];
			}
		}

		internal override void Op(float[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(float[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(float[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(float[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}

		internal override void Op(float[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (float)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (float)values[j][i];
			}
		}

		internal override void Op(float[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (decimal)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (decimal)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, long[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (long)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (long)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, int[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (int)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (int)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, short[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (short)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (short)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, byte[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (byte)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (byte)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, char[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (char)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (char)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, double[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (double)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (double)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, float[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = (float)values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= (float)values[j][i];
			}
		}

		internal override void Op(decimal[][] values, decimal[] res, int count)
		{
			for (int i = 0; i <  count; i++)
			{
				res[i] = values[0][i];
				for (int j = 1; j < values.Length; j++)
					res[i] %= values[j][i];
			}
		}
    }

}
