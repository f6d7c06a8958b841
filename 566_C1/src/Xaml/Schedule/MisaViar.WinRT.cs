using System;
using System.Collections.Generic;
using System.Windows;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Core;
using Windows.System.Threading;
using System.IO;
using C1.MisaVia;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI.Popups;
using System.Runtime.CompilerServices;
using Windows.Storage.Provider;

namespace C1.Xaml.Schedule
{
	public partial class MisaViar
	{
		// Going to destroy this control
		internal void PrepareForDetach()
		{
			this.Loaded -= this.OnLoaded;
			this.Unloaded -= this.OnUnloaded;

			// Cancel a pending rebuild so it cannot run against a control being torn down.
			if(this._rebuildOp != null)
			{
				this._rebuildOp.Cancel();
				this._rebuildOp = null;
			}
			// Clear the flag too, otherwise a later load or layout pass could start a rebuild
			// again.
			this._rebuildNeeded = false;
			this.StopAnimationTimer();
		}

		// Force to rebuild allocation info
		internal void RebuildAllocation(ScheduleChangeTypeEnum changeType)
		{
			this.InvalidateAllocationInfo(changeType);

			// Layout is only recomputed immediately when loaded; otherwise the invalidated info is
			// rebuilt later.
			if (this.IsElementLoaded(this))
				this.EnsureAppointmentsAllocation();
		}

		// Repaint the area under specified point
		internal void NeedRepaintIntersection(Point p)
		{
			// Fake member for WinRT. We always repaint whole object
			this.NeedRepaintByInvalidateAllocationInfo(ScheduleChangeTypeEnum.None, AppointmentsRebuildReasons.NotNeeded, true);
		}

		/// <summary>
		/// Starts or stops AppointmentTimer and sets it's Interval depending on the current scroll position
		/// </summary>
		internal void UpdateAppointmentsTimerState()
		{
			// Fake member. Not used in this version
		}

		/// <summary>
		/// Each format info follows its own view option's culture name, so the two may differ.
		/// </summary>
		private void GetCultureInfo(out System.Globalization.DateTimeFormatInfo faDtfi, out System.Globalization.DateTimeFormatInfo dpDtfi)
		{
			faDtfi = new System.Globalization.CultureInfo(this.WeekViewData.FirstAppointmentFormatOptions.Culture).DateTimeFormat;
			dpDtfi = new System.Globalization.CultureInfo(this.DayViewData.DayPeriodFormatOptions.Culture).DateTimeFormat;
		}

		/// <summary>
		/// Scheduler doesn't have such functionality in this platform
		/// </summary>
		protected internal ICoverPane CoverPane
		{
			get { return null; }
		}

		#region Event/Creation handlers

		private void OnPresentersChanged()
		{
		}

		// Common for a scheduler and AppointmentForm handlers
		internal void OnDecisionHandlers()
		{
		}
		#endregion


		#region Implementation of ICoveredControl

		/// <summary>
		/// Scheduler doesn't have such functionality in this platform
		/// </summary>
		void ICoverPaneHostControl.AddCover(UIElement content)
		{
		}

		/// <summary>
		/// Scheduler doesn't have such functionality in this platform
		/// </summary>
		void ICoverPaneHostControl.RemoveCover(UIElement content)
		{
		}

		#endregion // Implementation of ICoveredControl

#pragma warning disable 1998 // This async method lacks 'await' operators and will run synchronously
		private async void ImportAsyncHelper()
		{
			var picker = new FileOpenPicker();
			picker.FileTypeFilter.Add(".xml");
			picker.FileTypeFilter.Add(".ics");
			picker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
			// Shared with export so both pickers reopen in the folder last used by either.
			picker.SettingsIdentifier = "MisaViarImportExportFolder";
			// Null when the user cancels the picker; nothing is imported then.
			StorageFile file = await picker.PickSingleFileAsync();
			if (file != null)
			{
				string fileType = file.FileType;
				var fileFormat = FileFormatEnum.XML;
				// Any other extension keeps the XML default chosen above.
				switch (fileType)
				{
					case ".xml":
						fileFormat = FileFormatEnum.XML;
						break;
					case ".ics":
						fileFormat = FileFormatEnum.iCal;
						break;
				}

				try
				{
					using (var stream = await file.OpenStreamForReadAsync())
					{
						await this.DataStorage.ImportAsync(stream, fileFormat);
					}
				}
				catch (FileNotFoundException ex)
				{
					this.ShowErrorMessage(ex.Message);
				}
				catch (Exception)
				{
					// Any other import failure shows a generic localized message rather than the
					// exception text.
					this.ShowErrorMessage(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.ImportError);
				}
			}
		}

		private async void ExportAsyncHelper(object parameter)
		{
			var picker = new FileSavePicker();
			picker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
			picker.SettingsIdentifier = "MisaViarImportExportFolder";
			picker.FileTypeChoices.Add("Xml", new List<string> { ".xml" });
			picker.FileTypeChoices.Add("iCal", new List<string> { ".ics" });
			picker.SuggestedFileName = "MisaVia";
			// Passing one Appointment exports only that appointment and suggests a file name
			// derived from it instead of the default.
			Appointment oneApp = parameter as Appointment;
			if (oneApp != null)
			{
				var appList = new List<Appointment>();
				appList.Add(oneApp);
				picker.SuggestedFileName = oneApp.GetFileName();
				parameter = appList;
			}

			StorageFile file = await picker.PickSaveFileAsync();
			if (file != null)
			{
				string fileType = file.FileType;
				var fileFormat = FileFormatEnum.XML;
				switch (fileType)
				{
					case ".xml":
						fileFormat = FileFormatEnum.XML;
						break;
					case ".ics":
						fileFormat = FileFormatEnum.iCal;
						break;
				}

				// Prevent updates to the file until updates are 
				// finalized with call to CompleteUpdatesAsync.
				CachedFileManager.DeferUpdates(file);

				// A single appointment was wrapped into a list above, so this is non-null for one
				// appointment or a caller-supplied list, and null means export the whole storage.
				var appList = parameter as IList<Appointment>;

				try
				{
					using (var fileStream = await file.OpenStreamForWriteAsync())
					{
						// Truncate first: a stream opened for write over an existing, longer file
						// keeps its old tail bytes after the newly exported data.
						fileStream.SetLength(0);
						if (appList != null)
							await this._dataStorage.ExportAsync(fileStream, appList, fileFormat);
						else
							await this._dataStorage.ExportAsync(fileStream, fileFormat);
					}
				}
				catch (Exception ex)
				{
					this.ShowErrorMessage(ex.Message);
				}

				// Let Windows know that we're finished changing the file so
				// the other app can update the remote version of the file.
				// Completing updates may require Windows to ask for user input.
				await CachedFileManager.CompleteUpdatesAsync(file);
			}
		}
#pragma warning restore 1998

	}

}
namespace C1.Xaml.Schedule
{
	// Extensions to public classes
	partial class MisaViar
	{
        /// <summary>
        /// Returns today's date, recomputing it only when the year or day-of-year of DateTime.Now
        /// differs from the cached pair, so repeated calls within one day return the same DateTime
        /// without taking Date again. Both fields are compared because day-of-year alone repeats
        /// across years (1 January is day 1 every year).
        /// </summary>
        private DateTime GetCachedToday()
        {
            var now = DateTime.Now;
            if (this._cachedTodayYear == now.Year && this._cachedTodayDoy == now.DayOfYear)
                return this._cachedToday;

            this._cachedTodayYear = now.Year;
            this._cachedTodayDoy = now.DayOfYear;
            return this._cachedToday = now.Date;
        }
    }
}
