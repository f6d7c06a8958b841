/*
 * Looks up cosine, sine and tangent for whole degrees in 360-entry tables, each built on first use
 * and indexed by the angle reduced to 0–359.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	internal class TrigTables
	{
		static double[] mcos = null;
		static double[] msin = null;
		static double[] mtan = null;

		#region Micellaneous

		public static double Cosine(int angle) 
		{
			if (mcos == null) 
			{
				// Entry i holds the value for i degrees, converted to radians.
				mcos = new double[360];
				for (int i = 0; i < 360; i++)
					mcos[i] = System.Math.Cos(i*System.Math.PI/180);
			}
			// The C# remainder keeps the sign, so -90 % 360 is -90, and adding 360 gives index
			// 270.
			angle %= 360;
			if (angle < 0) angle += 360;
			return mcos[angle];
		}

		public static double Sine(int angle) 
		{
			if (msin == null) 
			{
				msin = new double[360];
				for (int i = 0; i < 360; i++)
					msin[i] = System.Math.Sin(i*System.Math.PI/180);
			}
			angle %= 360;
			if (angle < 0) angle += 360;
			return msin[angle];
		}

		public static double Tangent(int angle) 
		{
			if (mtan == null) 
			{
				mtan = new double[360];
				for (int i = 0; i < 360; i++)
					mtan[i] = System.Math.Tan(i*System.Math.PI/180);
			}
			angle %= 360;
			if (angle < 0) angle += 360;
			return mtan[angle];
		}
		#endregion

	}
}
