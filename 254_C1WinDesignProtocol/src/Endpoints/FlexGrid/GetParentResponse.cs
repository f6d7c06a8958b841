/*
 * Returns the parent object found for a child. Unlike the other responses here, it allows that
 * parent to be absent.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetParentResponse : Response
    {
        public object Parent { get; private set; }

        public GetParentResponse() { }

        public GetParentResponse(object parent)
        {
            // There is no null check, so a null parent is a valid result.
            Parent = parent;
        }

        public GetParentResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The OrNull read matches WriteObjectIfNotNull, so a null Parent is left out when
            // written and comes back as null when read.
            Parent = reader.ReadObjectOrNull("Parent");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull("Parent", Parent);
        }
    }
}
