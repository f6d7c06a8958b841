/*
 * Carries the floatie service object for the hidden notification. The object constructor sets
 * FloatieService for sending, and the reader constructor restores it through ReadProperties, which
 * reads the same key that WriteProperties writes.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class FloatieFormHiddenRequest : Request
    {
        public object FloatieService { get; private set; }

        public FloatieFormHiddenRequest()
        {
        }

        public FloatieFormHiddenRequest(object floatieService)
        {
            // Null is refused here, while the parameterless constructor leaves FloatieService
            // null.
            FloatieService = floatieService ?? throw new ArgumentNullException(nameof(floatieService));
        }

        public FloatieFormHiddenRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read as a plain object, matching the WriteObject call below.
            FloatieService = reader.ReadObject(nameof(FloatieService));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(FloatieService), FloatieService);
        }
    }
}
