/*
 * Sends only the view model inherited from ViewModelRequest and adds no properties, so its
 * serialization is left entirely to the base class.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class DestroyPrevItemsRequest : ViewModelRequest
	{
		public DestroyPrevItemsRequest()
		{
		}

		public DestroyPrevItemsRequest(object viewModel) : base(viewModel)
		{
		}

		public DestroyPrevItemsRequest(IDataPipeReader reader) : base(reader)
		{
		}
	}
}
