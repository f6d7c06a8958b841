/*
 * Returns sine, cosine and tangent for whole degrees from 360-entry tables, each filled on its
 * first call.
 */
using System;

namespace C1.Win.DorviRoBase
{
	internal class TrigLookup
	{
		private static double[] cosTable = null;

		private static double[] sinTable = null;

		private static double[] tanTable = null;

		public static double Cos(int degrees)
		{
			if (cosTable == null)
			{
				cosTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					cosTable[i] = Math.Cos(i * Math.PI / 180d);
				}
			}
			// Folds any angle into 0..359 so it indexes the table: -90 % 360 is -90, and adding
			// 360 gives 270; 725 gives 5.
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return cosTable[degrees];
		}

		public static double Sin(int degrees)
		{
			if (sinTable == null)
			{
				sinTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					sinTable[i] = Math.Sin(i * Math.PI / 180d);
				}
			}
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return sinTable[degrees];
		}

		public static double Tan(int degrees)
		{
			if (tanTable == null)
			{
				tanTable = new double[360];
				for (int i = 0; i < 360; i++)
				{
					tanTable[i] = Math.Tan(i * Math.PI / 180d);
				}
			}
			degrees %= 360;
			if (degrees < 0)
			{
				degrees += 360;
			}
			return tanTable[degrees];
		}

		public TrigLookup()
		{
		}
	}
}
