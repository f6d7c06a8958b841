using System;
using System.Windows.Forms;

namespace C1.TalleRen
{
	/// <summary>
	/// The <see cref="TalleRen.Error"/> event's event arguments.
	/// </summary>
	public class ReportEventArgs : EventArgs
	{
		/// <summary>
		/// Page in which the error occurred.
		/// </summary>
		public readonly int Page;

		/// <summary>
		/// Section in which the error occurred.
		/// </summary>
		public readonly SectionTypeEnum Section;

		/// <summary>
		/// Exception relating to the error.
		/// </summary>
		public readonly Exception Exception;

		/// <summary>
		/// Determines whether the error has been handled.
		/// </summary>
		public bool Handled;

		/// <summary>
		/// Text related to the error.
		/// </summary>
		public string Text;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEventArgs"/>.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="e"></param>
		/// <param name="fatal"></param>
		internal ReportEventArgs(int page, Exception e, bool fatal)
		{
			Page = page;
			Exception = e;
			Handled = !fatal;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEventArgs"/>.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="section"></param>
		internal ReportEventArgs(int page, int section)
		{
			Page = page;
			Section = (SectionTypeEnum)section;
			Exception = null;
			Handled = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEventArgs"/>.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="section"></param>
		/// <param name="text"></param>
		internal ReportEventArgs(int page, int section, string text)
		{
			Page = page;
			Section = (SectionTypeEnum)section;
			Exception = null;
			Handled = false;
			Text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEventArgs"/>.
		/// </summary>
		/// <param name="page"></param>
		internal ReportEventArgs(int page)
		{
			Page = page;
			Section = SectionTypeEnum.Undefined;
			Exception = null;
			Handled = false;
		}

	}
}
