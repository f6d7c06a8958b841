/*
 * Returns the cosine, sine and tangent of whole-degree angles from 360-entry tables, each built
 * the first time its function is called.
 */
using System;
namespace C1.Win.DorviRoBase
{
	internal class TrigLookup
	{
		private static double[] cosineTable;
		private static double[] sineTable;
		private static double[] tangentTable;
		public static double Cosine(int degrees)
		{
			if (cosineTable == null)
			{
				cosineTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					cosineTable[i] = Math.Cos((double)i * 3.141592653589793 / 180.0);
				}
			}
			// Reduces any angle into 0..359. C# % keeps the sign, so -90 stays -90 and adding 360
			// gives 270, while 725 gives 5.
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return cosineTable[degrees];
		}
		public static double Sine(int degrees)
		{
			if (sineTable == null)
			{
				sineTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					sineTable[i] = Math.Sin((double)i * 3.141592653589793 / 180.0);
				}
			}
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return sineTable[degrees];
		}
		public static double Tangent(int degrees)
		{
			if (tangentTable == null)
			{
				tangentTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					tangentTable[i] = Math.Tan((double)i * 3.141592653589793 / 180.0);
				}
			}
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return tangentTable[degrees];
		}
	}
}
