/*
 * Returns a floatie service object that may be null. The writer skips a null value and the reader
 * yields null for a missing entry, so a reply with no service comes back as null.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetFloatieServiceResponse : Response
    {
        public object FloatieService { get; private set; }

        public GetFloatieServiceResponse()
        {
        }

        /// <summary>
        /// The default argument makes null an accepted value here. A call with no arguments binds
        /// to the parameterless constructor instead, with the same null result.
        /// </summary>
        public GetFloatieServiceResponse(object floatieService = null)
        {
            FloatieService = floatieService;
        }

        public GetFloatieServiceResponse(IDataPipeReader reader)
            : base(reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            FloatieService = reader.ReadObjectOrNull(nameof(FloatieService));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull(nameof(FloatieService), FloatieService);
        }
    }
}
