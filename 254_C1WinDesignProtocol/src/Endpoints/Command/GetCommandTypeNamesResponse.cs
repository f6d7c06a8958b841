/*
 * Returns an array of type-name strings. The array is written and read element by element, so
 * element order survives the trip.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeNamesResponse : Response
    {
        public string[] TypeNames { get; private set; }

        public GetCommandTypeNamesResponse()
        {
        }

        public GetCommandTypeNamesResponse(string[] typeNames)
        {
            // Rejects a null array, though an empty array is accepted and travels as zero
            // elements.
            TypeNames = typeNames ?? throw new ArgumentNullException(nameof(typeNames));
        }

        public GetCommandTypeNamesResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadArray builds the array with the element reader, here one ReadString per entry.
            TypeNames = reader.ReadArray(nameof(TypeNames), r => r.ReadString());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Writes each string with the plain Write, which matches the ReadString used for each
            // element above.
            writer.WriteArray(nameof(TypeNames), TypeNames, (w, v) => w.Write(v));
        }
    }
}
