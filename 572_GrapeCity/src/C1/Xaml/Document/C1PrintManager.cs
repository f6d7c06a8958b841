/*
 * Connects a document source to the Windows print system. ShowPrintUIAsync stores the dispatcher,
 * sets the starting page range from the options and subscribes to PrintTaskRequested before it
 * opens the system print UI. When a task is requested, the source callback runs on the UI thread.
 * There it hands the source to the derived class and sets up copies, orientation, media size and a
 * page-range choice with a text box for custom ranges. Option changes update _pageRange, and the
 * derived class is asked to redraw the preview only when the range actually changes.
 */
using C1.Silverlight.Document;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Graphics.Printing;
using Windows.Graphics.Printing.OptionDetails;
using Windows.UI.Core;



namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract partial class C1PrintManager
	{
		private const string c_IdPrintRange = "idPrintRange";
		private const string c_IdPrintAll = "idPrintAll";
		private const string c_IdPrintCustom = "idPrintCustom";
		private const string c_IdCustomRangeEdit = "idCustomRangeEdit";

		private BeldaTorSource _documentSource;
		private C1PrintOptions _options;
		private CoreDispatcher _dispatcher;
		private PrintManager _printManager;
		private OutputRange _pageRange;

		protected abstract void SetPrintDocumentSource(PrintTaskSourceRequestedArgs args);
		protected abstract void InvalidatePreview();


		/// <summary>
		/// Choosing "all" hides the range text box and resets the range. Choosing "custom" only
		/// shows the text box and leaves the range as it is until valid text arrives. Typed text is
		/// checked on the dispatcher against 1..PageCount. With 10 pages, a range inside 1–10
		/// clears the error text and becomes the range. Text outside that span, or text that fails
		/// to parse, sets ErrorText and keeps the previous range.
		/// </summary>
		private async void OnOptionDetailsOptionChanged(PrintTaskOptionDetails sender, PrintTaskOptionChangedEventArgs args)
		{
			var prev = _pageRange;

			var optionId = args.OptionId == null ? null : args.OptionId.ToString();
			var value = optionId == null ? null : sender.Options[optionId].Value.ToString();
			switch (optionId)
			{
				case c_IdPrintRange:
					switch (value)
					{
						case c_IdPrintAll:
							if (sender.DisplayedOptions.Contains(c_IdCustomRangeEdit))
								sender.DisplayedOptions.Remove(c_IdCustomRangeEdit);
							_pageRange = OutputRange.All;
							break;
						case c_IdPrintCustom:
							sender.DisplayedOptions.Add(c_IdCustomRangeEdit);
							break;
					}
					break;
				case c_IdCustomRangeEdit:
					await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
					{
						OutputRange pageRange;
						if (OutputRange.TryParse(value, out pageRange))
						{
							if (pageRange.InRange(1, DocumentSource.PageCount))
							{
								sender.Options[optionId].ErrorText = string.Empty;
								_pageRange = pageRange;
							}
							else
								sender.Options[optionId].ErrorText = string.Format(Strings.PageRangeOutOfRange, value, DocumentSource.PageCount);
						}
						else
							sender.Options[optionId].ErrorText = string.Format(Strings.PageRangeSyntaxError, value);
					});
					break;
			}
			// This runs after the awaited dispatcher call, so a custom range that was accepted is
			// already stored when the comparison is made.
			if (!prev.Equals(_pageRange))
				InvalidatePreview();
		}
		private void OnPrintManagerPrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs args)
		{
			// The job name falls back from the options name to the document name, then to a
			// default string.
			string printJobName = this._options.PrintJobName;
			if (string.IsNullOrEmpty(printJobName))
			{
				printJobName = this._documentSource.DocumentName;
				if (string.IsNullOrEmpty(printJobName))
				{
					printJobName = Strings.DefaultPrintJobName;
				}
			}

			PrintTask printTask = null;
			printTask = args.Request.CreatePrintTask(printJobName, async delegate (PrintTaskSourceRequestedArgs requestArgs)
			{
				// The deferral keeps the source request open until the dispatcher callback has set
				// the document source and options; it is completed at the end of that callback.
				var deferral = requestArgs.GetDeferral();

				// defer to UI thread
				await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
				{
					printTask.Completed += OnPrintTaskCompleted;
					this.SetPrintDocumentSource(requestArgs);
					var details = PrintTaskOptionDetails.GetFromPrintTaskOptions(printTask.Options);
					details.DisplayedOptions.Clear();

					C1PageSettings ps = this._options.PageSettings;
					// Page settings from the print options take precedence over the document's own
					// settings.
					if (ps == null) ps = this._documentSource.PageSettings;

					// configure print setup page
					details.DisplayedOptions.Add(StandardPrintTaskOptions.Copies);

					details.DisplayedOptions.Add(StandardPrintTaskOptions.Orientation);
					PrintOrientation orientation = ps.Landscape ? PrintOrientation.Landscape : PrintOrientation.Portrait;
					details.Options[StandardPrintTaskOptions.Orientation].TrySetValue(orientation);

					details.DisplayedOptions.Add(StandardPrintTaskOptions.MediaSize);
					details.Options[StandardPrintTaskOptions.MediaSize].TrySetValue(ps.PaperSize);

					PrintCustomItemListOptionDetails rangeOptions = details.CreateItemListOption(c_IdPrintRange, C1.Silverlight.Document.Resources.BeldaTor_XamlStrings.PrintOptionsPagesCaption);
					rangeOptions.AddItem(c_IdPrintAll, C1.Silverlight.Document.Resources.BeldaTor_XamlStrings.PrintOptionsPrintAllPagesItem);
					rangeOptions.AddItem(c_IdPrintCustom, C1.Silverlight.Document.Resources.BeldaTor_XamlStrings.PrintOptionsPrintCustomRangeItem);

					details.DisplayedOptions.Add(c_IdPrintRange);
					// The text option is created here but added to the displayed options only when
					// "custom" is chosen.
					details.CreateTextOption(c_IdCustomRangeEdit, C1.Silverlight.Document.Resources.BeldaTor_XamlStrings.PrintOptionsRangeCaption);

					details.OptionChanged += OnOptionDetailsOptionChanged;
					deferral.Complete();
				});
			});
		}

		internal OutputRange PageRange
		{
			get { return _pageRange; }
		}
		internal CoreDispatcher Dispatcher
		{
			get { return _dispatcher; }
		}

		protected bool OnLongOperation(double complete, bool canCancel)
		{
			return this._documentSource.OnLongOperation(complete, canCancel);
		}

		public BeldaTorSource DocumentSource
		{
			get { return _documentSource; }
			set { _documentSource = value; }
		}
		public C1PrintOptions Options
		{
			get { return _options; }
			set { _options = value; }
		}

		public async Task ShowPrintUIAsync(PrintManager printManager, CoreDispatcher dispatcher)
		{
			_dispatcher = dispatcher;
			// A null output range in the options means all pages.
			_pageRange = (this._options.OutputRange == null) ? OutputRange.All : this._options.OutputRange;

			this._printManager = printManager;
			// The handler must be attached before the UI is shown so that it receives the task
			// request the UI raises.
			printManager.PrintTaskRequested += OnPrintManagerPrintTaskRequested;

			await PrintManager.ShowPrintUIAsync();
		}
	}
}
