/*
 * Base class for requests that send one view model object, which it writes and reads under the
 * ViewModel key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public abstract class ViewModelRequest : Request
	{
		public object ViewModel { get; private set; }

		protected ViewModelRequest()
		{
		}

		/// <summary>
		/// Rejects null. Subclasses that override ReadProperties or WriteProperties must call the
		/// base method, or this value is not sent.
		/// </summary>
		protected ViewModelRequest(object viewModel)
		{
			this.ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
		}

		protected ViewModelRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			ViewModel = reader.ReadObject(nameof(ViewModel));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(ViewModel), ViewModel);
		}
	}
}
