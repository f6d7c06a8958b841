/*
 * Carries a session id and a component. The two-argument constructor validates both, and
 * ReadProperties and WriteProperties move them with the reader's and writer's session id and
 * component methods under matching keys.
 */
using System;
using System.Composition;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetFloatieServiceRequest : Request
    {
        public SessionId SessionId { get; private set; }
        public IComponent Component { get; private set; }

        public GetFloatieServiceRequest()
        {
        }

        public GetFloatieServiceRequest(SessionId sessionId, IComponent component)
        {
            // Null is tested through IsNull instead of ??, and a session id reporting IsNull
            // throws ArgumentNullException.
            SessionId = !sessionId.IsNull? sessionId: throw new ArgumentNullException(nameof(sessionId));
            Component = component?? throw new ArgumentNullException(nameof(component));
        }

        public GetFloatieServiceRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Session id first, then component, in the order WriteProperties writes them.
            SessionId = reader.ReadSessionId(nameof(SessionId));
            Component = reader.ReadComponent(nameof(Component));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(Component), Component);
        }

    }
}
