// Written from its callers (MisaVia's context menu, the appointment form, culture changes): the schedule's
// printing information. Printing drives the print document library through a PrintDocumentWrapper that stands in no
// part (nor do its print styles' document templates), so this PrintInfo finds that library absent: printing and
// preview are reported disabled, the menus leave their items out, and Print/Preview do nothing.
using System;
using System.Collections.Generic;
using C1.MisaVia;

namespace C1.MisaVia.Printing
{
	/// <summary>
	/// Holds the information used in printing the schedule.
	/// </summary>
	public class PrintInfo
	{
		private readonly global::C1.Win.MisaVia.MisaVia _schedule;
		private readonly List<PrintStyle> _printStyles = new List<PrintStyle>();
		private readonly Helper _previewHelper = new Helper();
		private readonly Helper _printDocumentHelper = new Helper();

		internal PrintInfo(C1.Win.MisaVia.MisaVia schedule)
		{
			_schedule = schedule;
		}

		/// <summary>Gets whether the print document library was loaded, so the schedule can be printed.</summary>
		public bool IsPrintingEnabled
		{
			get { return _printDocumentHelper.Loaded; }
		}

		/// <summary>Gets whether the print preview library was loaded.</summary>
		public bool IsPreviewEnabled
		{
			get { return IsPrintingEnabled && _previewHelper.Loaded; }
		}

		/// <summary>Gets the print styles.</summary>
		public IList<PrintStyle> PrintStyles
		{
			get { return _printStyles; }
		}

		internal Helper PreviewHelper
		{
			get { return _previewHelper; }
		}

		internal Helper PrintDocumentHelper
		{
			get { return _printDocumentHelper; }
		}

		/// <summary>Prints the schedule (nothing without the print document library).</summary>
		public void Print()
		{
			if (!IsPrintingEnabled)
				return;
			var args = new System.ComponentModel.CancelEventArgs();
			_schedule.OnBeforePrint(_schedule, args);
		}

		/// <summary>Previews the schedule (nothing without the print preview library).</summary>
		public void Preview()
		{
			if (!IsPreviewEnabled)
				return;
			var args = new System.ComponentModel.CancelEventArgs();
			_schedule.OnBeforePrintPreview(_schedule, args);
		}

		/// <summary>Prints the appointment.</summary>
		public void Print(Appointment appointment)
		{
			Print();
		}

		/// <summary>Previews the appointment.</summary>
		public void Preview(Appointment appointment)
		{
			Preview();
		}

		/// <summary>Holds a loaded print library; none loads here.</summary>
		internal sealed class Helper : IDisposable
		{
			internal bool Loaded
			{
				get { return false; }
			}

			public void Dispose()
			{
			}
		}
	}

	/// <summary>A print style: its description and the name shown in the culture of the schedule.</summary>
	public class PrintStyle
	{
		/// <summary>Gets or sets the description (the key of its display name).</summary>
		public string Description { get; set; }

		/// <summary>Gets or sets the name shown.</summary>
		public string DisplayName { get; set; }
	}
}
