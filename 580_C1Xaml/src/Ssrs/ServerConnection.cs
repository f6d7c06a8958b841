using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Security.Principal;
using C1.Xaml.ImportServices.ReportingServiceXaml;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Class provides connection to SSRS.
	/// This class/service supports SQL Server 2005 Reporting Services
	/// </summary>
	public class ServerConnection : ConnectionBase
	{
		private ChannelFactory<ReportingService2005SoapChannel> _reportingServiceFactory;

		private ChannelWrapper<ReportingService2005SoapChannel> CreateReportingService()
		{
			lock (this)
			{
				if (_reportingServiceFactory == null)
					return new ChannelWrapper<ReportingService2005SoapChannel>();
				return new ChannelWrapper<ReportingService2005SoapChannel>(_reportingServiceFactory.CreateChannel());
			}
		}

		/// <summary>
		/// Releases all resources used by the <see cref="ConnectionBase"/> object.
		/// </summary>
		public override void Dispose()
		{
			lock (this)
			{
				DisposeFactory(ref _reportingServiceFactory);
			}
		}

		/// <summary>
		/// Provides connection configuration details.
		/// </summary>
		/// <param name="reportServer">URI of the report server.</param>
		/// <param name="connectionOptions">UserConnectionOptions class instance.</param>
		public override void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			base.SetConnectionOptions(reportServer, connectionOptions);

			lock (this)
			{
				DisposeFactory(ref _reportingServiceFactory);

				var binding = CreateBinding();
				_reportingServiceFactory = new ChannelFactory<ReportingService2005SoapChannel>(
					binding,
					new EndpointAddress(Combine(reportServer, c_ReportingService)));

				SetupClientCredentials(_reportingServiceFactory.Credentials);
			}
		}

		/// <summary>
		/// Asynchronously returns an array of <see cref="CatalogItem"/> objects with nested elements if specified. 
		/// </summary>
		/// <param name="path">Folder path of the items to return.</param>
		/// <param name="recursive">If <b>True</b> returns resources in the subfolders.</param>
		/// <param name="cancellationToken">A <see cref="CancellationToken"/> that can be used to cancel operation.</param>
		/// <returns></returns>
		public Task<CatalogItem[]> ListChildrenAsync(string path, bool recursive, CancellationToken cancellationToken)
		{
			var task = new Task<CatalogItem[]>(() => ListChildren(path, recursive, cancellationToken));
			task.Start();
			return task;
		}

		/// <summary>
		/// Returns an array of <see cref="CatalogItem"/> objects with nested elements if specified. 
		/// </summary>
		/// <param name="path">Folder path of the items to return.</param>
		/// <param name="recursive">If <b>True</b> returns resources in the subfolders.</param>
		/// <param name="cancellationToken">A <see cref="CancellationToken"/> that can be used to cancel operation.</param>
		/// <returns></returns>
		public CatalogItem[] ListChildren(string path, bool recursive, CancellationToken cancellationToken)
		{
			using (var reportingService = CreateReportingService())
			{
				if (reportingService.Channel == null)
					throw new OperationCanceledException();
				try
				{
					using (InitOperationContext(reportingService.Channel))
					{
						var task = reportingService.Channel.ListChildrenAsync(path, recursive);
						task.Wait(cancellationToken);
						return task.Result;
					}
				}
				catch (OperationCanceledException)
				{
					reportingService.Abort();
					throw;
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
						throw new SecurityException(Combine(ReportServer, path), ex);
					throw;
				}
			}
		}
	}
}
