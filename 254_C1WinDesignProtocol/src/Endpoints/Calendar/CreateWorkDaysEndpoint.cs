/*
 * Registers the protocol endpoint that sends a component plus an array of checked indices and
 * returns a CreateWorkDaysResponse. Both sides find the handler by the Name string. The two
 * factory methods rebuild request and response from the data pipe, and client code sends through
 * the nested Sender.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    [Shared]
    [ExportEndpoint]
    public class CreateWorkDaysEndpoint : Endpoint<CreateWorkDaysRequest, CreateWorkDaysResponse>
    {
        /// <summary>
        /// The name is the routing key, so the sender and the handler must use this exact string.
        /// </summary>
        public override string Name => "Calendar/CreateWorkDays";

        protected override CreateWorkDaysRequest CreateRequest(IDataPipeReader reader) => new CreateWorkDaysRequest(reader);
        protected override CreateWorkDaysResponse CreateResponse(IDataPipeReader reader) => new CreateWorkDaysResponse(reader);

        /// <summary>
        /// Wraps the request sender so that callers pass only the request arguments.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly CreateWorkDaysEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateWorkDaysEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public CreateWorkDaysResponse SendRequest(object component, int[] checkedIndices)
            {
                return _requestSender.SendRequest<CreateWorkDaysRequest, CreateWorkDaysResponse>(_endpoint.Name, new CreateWorkDaysRequest(component, checkedIndices));
            }
        }
    }
}
