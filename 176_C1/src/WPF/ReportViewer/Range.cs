using System;
#if WPF
using System.Windows;
using System.Windows.Controls;
#else
using C1.Silverlight;
using System.Windows;
using System.Windows.Controls;
#endif
using C1.WPF;

namespace C1.WPF.ReportViewer
{
	internal class Range
	{
		public int StartRow { get; set; }
		public int EndRow { get; set; }
		public int StartColumn { get; set; }
		public int EndColumn { get; set; }

		public Range(int startRow, int endRow, int startColumn, int endColumn)
		{
			this.StartColumn = startColumn;
			this.EndRow = endRow;
			this.StartRow = startRow;
			this.EndColumn = endColumn;
		}
	}
}
