/*
 * Returns the created cursor as an untyped object. The object constructor sets it for the reply,
 * the reader constructor rebuilds the reply, and Cursor is written and read as an object under one
 * shared key.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class CreateCursorByNameResponse : Response
    {
        public Object Cursor { get; private set; }

        public CreateCursorByNameResponse()
        {
        }

        public CreateCursorByNameResponse(Object cursor)
        {
            // Null is refused, so a reply built this way always holds a cursor.
            Cursor = cursor?? throw new ArgumentNullException(nameof(cursor));
        }

        public CreateCursorByNameResponse(IDataPipeReader reader)
            : base(reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Cursor = reader.ReadObject(nameof(Cursor));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Cursor), Cursor);
        }
    }
}
