/*
 * Packages a band array and one child object as a request, serialized under "Bands" and "Child".
 * Each band is written as an object element and read back the same way.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetParentRequest : Request
    {
        public object[] Bands { get; private set; }
        public object Child { get; private set; }

        public GetParentRequest() { }

        /// <summary>
        /// Both arguments are required, and a null value for either one throws
        /// ArgumentNullException.
        /// </summary>
        public GetParentRequest(object[] bands, object child)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Child = child ?? throw new ArgumentNullException(nameof(child));
        }

        public GetParentRequest(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The read side mirrors WriteProperties key for key. Renaming a key in one method but
            // not the other breaks the round trip.
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Child = reader.ReadObject("Child");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.WriteObject("Child", Child);
        }
    }
}
