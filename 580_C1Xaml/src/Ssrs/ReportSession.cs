// Written from its callers (the SSRS document source and its exporters, 446; the SSRS viewer, 540), as no part holds
// it: a report's session on the report server, over the ReportExecution2005 service as ServerConnection reaches
// ReportService2005. It opens a report (by path, as a drill-through from another execution, or by an existing
// execution's identifier), keeps the execution's identifier, parameters and default page layout, sends parameter values,
// renders pages or the whole report in a format, and asks for the document map, bookmarks, sorting and toggles.
using System;
using System.Globalization;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using C1.Xaml.ImportServices.ReportExecutionXaml;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// A report's session (one execution of a report) on a report server.
	/// </summary>
	public class ReportSession : ConnectionBase
	{
		/// <summary>
		/// The formats a report's pages are rendered in.
		/// </summary>
		public enum ReportFormat
		{
			/// <summary>Report Page Layout, the server's page records.</summary>
			Rpl,
			/// <summary>A Windows metafile a page.</summary>
			Emf,
			/// <summary>A PDF document.</summary>
			Pdf,
		}

		private ChannelFactory<ReportExecutionServiceSoapChannel> _reportExecutionFactory;
		private ReportAddressBase _reportAddress;
		private string _executionID;
		private string _reportPath;
		private ReportParameter[] _parameters;
		private PageLayout _defaultPageLayout;
		private string _paginatedAs;

		private ChannelWrapper<ReportExecutionServiceSoapChannel> CreateReportExecution()
		{
			lock (this)
			{
				if (_reportExecutionFactory == null)
					return new ChannelWrapper<ReportExecutionServiceSoapChannel>();
				return new ChannelWrapper<ReportExecutionServiceSoapChannel>(_reportExecutionFactory.CreateChannel());
			}
		}

		/// <summary>
		/// Releases all resources used by the session.
		/// </summary>
		public override void Dispose()
		{
			lock (this)
			{
				DisposeFactory(ref _reportExecutionFactory);
			}
		}

		/// <summary>
		/// Provides connection configuration details; the report is opened again after it.
		/// </summary>
		public override void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			base.SetConnectionOptions(reportServer, connectionOptions);

			lock (this)
			{
				DisposeFactory(ref _reportExecutionFactory);
				_reportExecutionFactory = new ChannelFactory<ReportExecutionServiceSoapChannel>(
					CreateBinding(),
					new EndpointAddress(Combine(reportServer, c_ReportExecution)));
				SetupClientCredentials(_reportExecutionFactory.Credentials);
				_executionID = null;
			}
		}

		// Calls the service in the execution (none before one is opened) and waits for the answer.
		private T Call<T>(string executionId, Func<ReportExecutionServiceSoapChannel, Task<T>> call, CancellationToken cancellationToken)
		{
			using (var reportExecution = CreateReportExecution())
			{
				if (reportExecution.Channel == null)
					throw new OperationCanceledException();
				try
				{
					using (executionId == null ? InitOperationContext(reportExecution.Channel) : InitOperationContext(reportExecution.Channel, executionId))
						return call(reportExecution.Channel).WaitAsync(cancellationToken).GetAwaiter().GetResult();
				}
				catch (OperationCanceledException)
				{
					reportExecution.Abort();
					throw;
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					throw;
				}
			}
		}

		private T Call<T>(Func<ReportExecutionServiceSoapChannel, Task<T>> call, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(_executionID))
				throw new InvalidOperationException();
			return Call(_executionID, call, cancellationToken);
		}

		private void SetExecutionInfo(ExecutionInfo info)
		{
			_executionID = info.ExecutionID;
			_reportPath = info.ReportPath;
			_parameters = info.Parameters ?? new ReportParameter[0];
			_paginatedAs = null;
			var layout = new PageLayout();
			var settings = info.ReportPageSettings;
			if (settings != null && settings.PaperSize != null)
			{
				layout.PageWidth = settings.PaperSize.Width * 25.4;
				layout.PageHeight = settings.PaperSize.Height * 25.4;
			}
			if (settings != null && settings.Margins != null)
			{
				layout.MarginLeft = settings.Margins.Left * 25.4;
				layout.MarginTop = settings.Margins.Top * 25.4;
				layout.MarginRight = settings.Margins.Right * 25.4;
				layout.MarginBottom = settings.Margins.Bottom * 25.4;
			}
			_defaultPageLayout = layout;
		}

		/// <summary>
		/// Opens a report: loads it by its path, loads a drill-through target of an execution, or takes up an existing
		/// execution, and reads the execution's parameters and page layout.
		/// </summary>
		public void Open(ReportAddressBase reportAddress, CancellationToken cancellationToken)
		{
			ExecutionInfo info;
			var path = reportAddress as ReportAddress;
			var drillthrough = reportAddress as DrillthroughReportAddress;
			var session = reportAddress as SessionReportAddress;
			if (path != null)
				info = Call(null, c => c.LoadReportAsync(path.ReportPath, null), cancellationToken);
			else if (drillthrough != null)
				info = Call(drillthrough.ExecutionID, c => c.LoadDrillthroughTargetAsync(drillthrough.DrillthroughID), cancellationToken);
			else if (session != null)
				info = Call(session.SessionID, c => c.GetExecutionInfoAsync(), cancellationToken);
			else
				throw new ArgumentException();
			_reportAddress = reportAddress;
			SetExecutionInfo(info);
		}

		private ExecutionInfo SetParameters(ParameterValue[] values, CancellationToken cancellationToken)
		{
			return Call(c => c.SetExecutionParametersAsync(values, ActualLanguage.Name), cancellationToken);
		}

		/// <summary>
		/// Sends parameter values and takes the parameters as the server then has them (their states, errors and
		/// dependent values).
		/// </summary>
		public void RefreshParameters(ParameterValue[] values, CancellationToken cancellationToken)
		{
			var info = SetParameters(values, cancellationToken);
			_parameters = info.Parameters ?? new ReportParameter[0];
			_paginatedAs = null;
		}

		/// <summary>
		/// Sets the execution's parameter values, which the pages rendered next show.
		/// </summary>
		public void ApplyParameterValues(ParameterValue[] values, CancellationToken cancellationToken)
		{
			SetExecutionInfo(SetParameters(values, cancellationToken));
		}

		private static string FormatName(ReportFormat format)
		{
			switch (format)
			{
				case ReportFormat.Rpl: return "RPL";
				case ReportFormat.Emf: return "IMAGE";
				default: return "PDF";
			}
		}

		private static void Add(StringBuilder sb, string tag, object value)
		{
			sb.AppendFormat(CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", tag, value);
		}

		// A length in millimetres, as the device information writes it ("12.5mm").
		private static void AddMm(StringBuilder sb, string tag, double millimetres)
		{
			sb.AppendFormat(CultureInfo.InvariantCulture, "<{0}>{1}mm</{0}>", tag, millimetres);
		}

		// The device information of a rendering: the pages (from a zero-based index; -1 is the whole report), the page
		// layout in millimetres, and the resolution.
		private static string GetDeviceInfo(int startPageIndex, int count, ReportFormat format, PageLayout pageLayout, int? dpiX, int? dpiY)
		{
			var sb = new StringBuilder("<DeviceInfo>");
			if (format == ReportFormat.Emf)
				Add(sb, "OutputFormat", "EMF");
			if (startPageIndex >= 0)
			{
				Add(sb, "StartPage", startPageIndex + 1);
				Add(sb, "EndPage", Math.Min((long)startPageIndex + count, int.MaxValue));
			}
			if (format == ReportFormat.Rpl)
			{
				Add(sb, "MeasureItems", "true");
				Add(sb, "SecondaryStreams", "Embedded");
				Add(sb, "RPLVersion", "10.3");
			}
			if (pageLayout != null)
			{
				AddMm(sb, "PageWidth", pageLayout.PageWidth);
				AddMm(sb, "PageHeight", pageLayout.PageHeight);
				AddMm(sb, "MarginLeft", pageLayout.MarginLeft);
				AddMm(sb, "MarginTop", pageLayout.MarginTop);
				AddMm(sb, "MarginRight", pageLayout.MarginRight);
				AddMm(sb, "MarginBottom", pageLayout.MarginBottom);
				if (pageLayout.Columns > 0)
				{
					Add(sb, "Columns", pageLayout.Columns);
					AddMm(sb, "ColumnSpacing", pageLayout.ColumnSpacing);
				}
			}
			if (dpiX.HasValue)
				Add(sb, "DpiX", dpiX.Value);
			if (dpiY.HasValue)
				Add(sb, "DpiY", dpiY.Value);
			return sb.Append("</DeviceInfo>").ToString();
		}

		// What the server's page count follows: the last rendering's format and page layout.
		private static string PaginationKey(ReportFormat format, PageLayout pageLayout)
		{
			return FormatName(format) + GetDeviceInfo(-1, 0, format, pageLayout, null, null);
		}

		/// <summary>
		/// Renders the report in a format of the server with the given device information.
		/// </summary>
		/// <returns>The rendered bytes; none when the device information names pages past the report's end.</returns>
		public byte[] GetContent(string format, string deviceInfo, CancellationToken cancellationToken)
		{
			var request = new RenderRequest { Format = format, DeviceInfo = deviceInfo };
			return Call(c => c.RenderAsync(request), cancellationToken).Result;
		}

		/// <summary>
		/// Renders pages of the report.
		/// </summary>
		/// <param name="startPageIndex">The first page's zero-based index; -1 renders the whole report.</param>
		/// <param name="count">The number of pages.</param>
		/// <param name="format">The format.</param>
		/// <param name="pageLayout">The page size and margins to render with, or null for the report's own.</param>
		/// <param name="dpiX">The horizontal resolution of an image format, or null.</param>
		/// <param name="dpiY">The vertical resolution of an image format, or null.</param>
		/// <param name="cancellationToken">Cancels the call.</param>
		public byte[] GetContent(int startPageIndex, int count, ReportFormat format, PageLayout pageLayout, int? dpiX, int? dpiY, CancellationToken cancellationToken)
		{
			string deviceInfo = GetDeviceInfo(startPageIndex, count, format, pageLayout, dpiX, dpiY);
			byte[] content = GetContent(FormatName(format), deviceInfo, cancellationToken);
			_paginatedAs = PaginationKey(format, pageLayout);
			return content;
		}

		/// <summary>
		/// Renders pages of the report on a task.
		/// </summary>
		public Task<byte[]> GetContentAsync(int startPageIndex, int count, ReportFormat format, PageLayout pageLayout)
		{
			return Task.Run(() => GetContent(startPageIndex, count, format, pageLayout, null, null, CancellationToken.None));
		}

		/// <summary>
		/// Gets the number of pages the report has in a format and page layout (the first page is rendered so unless the
		/// last rendering was).
		/// </summary>
		public int GetPageCount(ReportFormat format, PageLayout pageLayout, CancellationToken cancellationToken)
		{
			if (_paginatedAs != PaginationKey(format, pageLayout))
				GetContent(0, 1, format, pageLayout, null, null, cancellationToken);
			return Call(c => c.GetExecutionInfoAsync(), cancellationToken).NumPages;
		}

		/// <summary>
		/// Gets the report's document map, or null when it has none.
		/// </summary>
		public DocumentMapNode GetDocumentMap(CancellationToken cancellationToken)
		{
			return Call(c => c.GetDocumentMapAsync(), cancellationToken);
		}

		/// <summary>
		/// Finds the page of a document map node.
		/// </summary>
		public ReportPosition NavigateDocumentMap(string docMapID, CancellationToken cancellationToken)
		{
			int pageNumber = Call(c => c.NavigateDocumentMapAsync(docMapID), cancellationToken);
			return pageNumber > 0 ? new ReportPosition(docMapID, pageNumber - 1) : null;
		}

		/// <summary>
		/// Finds the page and report item of a bookmark.
		/// </summary>
		public ReportPosition NavigateBookmark(string bookmarkID, CancellationToken cancellationToken)
		{
			var response = Call(c => c.NavigateBookmarkAsync(new NavigateBookmarkRequest { BookmarkID = bookmarkID }), cancellationToken);
			return response.PageNumber > 0 ? new ReportPosition(response.UniqueName, response.PageNumber - 1) : null;
		}

		/// <summary>
		/// Sorts the report by a sort item and gives the page and report item it then lies on.
		/// </summary>
		public ReportPosition Sort(string sortItem, SortDirectionEnum direction, bool clear, CancellationToken cancellationToken)
		{
			var request = new SortRequest { SortItem = sortItem, Direction = direction, Clear = clear };
			var response = Call(c => c.SortAsync(request), cancellationToken);
			_paginatedAs = null;
			return new ReportPosition(response.ReportItem, Math.Max(response.PageNumber - 1, 0));
		}

		/// <summary>
		/// Shows or hides the items a toggle item toggles.
		/// </summary>
		/// <returns>Whether the server found the toggle item.</returns>
		public bool ToggleItem(string toggleID, CancellationToken cancellationToken)
		{
			bool found = Call(c => c.ToggleItemAsync(toggleID), cancellationToken);
			_paginatedAs = null;
			return found;
		}

		/// <summary>
		/// Gets the identifier of the report's execution on the server, null before a report is opened.
		/// </summary>
		public string ExecutionID
		{
			get { return _executionID; }
		}

		/// <summary>
		/// Gets the address the report was opened by.
		/// </summary>
		public ReportAddressBase ReportAddress
		{
			get { return _reportAddress; }
		}

		/// <summary>
		/// Gets the report's path on the server.
		/// </summary>
		public string ReportPath
		{
			get { return _reportPath; }
		}

		/// <summary>
		/// Gets the report's parameters as the server last gave them.
		/// </summary>
		public ReportParameter[] Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets the report's own page size and margins, in millimetres.
		/// </summary>
		public PageLayout DefaultPageLayout
		{
			get { return _defaultPageLayout; }
		}
	}
}
