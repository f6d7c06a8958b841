using System;
using System.Globalization;
using System.Linq;
using System.Text;
#if !EV2
#else
using DorviRo;
#endif

#if WPF
using WPF = System.Windows;
#endif

namespace C1.Win.FlexReport.Chart
{
	internal static class ChartUtils
	{
		public static string DoubleArrayToString(double[] dArray, char delim, string fmt)
		{
			if (dArray == null || dArray.Length == 0)
				return string.Empty;

			var sb = new StringBuilder();
			int l = dArray.Length;
			sb.Append(dArray[0].ToString(fmt, CultureInfo.InvariantCulture));

			for (int i = 1; i < l; i++)
			{
				sb.Append(delim);
				sb.Append(dArray[i].ToString(fmt, CultureInfo.InvariantCulture));
			}

			return sb.ToString();
		}

		public static double[] StringToDoubleArray(string dataString, char delim)
		{
			if (string.IsNullOrEmpty(dataString))
				return null;

			double[] l = null;

			string[] ss = dataString.Split(new char[] { delim }, StringSplitOptions.RemoveEmptyEntries);
			

			int c = ss.Length;
			l = new double[c];
			for (int i = 0; i < c; i++)
				double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out l[i]);

			return l;
		}
	}
}
