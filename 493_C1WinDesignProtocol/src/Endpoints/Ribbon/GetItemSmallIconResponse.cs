/*
 * Returns the small icon as an untyped object, written and read under the key "SmallIcon". The
 * value constructor refuses null, while the parameterless and reader constructors may leave it
 * unset.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetItemSmallIconResponse : Response
    {
        public object SmallIcon { get; private set; }

        public GetItemSmallIconResponse()
        {
        }

        public GetItemSmallIconResponse(object smallIcon)
        {
            SmallIcon = smallIcon ?? throw new ArgumentNullException(nameof(smallIcon));
        }

        public GetItemSmallIconResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads the same key that WriteProperties writes, so the two methods must stay in
            // step.
            SmallIcon = reader.ReadObject(nameof(SmallIcon));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(SmallIcon), SmallIcon);
        }
    }
}
