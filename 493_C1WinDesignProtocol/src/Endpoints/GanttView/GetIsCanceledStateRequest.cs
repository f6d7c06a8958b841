/*
 * Carries nothing but the inherited view model, so a null viewModel passed to the second
 * constructor throws in ViewModelRequest.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class GetIsCanceledStateRequest : ViewModelRequest
	{
		public GetIsCanceledStateRequest()
		{
		}

		public GetIsCanceledStateRequest(object viewModel) : base(viewModel)
		{
		}

		public GetIsCanceledStateRequest(IDataPipeReader reader) : base(reader)
		{
		}
	}
}
